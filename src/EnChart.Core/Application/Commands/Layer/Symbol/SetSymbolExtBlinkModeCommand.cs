/*
 * Switches blinking for one symbol, identified by ObjectId, on a Symbol layer chosen by explicit
 * ID or else by type lookup.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// 符号扩展闪烁模式命令
/// </summary>
public record SetSymbolExtBlinkMode : CommandBase
{
    /// <summary>
    /// 目标图层ID（可选）
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }
    
    /// <summary>
    /// 符号编号
    /// </summary>
    [JsonPropertyName("objectId")]
    public required uint ObjectId { get; init; }
    
    /// <summary>
    /// 是否启用闪烁
    /// </summary>
    [JsonPropertyName("isBlink")]
    public bool? IsBlink { get; init; }
    
    public override void Execute(IChartContext context)
    {
        var symbolLayer = LayerId == null
            ? context.FindLayerByType(LayerType.Symbol) as EncSymbolLayer
            : context.FindLayer(LayerId.Value) as EncSymbolLayer;
        
        // The message names the ID only when one was given; otherwise it reports that no Symbol
        // layer exists.
        if (symbolLayer == null)
        {
            throw new InvalidOperationException(LayerId != null 
                ? $"Symbol layer not found: {LayerId}" 
                : "No Symbol layer found in context");
        }
        
        // Unlike visibility in the track command, an omitted isBlink defaults to false, so a
        // request without it turns blinking off.
        symbolLayer.SetSymbolExtBlinkMode(ObjectId, IsBlink ?? false);
    }
}
