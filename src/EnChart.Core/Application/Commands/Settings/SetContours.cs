using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Command to modify contour settings (partial update).
/// Fields not specified will retain their current values.
/// </summary>
public record SetContours : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Safety contour depth (optional, retains current if not specified).
    /// </summary>
    [JsonPropertyName("safetyDepth")]
    public float? SafetyDepth { get; init; }

    /// <summary>
    /// Safety contour color (optional, retains current if not specified).
    /// </summary>
    [JsonPropertyName("safetyColor")]
    public string? SafetyColor { get; init; }

    /// <summary>
    /// Shallow contour depth (optional, retains current if not specified).
    /// </summary>
    [JsonPropertyName("shallowDepth")]
    public float? ShallowDepth { get; init; }

    /// <summary>
    /// Shallow contour color (optional, retains current if not specified).
    /// </summary>
    [JsonPropertyName("shallowColor")]
    public string? ShallowColor { get; init; }

    /// <summary>
    /// Deep contour depth (optional, retains current if not specified).
    /// </summary>
    [JsonPropertyName("deepDepth")]
    public float? DeepDepth { get; init; }

    /// <summary>
    /// Deep contour color (optional, retains current if not specified).
    /// </summary>
    [JsonPropertyName("deepColor")]
    public string? DeepColor { get; init; }

    /// <inheritdoc/>
    public override void Execute(IChartContext context)
    {
        // The current contours are read once, and every omitted field is filled from this
        // snapshot.
        var current = context.Settings.Contours;
        // For example, sending only SafetyDepth = 10 keeps all five other values and replaces just
        // the safety depth. A color cannot be cleared to null this way, because null means "keep
        // current".
        var newContours = new ContourSettings(
            SafetyDepth ?? current.SafetyDepth,
            SafetyColor ?? current.SafetyColor,
            ShallowDepth ?? current.ShallowDepth,
            ShallowColor ?? current.ShallowColor,
            DeepDepth ?? current.DeepDepth,
            DeepColor ?? current.DeepColor
        );
        // The whole ContourSettings value is replaced in one assignment rather than field by
        // field. No check of safety, shallow and deep depth order is made here.
        context.Settings.Contours = newContours;
    }
}
