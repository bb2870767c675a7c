using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Command to move centered vessel position.
/// </summary>
public record SetMoveCenter : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    /// <summary>
    /// Screen delta to move (DX positive = East, DY positive = North).
    /// </summary>
    [JsonPropertyName("delta")]
    public ScreenDelta Delta { get; init; }

    /// <inheritdoc/>
    public override void Execute(IChartContext context)
    {
        // DX and DY are passed through unchanged, with positive DX east and positive DY north. Any
        // screen-axis conversion is left to MoveCenter.
        context.Settings.MoveCenter(Delta.DX, Delta.DY);
    }
}
