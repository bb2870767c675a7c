/*
 * Deserialized command that applies an extended style to one symbol. Execute finds the symbol
 * layer, then passes the object id, style, paint, size, scale and visibility to
 * EncSymbolLayer.SetSymbolExt in a single call.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// 符号扩展样式命令
/// </summary>
public record SetSymbolExt : CommandBase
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
    /// 扩展样式
    /// </summary>
    [JsonPropertyName("extStyle")]
    public required SymbolExtStyle ExtStyle { get; init; }
    
    /// <summary>
    /// 画笔
    /// </summary>
    [JsonPropertyName("paint")]
    public EncPaint? Paint { get; init; }
    
    /// <summary>
    /// 大小
    /// </summary>
    [JsonPropertyName("size")]
    public PixelSize Size { get; init; }
    
    /// <summary>
    /// 缩放比例（可选，默认1.0）
    /// </summary>
    [JsonPropertyName("scale")]
    public float? Scale { get; init; }
    
    /// <summary>
    /// 是否显示
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }
    
    public override void Execute(IChartContext context)
    {
        // Without layerId the context is searched by LayerType.Symbol. With layerId, a layer of
        // another type casts to null and raises the not-found error.
        var symbolLayer = LayerId == null
            ? context.FindLayerByType(LayerType.Symbol) as EncSymbolLayer
            : context.FindLayer(LayerId.Value) as EncSymbolLayer;
        
        if (symbolLayer == null)
        {
            throw new InvalidOperationException(LayerId != null 
                ? $"Symbol layer not found: {LayerId}" 
                : "No Symbol layer found in context");
        }
        
        // Paint is passed through even when null. Size is not nullable, so it arrives as
        // PixelSize's default when the JSON omits it. Scale falls back to
        // StyleConstants.DEFAULT_SCALE and IsShow to true.
        symbolLayer.SetSymbolExt(
            ObjectId, 
            ExtStyle, 
            Paint, 
            Size, 
            Scale ?? StyleConstants.DEFAULT_SCALE, 
            IsShow ?? true
        );
    }
}
