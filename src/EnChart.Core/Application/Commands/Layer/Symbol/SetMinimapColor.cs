using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// Set the minimap color of a symbol.
/// Matches JS: eLayerType.SYMBOL + setMinimapColor
/// </summary>
/// <remarks>
/// Parameters:
/// - [LayerID] Symbol Layer index (optional)
/// - [SymID] Symbol ID (required, input ID)
/// - [{Color}] Color hex string (optional, default: 0xFF808080)
/// </remarks>
public record SetMinimapColor : CommandBase
{
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    [JsonPropertyName("objectId")]
    public required uint ObjectId { get; init; }

    [JsonPropertyName("color")]
    public string? Color { get; init; }

    public override void Execute(IChartContext context)
    {
        // This is the same lookup as SetLostSymbol, so a LayerId pointing at a layer of another
        // type is treated as missing.
        EncSymbolLayer? layer = LayerId.HasValue 
            ? context.FindLayer(LayerId.Value) as EncSymbolLayer
            : context.FindLayerByType(EnChart.Core.Shared.Constants.LayerType.Symbol) as EncSymbolLayer;

        if (layer == null)
        {
            throw new System.InvalidOperationException(
                LayerId.HasValue 
                    ? $"Symbol layer not found: {LayerId}" 
                    : "No Symbol layer found in context"
            );
        }

        // A null or empty Color falls back to the fixed ARGB default 0xFF808080. Any other string
        // goes to ColorUtil.HexToArgb unchecked.
        uint argb = !string.IsNullOrEmpty(Color) 
            ? ColorUtil.HexToArgb(Color)
            : 0xFF808080;

        layer.SetMinimapColor(ObjectId, argb);
    }
}
