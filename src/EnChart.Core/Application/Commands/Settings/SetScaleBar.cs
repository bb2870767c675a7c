/*
 * Applies a partial update to the chart's scale bar settings. Each property left null falls back
 * to the value read from the context's current scale bar, and the merged set of six values is
 * written back in one call.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Управляет масштабной линейкой.
/// </summary>
public record SetScaleBar : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Альтернативное положение масштабной линейки.
    /// </summary>
    [JsonPropertyName("position")]
    public ScreenPosition? Position { get; init; }

    /// <summary>
    /// Цвет линейки.
    /// </summary>
    [JsonPropertyName("color")]
    public string? Color { get; init; }

    /// <summary>
    /// Отступ от края.
    /// </summary>
    [JsonPropertyName("margin")]
    public short? Margin { get; init; }

    /// <summary>
    /// Показывать морские мили.
    /// </summary>
    [JsonPropertyName("showNauticalMiles")]
    public bool? ShowNauticalMiles { get; init; }

    /// <summary>
    /// Like the other optional fields, a null value keeps the current lineup setting.
    /// </summary>
    [JsonPropertyName("lineup")]
    public bool? Lineup { get; init; }

    /// <summary>
    /// Отображать линейку.
    /// </summary>
    [JsonPropertyName("show")]
    public bool? Show { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        // Read before the update so that omitted fields can fall back to it. For example, a
        // command carrying only Show = false hides the bar and leaves its position, color, margin
        // and other flags unchanged.
        var currentSettings = context.Settings.ScaleBar;

        context.Settings.SetScaleBar(
            Position ?? currentSettings.Position,
            Color ?? currentSettings.Color,
            Margin ?? currentSettings.Margin,
            ShowNauticalMiles ?? currentSettings.ShowNauticalMiles,
            Lineup ?? currentSettings.Lineup,
            Show ?? currentSettings.Show);
    }
}
