using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Common;

/// <summary>
/// Sets properties of an object (visibility and order can be set together for optimization)
/// </summary>
public record SetObjectProperties : CommandBase
{
    /// <summary>
    /// Gets the layer ID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// Gets the object ID
    /// </summary>
    [JsonPropertyName("objectId")]
    public required uint ObjectId { get; init; }

    /// <summary>
    /// Gets the order/index to set (null = don't change order)
    /// </summary>
    [JsonPropertyName("order")]
    public int? Order { get; init; }

    /// <summary>
    /// Gets whether the object should be visible (null = don't change visibility)
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    /// <summary>
    /// Gets the alpha transparency (null = don't change)
    /// </summary>
    [JsonPropertyName("alpha")]
    public double? Alpha { get; init; }

    /// <summary>
    /// Gets the brightness (null = don't change)
    /// </summary>
    [JsonPropertyName("brightness")]
    public double? Brightness { get; init; }

    /// <inheritdoc/>
    public override void Execute(IChartContext context)
    {
        // The 'as' cast also yields null for a layer that is not an EncLayer, so that case reports
        // the same not-found error.
        var layer = context.FindLayer(LayerId) as EncLayer;
        if (layer == null)
        {
            // Thrown before any setter runs, so a missing layer leaves the object untouched.
            throw new InvalidOperationException($"Layer not found: {LayerId}");
        }

        // Set visibility and order together (only if isShow is specified)
        if (IsShow.HasValue)
        {
            if (Order.HasValue)
            {
                // Order is applied only alongside visibility, through this single call.
                layer.SetShowObject(ObjectId, Order.Value, IsShow.Value);
            }
            else
            {
                layer.SetShowObject(ObjectId, IsShow.Value);
            }
        }
        // Note: If only Order is specified without IsShow, we can't call SetShowObject without IsShow

        // Set alpha
        if (Alpha.HasValue)
        {
            // Each setter's result is discarded, so a rejected alpha does not stop brightness from
            // being applied.
            layer.SetObjectAlpha(ObjectId, Alpha.Value);
        }

        // Set brightness
        if (Brightness.HasValue)
        {
            layer.SetObjectBrightness(ObjectId, Brightness.Value);
        }
    }
}
