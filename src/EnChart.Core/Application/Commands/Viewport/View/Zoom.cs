/*
 * Zooms the view in or out with a single context call, choosing the direction from IsZoomIn.
 */
namespace EnChart.Core.Application.Commands.Viewport.View;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

public record Zoom : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    [JsonPropertyName("isZoomIn")]
    public required bool IsZoomIn { get; init; }

    [JsonPropertyName("sync")]
    public bool Sync { get; init; }

    public override void Execute(IChartContext context)
    {
        // The sync flag becomes a short: true gives 1, and false or an omitted flag gives 0.
        if (this.IsZoomIn)
            context.ZoomIn(this.Sync ? (short)1 : (short)0);
        else
            context.ZoomOut(this.Sync ? (short)1 : (short)0);
    }
}
