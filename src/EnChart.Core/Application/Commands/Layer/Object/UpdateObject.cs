/*
 * Command that updates an object by adding it again to the EncLayer found by LayerId; a missing or
 * non-EncLayer layer makes it a no-op.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Entities.Objects;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object;

public record UpdateObject : CommandBase
{
    /// <summary>
    /// 图层ID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 要更新的叠加对象ID（DrawItemID）
    /// </summary>
    [JsonPropertyName("objectId")]
    public required uint ObjectId { get; init; }

    /// <summary>
    /// 更新后的对象数据
    /// </summary>
    [JsonPropertyName("updatedData")]
    public required IChartObject UpdatedData { get; init; }

    public override void Execute(IChartContext context)
    {
        var layer = context.FindLayer(LayerId) as EncLayer;
        // When UpdatedData is an EncObject, a copy with ID set to ObjectId is added, so ObjectId
        // wins over any ID in the payload; other IChartObject types go in unchanged and ObjectId
        // is not applied.
        layer?.AddObject(UpdatedData is EncObject data ? data with { ID = ObjectId } : UpdatedData);
    }
}
