using System;
using System.Diagnostics.CodeAnalysis;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Ownship;

/// <summary>
/// Command that forwards one radar detection to an Ownship layer. ID, Bearing, Scan and Sz are
/// required, so a command missing any of them cannot be created.
/// </summary>
public record AddRadarDetectInfo : CommandBase
{
    /// <summary>
    /// Optional layer ID. If not specified, uses the first available Ownship layer.
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// target id
    /// </summary>
    [JsonPropertyName("id")]
    public required UInt64 ID { get; init; }

    /// <summary>
    /// bearing
    /// </summary>
    [JsonPropertyName("bearing")]
    public required Single Bearing { get; init; }

    /// <summary>
    /// scan
    /// </summary>
    [JsonPropertyName("scan")]
    public required byte[] Scan { get; init; }

    /// <summary>
    /// the number of scan lines  
    /// </summary>
    [JsonPropertyName("sz")]
    public required UInt16 Sz { get; init; }

    /// <summary>
    /// the number of targets  
    /// </summary>
    [JsonPropertyName("cnt")]
    public Int16? Cnt { get; init; }

    /// <summary>
    /// not used  
    /// </summary>
    [JsonPropertyName("order")]
    public Int16? Order { get; init; }

    /// <summary>
    /// Specifies the movement state  
    /// --> true : only vlines in scope are erased  
    /// --> false : all vlines are erased  
    /// </summary>
    [JsonPropertyName("move")]
    public Boolean? Move { get; init; }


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

        // The "as" cast yields null for a layer of another type, so an id that matches a
        // non-Ownship layer also lands here.
        if (encOwnshipLayer == null)
        {
            throw new InvalidOperationException(
                LayerId == null
                    ? "No Ownship layer found in context"
                    : $"Ownship layer not found: {LayerId}");
        }

        // Optional fields that are left out default to Cnt 1, Order 0 and Move true, so by default
        // only vlines in scope are erased.
        encOwnshipLayer.AddRadarDetectInfo(ID, Bearing, Scan, Sz, Cnt ?? 1, Order ?? 0, Move ?? true);
    }
}
