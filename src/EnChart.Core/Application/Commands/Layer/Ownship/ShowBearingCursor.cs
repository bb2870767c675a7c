/*
 * Shows or hides a bearing cursor at a screen position on the ownship layer. The layer is resolved
 * by id or by type. Unlike the two other ownship commands here, it throws when no layer resolves
 * instead of returning quietly.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using System;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Ownship;
/// <summary>
/// 显示/隐藏方位线
/// </summary>
public record ShowBearingCursor : CommandBase
{
    [JsonPropertyName("layerId")] public uint? LayerId { get; init; }
    /// <summary>
    /// Position is a required member, so System.Text.Json rejects JSON that lacks it.
    /// </summary>
    [JsonPropertyName("position")] public required ScreenPoint Position { get; init; }
    [JsonPropertyName("show")] public bool? Show { get; init; }

    public override void Execute(IChartContext context)
    {
        var ownshipLayer = LayerId.HasValue
            ? context.FindLayer(LayerId.Value) as EncOwnshipLayer
            : context.FindLayerByType(LayerType.Ownship) as EncOwnshipLayer;

        if (ownshipLayer == null)
        {
            // The message names the requested id when one was given. Otherwise it reports that no
            // Ownship layer was found.
            throw new InvalidOperationException(LayerId.HasValue ? $"Ownship layer not found: {LayerId}" : "No Ownship layer found in context");
        }
        // Show defaults to true, so a command carrying only a position displays the cursor.
        ownshipLayer.ShowBearingCursor(Position.X, Position.Y, Show ?? true);
    }
}
