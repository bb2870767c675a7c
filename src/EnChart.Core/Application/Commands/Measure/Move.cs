using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Measure;

/// <summary>
/// Update measurement end point (cursor label mode) or drag start/end.
/// Supports command coalescing during mouse move.
/// Payload matches JS: CalMove
/// </summary>
public record Move : CommandBase
{
    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }

    /// <summary>
    /// Successive moves may be merged during mouse movement; each carries a full screen position,
    /// not a delta.
    /// </summary>
    public override bool CanCoalesce => true;

    public override void Execute(IChartContext context) {
        context.CalMove(Point.X, Point.Y);
    }
}
