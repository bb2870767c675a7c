/*
 * Partially updates the chart's three colors: each color given in the command replaces the current
 * one, and omitted colors keep their current values.
 */
namespace EnChart.Core.Application.Commands.Settings;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

public record SetColors : CommandBase, ISettingsCommand
{
    [JsonPropertyName("backgroundColor")]
    public string? BackgroundColor { get; init; }
    
    [JsonPropertyName("landColor")]
    public string? LandColor { get; init; }

    [JsonPropertyName("coastLineColor")]
    public string? CoastLineColor { get; init; }

    public override void Execute(IChartContext context)
    {
        var current = context.Settings.Colors;
        
        // Null means not supplied, so a command with only landColor set keeps the current
        // background and coastline colors and takes the new land color.
        var newColors = new ColorSettings(
            this.BackgroundColor ?? current.BackgroundColor,
            this.LandColor ?? current.LandColor,
            this.CoastLineColor ?? current.CoastLineColor
        );
        
        context.Settings.Colors = newColors;
    }
}
