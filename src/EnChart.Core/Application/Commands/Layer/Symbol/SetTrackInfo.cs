/*
 * Sets how tracks are drawn on a symbol layer. Execute finds the layer by LayerId, or by the
 * symbol layer type when no id is given. If no layer is found it does nothing. Otherwise it wraps
 * a non-empty color in an EncPaint and passes it to the layer with the track options, using
 * defaults for any that are unset.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// 设置航迹信息
/// </summary>
public record SetTrackInfo : CommandBase
{
    /// <summary>
    /// 图层编号
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// 航迹类型
    /// </summary>
    [JsonPropertyName("trackType")]
    public TrackType? TrackType { get; init; }

    /// <summary>
    /// 显示模式
    /// </summary>
    [JsonPropertyName("view")]
    public TrackViewMode? View { get; init; }

    /// <summary>
    /// 预估位置的时间点
    /// </summary>
    [JsonPropertyName("dueTime")]
    public uint? DueTime { get; init; }

    /// <summary>
    /// 航迹点数量
    /// </summary>
    [JsonPropertyName("numPoints")]
    public int? NumPoints { get; init; }

    /// <summary>
    /// 航迹颜色，使用十六进制表示法。示例：#FF0000
    /// </summary>
    [JsonPropertyName("color")]
    public string? Color { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        EncSymbolLayer? layer = LayerId is not null
            ? context.FindLayer(LayerId.Value) as EncSymbolLayer
            : context.FindLayerByType(EnChart.Core.Shared.Constants.LayerType.Symbol) as EncSymbolLayer;

        // Unlike AddShape, no exception is thrown; a missing or non-symbol layer makes the command
        // do nothing.
        if (layer is null)
        {
            return;
        }

        EncPaint? paint = null;
        // A null or empty Color leaves paint null; otherwise only LineColor is set, with the hex
        // string passed through unconverted.
        if (!String.IsNullOrEmpty(Color))
        {
            paint = new EncPaint
            {
                LineColor = Color,
            };
        }
        // Unset TrackType and View become their enum default values, DueTime becomes
        // TimeConstants.DEFAULT_TRACK_SAVE_INTERVAL_MS and NumPoints becomes 10.
        layer.SetTrackInfo(TrackType ?? default, View ?? default, DueTime ?? TimeConstants.DEFAULT_TRACK_SAVE_INTERVAL_MS, NumPoints ?? 10, paint);
    }
}
