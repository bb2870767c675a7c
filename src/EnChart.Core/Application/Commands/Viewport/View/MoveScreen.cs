/*
 * Pans the chart by a required screen-coordinate delta, handing its X and Y components to the
 * context.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Viewport.View;

/// <summary>
/// 画面座標でパンするコマンド
/// </summary>
public record MoveScreen : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    [JsonPropertyName("delta")]
    public required ScreenPoint Delta { get; init; }

    public override void Execute(IChartContext context)
    {
        // Both components are passed through unchanged, with no scaling or checks.
        context.MoveScreen(Delta.X, Delta.Y);
    }
}
