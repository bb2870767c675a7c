using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Ownship;

/// <summary>
/// Adds a Bearing Cursor.
/// </summary>
public record AddBearingCursor : CommandBase
{
    /// <summary>
    /// Gets or initializes the ID of the layer to which this command should be applied. Optional.
    /// </summary>
    /// <remarks>If this parameter is unspecified, the first Ownship layer will be automatically selected.</remarks>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// Gets or initializes the Color of the bearing cursor shape.
    /// </summary>
    /// <remarks>Default: Red (0xFFFF0000)</remarks>
    [JsonPropertyName("color")]
    public uint? Color { get; init; }

    /// <summary>
    /// Gets or initializes the Width of the cross shape with the input position at its center.
    /// </summary>
    /// <remarks>Default: 1.0 Dot</remarks>
    [JsonPropertyName("width")]
    public float? Width { get; init; }

    /// <summary>
    /// Gets or initializes the Reference point for each movement.
    /// </summary>
    /// <remarks>
    /// <para>Default: Null</para>
    /// <para>If Null, the ship is rotated around its own center of symbol.</para>
    /// </remarks>
    [JsonPropertyName("pivot")]
    public LatLng? Pivot { get; init; }

    /// <summary>
    /// Executes the command using the Layer API.
    /// </summary>
    /// <param name="context">The EnChart context.</param>
    public override void Execute(IChartContext context)
    {
        // The cast unwraps LayerId only on the HasValue branch. A layer of another type fails the
        // as-cast and ends up in the not-found exception below.
        var layer = LayerId.HasValue
            ? context.FindLayer((uint)LayerId) as EncOwnshipLayer
            : context.FindLayerByType(LayerType.Ownship) as EncOwnshipLayer;

        if (layer == null)
        {
            throw new InvalidOperationException(LayerId.HasValue
                ? $"Ownship layer not found: {LayerId}"
                : "No Ownship layer found in context");
        }

        // Color is a raw uint ARGB value here, not a hex string as in the overlay commands. Pivot
        // is passed through as null when omitted.
        layer.AddBearingCursor(Color ?? ColorConstants.RED, Width ?? StyleConstants.DEFAULT_STROKE_WIDTH, Pivot);
    }
}
