/*
 * Turns a wheel delta at a screen point into repeated single-step zooms around that point, with
 * one step per standard wheel notch.
 */
namespace EnChart.Core.Application.Commands.Viewport.View;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

public record ZoomAt : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    [JsonPropertyName("center")]
    public required ScreenPoint Center { get; init; }
    
    [JsonPropertyName("delta")]
    public required int Delta { get; init; }

    public override void Execute(IChartContext context)
    {
        int steps = Math.Abs(this.Delta) / InputConstants.STANDARD_WHEEL_DELTA;
        // Integer division drops partial notches, so a non-zero delta smaller than the standard
        // notch would give zero steps. Such a delta is raised to one step. A delta of zero does
        // nothing.
        if (steps == 0 && this.Delta != 0) steps = 1;

        for (int i = 0; i < steps; i++)
        {
            if (this.Delta > 0)
            {
                context.ZoomInAt(this.Center.X, this.Center.Y, 1);
            }
            else
            {
                context.ZoomOutAt(this.Center.X, this.Center.Y, 1);
            }
        }
    }
}
