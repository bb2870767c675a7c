using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object.Batch;

/// <summary>
/// Добавляет несколько объектов в слой.
/// </summary>
public record AddObjectsBatch : CommandBase
{
    /// <summary>
    /// Gets ID слоя.
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// Gets массив объектов для добавления.
    /// </summary>
    [JsonPropertyName("objects")]
    public required IChartObject[] Objects { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        // A missing layer, or one that is not an EncLayer, makes this command a silent no-op with
        // no error reported.
        if (context.FindLayer(LayerId) is EncLayer layer)
            layer.AddObjects(Objects);
    }
}
