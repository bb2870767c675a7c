using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.Interfaces.Internals;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Command to set display settings.
/// </summary>
public record SetDisplaySettings : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Whether to show map.
    /// </summary>
    [JsonPropertyName("showMap")]
    public bool? ShowMap { get; init; }

    /// <summary>
    /// Whether to show chart.
    /// </summary>
    [JsonPropertyName("showChart")]
    public bool? ShowChart { get; init; }

    /// <summary>
    /// Chart display mode.
    /// </summary>
    [JsonPropertyName("chartMode")]
    public ChartDisplayMode? ChartMode { get; init; }

    /// <summary>
    /// Chart map display mode.
    /// </summary>
    [JsonPropertyName("chartMapMode")]
    public ChartMapMode? ChartMapMode { get; init; }

    /// <summary>
    /// Display category.
    /// </summary>
    [JsonPropertyName("displayCategory")]
    public ChartDisplayCategory? DisplayCategory { get; init; }

    /// <summary>
    /// Whether to trace map after updating settings.
    /// </summary>
    [JsonPropertyName("traceMap")]
    public bool? TraceMap { get; init; }

    /// <inheritdoc/>
    public override void Execute(IChartContext context)
    {
        // Default to true if not specified
        var shouldTrace = TraceMap ?? true;

        // Only fields present in the payload are applied, and every setter receives the same trace
        // flag. The dispatcher calls ApplySettings afterwards because this is an ISettingsCommand.
        if (ShowMap.HasValue)
        {
            context.Settings.SetShowMap(ShowMap.Value, shouldTrace);
        }

        if (ShowChart.HasValue)
        {
            context.Settings.SetShowChart(ShowChart.Value, shouldTrace);
        }

        if (ChartMode.HasValue)
        {
            // The mode is also recorded on the context so CreateSnapshot can store it. Contexts
            // that do not implement IChartContext_Internal skip the recording.
            context.Settings.SetChartMode(ChartMode.Value, shouldTrace);
            (context as IChartContext_Internal)?.SetLastChartMode(ChartMode.Value);
        }

        if (ChartMapMode.HasValue)
        {
            context.Settings.SetChartMapMode(ChartMapMode.Value, shouldTrace);
        }

        if (DisplayCategory.HasValue)
        {
            context.Settings.SetDisplayCategory(DisplayCategory.Value, shouldTrace);
        }
    }
}
