/*
 * Starts a drag at a screen point by passing its coordinates and a show-object flag to the chart
 * context.
 */
namespace EnChart.Core.Application.Commands.Viewport.Drag;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

public record Begin : CommandBase
{
    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }

    /// <summary>
    /// Defaults to true when the JSON omits showObject.
    /// </summary>
    [JsonPropertyName("showObject")]
    public bool ShowObject { get; init; } = true;

    public override void Execute(IChartContext context)
    {
        context.DragBegin(this.Point.X, this.Point.Y, this.ShowObject);
    }
}
