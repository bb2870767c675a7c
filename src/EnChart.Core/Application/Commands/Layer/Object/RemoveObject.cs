/*
 * Command that finds a layer by LayerId and, when it is an EncLayer, asks it to remove the object
 * with ObjectId; if no such EncLayer exists the command does nothing.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object;

public record RemoveObject : CommandBase
{
    /// <summary>
    /// 图层ID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 要删除的叠加对象ID（DrawItemID）
    /// </summary>
    [JsonPropertyName("objectId")]
    public required uint ObjectId { get; init; }

    public override void Execute(IChartContext instance)
    {
        var layer = instance.FindLayer(LayerId) as EncLayer;
        layer?.RemoveObject(ObjectId);
    }
}
