using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object.Batch;

/// <summary>
/// Добавляет объекты в несколько слоев.
/// </summary>
public record AddObjectsMultiLayerBatch : CommandBase
{
    /// <summary>
    /// Gets массив данных слоев с объектами.
    /// </summary>
    [JsonPropertyName("layers")]
    public required LayerObjectsData[] Layers { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        // Guards against a null array that deserialized JSON can still produce despite the
        // required modifier.
        if (Layers == null || Layers.Length == 0)
            return;

        // Layers are processed in array order with no rollback, so a throw leaves earlier layers
        // already changed.
        foreach (LayerObjectsData layerData in Layers)
        {
            // A missing or non-EncLayer layer, or a null or empty object list, skips only that
            // entry; other entries still apply.
            if (context.FindLayer(layerData.LayerId) is EncLayer layer &&
                layerData.Objects?.Length > 0)
                layer.AddObjects(layerData.Objects);
        }
    }
}

/// <summary>
/// Данные для добавления объектов в слой.
/// </summary>
public class LayerObjectsData
{
    /// <summary>
    /// Gets ID слоя.
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// Gets массив объектов для добавления в слой.
    /// </summary>
    [JsonPropertyName("objects")]
    public IChartObject[] Objects { get; init; } = Array.Empty<IChartObject>();
}
