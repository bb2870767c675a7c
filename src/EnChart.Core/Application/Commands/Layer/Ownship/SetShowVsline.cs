using System;
using System.Diagnostics.CodeAnalysis;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Ownship;

/// <summary>
/// Command that displays or erases the line of bearing on the Ownship layer.
/// </summary>
public record SetShowVsline : CommandBase
{
    /// <summary>
    /// Optional layer ID. If not specified, uses the first available Ownship layer.
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }
    
    /// <summary>
    /// toggle for show  
    /// --> true : display the line of bearing, false : erase the line of bearing  
    /// </summary>
    [JsonPropertyName("show")]
    public Boolean? Show { get; init; }


    public override void Execute(IChartContext context)
    {
        // Find target Ownship layer
        EncOwnshipLayer? encOwnshipLayer;

        if (LayerId == null)
        {
            // Use first available Ownship layer
            encOwnshipLayer = context.FindLayerByType(LayerType.Ownship) as EncOwnshipLayer;
        }
        else
        {
            // Use specified layerId
            encOwnshipLayer = context.FindLayer(LayerId.Value) as EncOwnshipLayer;
        }

        // Without a layerId the layer comes from FindLayerByType, and a result that is not an
        // EncOwnshipLayer counts as missing.
        if (encOwnshipLayer == null)
        {
            throw new InvalidOperationException(
                LayerId == null
                    ? "No Ownship layer found in context"
                    : $"Ownship layer not found: {LayerId}");
        }

        // A missing Show means true, so the line of bearing is displayed.
        encOwnshipLayer.SetShowVsline(Show ?? true);
    }
}
