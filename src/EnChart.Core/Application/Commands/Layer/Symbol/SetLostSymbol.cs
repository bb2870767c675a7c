using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// Set the lost symbol status.
/// Matches JS: eLayerType.SYMBOL + setlost
/// </summary>
/// <remarks>
/// Parameters:
/// - [LayerID] Symbol Layer index (optional)
/// - [SymID] Symbol ID (required, input ID)
/// - [IsLost] Lost status true/false (optional, default: true)
/// </remarks>
public record SetLostSymbol : CommandBase
{
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    [JsonPropertyName("objectId")]
    public required uint ObjectId { get; init; }

    [JsonPropertyName("isLost")]
    public bool? IsLost { get; init; }

    public override void Execute(IChartContext context)
    {
        // With no LayerId, the first Symbol layer the context finds is used. An explicit LayerId
        // that names a non-symbol layer yields null through the as cast and counts as not found.
        EncSymbolLayer? layer = LayerId.HasValue 
            ? context.FindLayer(LayerId.Value) as EncSymbolLayer
            : context.FindLayerByType(EnChart.Core.Shared.Constants.LayerType.Symbol) as EncSymbolLayer;

        if (layer == null)
        {
            // A missing layer throws here, while the track and route commands return quietly
            // instead.
            throw new System.InvalidOperationException(
                LayerId.HasValue 
                    ? $"Symbol layer not found: {LayerId}" 
                    : "No Symbol layer found in context"
            );
        }

        // An omitted IsLost marks the symbol as lost.
        layer.SetLostSymbol(ObjectId, IsLost ?? true);
    }
}
