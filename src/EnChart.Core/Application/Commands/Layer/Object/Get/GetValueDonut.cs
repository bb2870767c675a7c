/*
 * Reads the parameters of a donut object from its layer: center longitude and latitude plus inner
 * and outer a and b. They come back as one anonymous object, or null when the layer is missing or
 * the read fails.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object.Get;

/// <summary>
/// Получает параметры объекта-кольца.
/// </summary>
public record GetValueDonut : GetCommandBase
{
    /// <summary>
    /// Gets ID слоя.
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// Gets ID объекта.
    /// </summary>
    [JsonPropertyName("id")]
    public required uint Id { get; init; }

    /// <inheritdoc />
    public override object? ExecuteWithResult(IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (layer == null)
            return null;

        // The layer call interleaves the radii as innerA, outerA, innerB, outerB. The result keeps
        // that order but puts latitude before longitude, which changes only property order.
        if (layer.GetObjectValueDonut(Id, out double p0Longitude, out double p0Latitude, out float innerA, out float outerA, out float innerB, out float outerB))
            return new
            {
                p0Latitude,
                p0Longitude,
                innerA,
                outerA,
                innerB,
                outerB
            };

        // Reached whenever the layer call returns false.
        return null;
    }
}
