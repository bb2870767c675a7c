/*
 * Command that looks up a layer by LayerId and, if it is an EncLayer, passes ObjectData to its
 * AddObject; a missing or differently typed layer makes the command do nothing.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object;

public record AddObject : CommandBase
{
    /// <summary>
    /// 图层ID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 要添加的叠加对象数据
    /// </summary>
    [JsonPropertyName("objectData")]
    public required IChartObject ObjectData { get; init; }

    public override void Execute(IChartContext context)
    {
        var layer = context.FindLayer(LayerId) as EncLayer;
        layer?.AddObject(ObjectData);
    }
}
