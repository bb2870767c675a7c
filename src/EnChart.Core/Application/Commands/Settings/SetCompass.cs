/*
 * Makes a partial update to the compass settings. Each property the caller leaves null keeps the
 * value the context's settings already hold, so a serialized command only needs the fields it
 * changes.
 */
namespace EnChart.Core.Application.Commands.Settings;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

public record SetCompass : CommandBase, ISettingsCommand
{
    [JsonPropertyName("radius")]
    public short? Radius { get; init; }

    [JsonPropertyName("position")]
    public ScreenPosition? Position { get; init; }

    [JsonPropertyName("circleColor")]
    public string? CircleColor { get; init; }

    [JsonPropertyName("northColor")]
    public string? NorthColor { get; init; }

    [JsonPropertyName("southColor")]
    public string? SouthColor { get; init; }

    [JsonPropertyName("show")]
    public bool? Show { get; init; }

    public override void Execute(IChartContext context)
    {
        var current = context.Settings.Compass;
        
        // Only null fields fall back to the current values. For example, a command with just Show
        // = false hides the compass and keeps its radius, position and colours. The current radius
        // is cast to short so that both sides of ?? share a type.
        context.Settings.SetCompass(
            this.Radius ?? (short)current.Radius,
            this.Position ?? current.Position,
            this.CircleColor ?? current.CircleColor,
            this.NorthColor ?? current.NorthColor,
            this.SouthColor ?? current.SouthColor,
            this.Show ?? current.Show
        );
    }
}
