using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// Remove track for specified layer(symbol) ID.
/// Matches JS: eLayerType.SYMBOL + removeTrack
/// </summary>
/// <remarks>
/// Parameters:
/// - [LayerID] Symbol Layer index (optional)
/// - [ObjectID] Symbol index (optional, if null then remove all track in the Layer)
/// </remarks>
public record RemoveTrack : CommandBase
{
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    [JsonPropertyName("objectId")]
    public uint? ObjectId { get; init; }

    public override void Execute(IChartContext context)
    {
        // An explicit LayerId must name a symbol layer; without one, the Symbol-typed layer found
        // in the context is used. A layer of another type yields null here.
        EncSymbolLayer? layer = LayerId.HasValue 
            ? context.FindLayer(LayerId.Value) as EncSymbolLayer
            : context.FindLayerByType(LayerType.Symbol) as EncSymbolLayer;

        if (layer == null)
        {
            throw new System.InvalidOperationException(
                LayerId.HasValue 
                    ? $"Symbol layer not found: {LayerId}" 
                    : "No Symbol layer found in context"
            );
        }

        // A null ObjectId and 0 both mean removing every track in the layer, so 0 never addresses
        // a single track.
        uint id = ObjectId ?? 0;

        if (id == 0)
        {
            layer.RemoveAllTrackInfo();
        }
        else
        {
            layer.RemoveTrackInfo(id);
        }
    }
}
