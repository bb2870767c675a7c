/*
 * Finds an ownship layer and pushes track display settings into it. The layer is looked up by the
 * given layerId, or by the Ownship layer type when no id is given. Every setting is optional, and
 * unset values fall back to defaults before the single SetTrackInfo call. When no layer resolves,
 * the command does nothing.
 */
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using System.Drawing;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Ownship;
public record SetTrackInfo : CommandBase
{
    [JsonPropertyName("layerId")] public uint? LayerId { get; init; }
    [JsonPropertyName("view")] public TrackViewMode? View { get; init; }
    [JsonPropertyName("dueTime")] public uint? DueTime { get; init; }
    [JsonPropertyName("numPoints")] public int? NumPoints { get; init; }
    [JsonPropertyName("color")] public string? Color { get; init; }
    [JsonPropertyName("isShow")] public bool? IsShow { get; init; }

    public override void Execute(IChartContext context)
    {
        // 如果没有指定 layerId，尝试查找第一个 Ownship 图层
        var ownshipLayer = LayerId.HasValue
            ? context.FindLayer(LayerId.Value) as EncOwnshipLayer
            : context.FindLayerByType(LayerType.Ownship) as EncOwnshipLayer;

        // A missing layer and a layer that is not an EncOwnshipLayer both come out of the as cast
        // as null, so either case ends the command silently.
        if (ownshipLayer == null)
        {
            return;
        }

        EncPaint? paint = null;
        // Without a color no paint is built, and null is passed on.
        if (!string.IsNullOrEmpty(Color))
        {
            paint = new EncPaint { LineColor = Color };
        }

        // Defaults: an unset view becomes the enum's zero value, the point count is ten and the
        // track stays hidden unless isShow is true.
        ownshipLayer.SetTrackInfo(
            View ?? default,
            DueTime ?? TimeConstants.DEFAULT_TRACK_SAVE_INTERVAL_MS,
            NumPoints ?? 10,
            paint,
            IsShow ?? false
        );
    }
}
