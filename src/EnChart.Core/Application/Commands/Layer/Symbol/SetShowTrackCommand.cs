/*
 * Applies a show-track request to a Symbol layer, resolved by explicit ID or else by type lookup,
 * then forwards the track type and visibility flag.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// 航迹显示命令
/// </summary>
public record SetShowTrack : CommandBase
{
    /// <summary>
    /// 目标图层ID（可选，为空时查找第一个Symbol图层）
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }
    
    /// <summary>
    /// 航迹类型
    /// </summary>
    [JsonPropertyName("trackType")]
    public TrackType? TrackType { get; init; }
    
    /// <summary>
    /// 是否显示（为空时默认为true）
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }
    
    public override void Execute(IChartContext context)
    {
        // A layer of another type found by ID becomes null through the as-cast and fails like a
        // missing one.
        var symbolLayer = LayerId == null
            ? context.FindLayerByType(LayerType.Symbol) as EncSymbolLayer
            : context.FindLayer(LayerId.Value) as EncSymbolLayer;
        
        if (symbolLayer == null)
        {
            throw new InvalidOperationException(LayerId != null 
                ? $"Symbol layer not found: {LayerId}" 
                : "No Symbol layer found in context");
        }
        
        // An omitted trackType becomes the enum default and an omitted isShow becomes true.
        symbolLayer.SetShowTrack(TrackType ?? default, IsShow ?? true);
    }
}
