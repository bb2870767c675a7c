/*
 * Reads the parameters of an ellipse object from its layer: center longitude and latitude, a, b
 * and angle. They come back as one anonymous object, or null when the layer is missing or the read
 * fails.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object.Get;

/// <summary>
/// Получает параметры объекта-эллипса.
/// </summary>
public record GetValueEllipse : GetCommandBase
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

        // The layer call yields longitude first, but the result puts latitude first. Consumers
        // reading by property name see the same values either way.
        if (layer.GetObjectValueEllipse(Id, out double p0Longitude, out double p0Latitude, out float a, out float b, out float angle))
            return new
            {
                p0Latitude,
                p0Longitude,
                a,
                b,
                angle
            };

        // Reached whenever the layer call returns false.
        return null;
    }
}
