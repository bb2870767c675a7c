using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Command to set multiple context display parameters at once.
/// </summary>
public record SetContextParameters : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Whether to show soundings.
    /// </summary>
    [JsonPropertyName("showSoundings")]
    public bool? ShowSoundings { get; init; }

    /// <summary>
    /// Whether to show lights.
    /// </summary>
    [JsonPropertyName("showLights")]
    public bool? ShowLights { get; init; }

    /// <summary>
    /// Whether to show shallow pattern.
    /// </summary>
    [JsonPropertyName("showShallowPattern")]
    public bool? ShowShallowPattern { get; init; }

    /// <summary>
    /// Whether to use national language for text.
    /// </summary>
    [JsonPropertyName("useNationalLanguage")]
    public bool? UseNationalLanguage { get; init; }

    /// <summary>
    /// Text code to modify.
    /// </summary>
    [JsonPropertyName("textCode")]
    public uint? TextCode { get; init; }

    /// <summary>
    /// Show/hide the text at TextCode (requires TextCode).
    /// </summary>
    [JsonPropertyName("showText")]
    public bool? ShowText { get; init; }

    /// <summary>
    /// Global graphics style.
    /// </summary>
    [JsonPropertyName("graphicsStyle")]
    public ChartGraphicsStyle? GraphicsStyle { get; init; }

    /// <summary>
    /// Boundary display style.
    /// </summary>
    [JsonPropertyName("boundaryStyle")]
    public ChartBoundariesStyle? BoundaryStyle { get; init; }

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

        // A null property means "leave unchanged", so a command carrying only one field touches
        // only that setting. Every setter below gets the same trace flag.
        if (ShowSoundings.HasValue)
        {
            context.Settings.SetSoundingsVisibility(ShowSoundings.Value, shouldTrace);
        }

        if (ShowLights.HasValue)
        {
            context.Settings.SetLightsVisibility(ShowLights.Value, shouldTrace);
        }

        if (ShowShallowPattern.HasValue)
        {
            context.Settings.SetShallowPatternVisibility(ShowShallowPattern.Value, shouldTrace);
        }

        if (UseNationalLanguage.HasValue)
        {
            context.Settings.SetUseNationalLanguage(UseNationalLanguage.Value, shouldTrace);
        }

        // Both values are required together. TextCode without ShowText, or ShowText without
        // TextCode, is silently ignored rather than rejected.
        if (TextCode.HasValue && ShowText.HasValue)
        {
            context.Settings.SetTextVisibility(TextCode.Value, ShowText.Value, shouldTrace);
        }

        if (GraphicsStyle.HasValue)
        {
            // The enum is passed as its numeric value, so every ChartGraphicsStyle member must fit
            // in a short.
            context.Settings.SetGraphicsStyle((short)GraphicsStyle.Value, shouldTrace);
        }

        if (BoundaryStyle.HasValue)
        {
            // Same cast rule as for the graphics style: ChartBoundariesStyle values must fit in a
            // short.
            context.Settings.SetBoundaryStyle((short)BoundaryStyle.Value, shouldTrace);
        }
    }
}
