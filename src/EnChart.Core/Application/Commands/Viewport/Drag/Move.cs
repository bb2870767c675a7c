/*
 * Sends each new drag point's coordinates to the context's drag-move method.
 */
namespace EnChart.Core.Application.Commands.Viewport.Drag;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

public record Move : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }

    /// <summary>
    /// Overridden to report true for coalescing, a value no other command here sets.
    /// </summary>
    public override bool CanCoalesce => true;

    public override void Execute(IChartContext context)
    {
        context.DragMove(this.Point.X, this.Point.Y);
    }
}
