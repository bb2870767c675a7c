using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Ownship;

/// <summary>
/// Adds a Radar.
/// </summary>
public record AddRadar : CommandBase
{
    /// <summary>
    /// Gets or initializes the ID of the layer to which this command should be applied. Optional.
    /// </summary>
    /// <remarks>If this parameter is unspecified, the first Ownship layer will be automatically selected.</remarks>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// Gets or initializes the Range of the Radar.
    /// </summary>
    /// <remarks>Default: 10000</remarks>
    [JsonPropertyName("range")]
    public float? Range { get; init; }

    /// <summary>
    /// Gets or initializes the Units of Range.
    /// </summary>
    [JsonPropertyName("unit")]
    public UnitType? Unit { get; init; }

    /// <summary>
    /// Gets or initializes the Cycle of Radar Scan.
    /// </summary>
    /// <remarks>Default: 2500</remarks>
    [JsonPropertyName("cycle")]
    public ushort? Cycle { get; init; }

    /// <summary>
    /// Gets or initializes the ID of the radar.
    /// </summary>
    [JsonPropertyName("id")]
    public ulong? ID { get; init; }

    /// <summary>
    /// Gets or initializes the Trail of Radar.
    /// </summary>
    /// <remarks>Default: 0.5 (from 0 to 1)</remarks>
    [JsonPropertyName("trail")]
    public float? Trail { get; init; }

    /// <summary>
    /// Gets or initializes the whether this object is shown or not.
    /// </summary>
    /// <remarks>Default: True</remarks>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    /// <summary>
    /// Executes the command using the Layer API.
    /// </summary>
    /// <param name="context">The EnChart context.</param>
    public override void Execute(IChartContext context)
    {
        // A layer found by ID that is not an EncOwnshipLayer fails the cast and is reported as not
        // found.
        var layer = LayerId.HasValue
            ? context.FindLayer((uint)LayerId) as EncOwnshipLayer
            : context.FindLayerByType(LayerType.Ownship) as EncOwnshipLayer;

        if (layer == null)
        {
            throw new InvalidOperationException(LayerId.HasValue
                ? $"Ownship layer not found: {LayerId}"
                : "No Ownship layer found in context");
        }

        // An omitted Unit becomes the enum's zero value, not a chosen unit. ID is ulong, so the
        // fallback is uint.MaxValue widened to 4294967295, not ulong.MaxValue. Cycle defaults to
        // 2500 inline rather than through a constant.
        layer.AddRadar(
            Range ?? DistanceConstants.DEFAULT_RADAR_DETECTION_RANGE,
            Unit.GetValueOrDefault(),
            Cycle ?? 2500,
            ID ?? uint.MaxValue,
            Trail ?? OverlayConstants.DEFAULT_TRAIL_RATIO,
            IsShow ?? true
            );
    }
}
