using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Command to set head-up display configuration.
/// </summary>
public record SetHeadupDisplay : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Whether to show the head-up display.
    /// </summary>
    [JsonPropertyName("show")]
    public bool? Show { get; init; }

    /// <summary>
    /// Whether to use heading for HUD direction (true) or bow (false).
    /// </summary>
    [JsonPropertyName("useHeading")]
    public bool? UseHeading { get; init; }

    /// <inheritdoc/>
    public override void Execute(IChartContext context)
    {
        // Omitted fields fall back to the current state, so the setter always receives both
        // values. An empty command re-applies the existing configuration.
        var current = context.Settings.HeadupDisplay;
        context.Settings.SetHeadupDisplay(
            Show ?? current.Show,
            UseHeading ?? current.UseHeading);
    }
}
