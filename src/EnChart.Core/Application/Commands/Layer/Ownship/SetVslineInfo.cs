/*
 * Finds the ownship layer by id or by type and applies the settings for a line drawn from it. The
 * hex color string is first converted to a packed ARGB value. Unset options get defaults, but an
 * unset line type is passed on as null. A missing layer ends the command without effect.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Application.Commands.Layer.Ownship;

public record SetVslineInfo : CommandBase
{
    [JsonPropertyName("layerId")] public uint? LayerId { get; init; }
    /// <summary>
    /// This value is read from the JSON key isSpeed. Unlike the other options it gets no default,
    /// so null can reach the layer.
    /// </summary>
    [JsonPropertyName("isSpeed")] public TrackLineType? LineType { get; init; }
    [JsonPropertyName("rep")] public uint? Rep { get; init; }
    [JsonPropertyName("color")] public string? Color { get; init; }
    [JsonPropertyName("width")] public float? Width { get; init; }
    [JsonPropertyName("showDirection")] public bool? ShowDirection { get; init; }
    [JsonPropertyName("showOpposite")] public bool? ShowOpposite { get; init; }
    [JsonPropertyName("isShow")] public bool? IsShow { get; init; }

    public override void Execute(IChartContext context)
    {
        var ownshipLayer = LayerId.HasValue
            ? context.FindLayer(LayerId.Value) as EncOwnshipLayer
            : context.FindLayerByType(LayerType.Ownship) as EncOwnshipLayer;

        if (ownshipLayer == null)
        {
            return;
        }
        // An empty or missing color falls back to ColorConstants.RED. Any other text goes through
        // ColorUtil.HexToArgb.
        uint colorArgb = string.IsNullOrEmpty(Color) ? ColorConstants.RED : ColorUtil.HexToArgb(Color);
        // Defaults: repeat 1, the standard stroke width, direction and opposite markers off, and
        // the line shown.
        ownshipLayer.SetVslineInfo(
            LineType,
            Rep ?? 1,
            colorArgb,
            Width ?? StyleConstants.DEFAULT_STROKE_WIDTH,
            ShowDirection ?? false,
            ShowOpposite ?? false,
            IsShow ?? true
        );
    }
}
