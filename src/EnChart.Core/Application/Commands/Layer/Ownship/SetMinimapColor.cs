using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Ownship;

/// <summary>
/// Command that sets the Ownship layer's minimap color from a UInt32 value.
/// </summary>
public record SetMinimapColor : CommandBase
{
    /// <summary>
    /// Optional layer ID. If not specified, uses the first available Ownship layer.
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }
    
    /// <summary>
    /// color data  
    /// </summary>
    [JsonPropertyName("color")]
    public UInt32? Color { get; init; }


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

        // Either lookup gives null when the layer is missing or is not an EncOwnshipLayer, and
        // both cases throw.
        if (encOwnshipLayer == null)
        {
            throw new InvalidOperationException(
                LayerId == null
                    ? "No Ownship layer found in context"
                    : $"Ownship layer not found: {LayerId}");
        }

        // A missing color falls back to 0xFF80E0FF, so every call sets a color.
        encOwnshipLayer.SetMinimapColor(Color ?? 0xFF80E0FF);
    }
}
