/*
 * Sets how route lines are drawn on a symbol layer. Execute finds the layer by LayerId, or by the
 * symbol layer type when no id is given, and returns without effect if none is found. Unlike the
 * track command, it turns the hex color into a packed ARGB number itself before calling the layer.
 * It fills every unset option with a default before that single call.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// 设置航线信息
/// </summary>
public record SetVslineInfo : CommandBase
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
    /// 航线线类型
    /// </summary>
    [JsonPropertyName("lineType")]
    public TrackLineType LineType { get; init; } = TrackLineType.Speed;

    /// <summary>
    /// 航线Rep
    /// </summary>
    [JsonPropertyName("rep")]
    public uint? Rep { get; init; }

    /// <summary>
    /// 航线颜色，使用十六进制表示法。示例：#FF0000
    /// </summary>
    [JsonPropertyName("color")]
    public string? Color { get; init; }

    /// <summary>
    /// 线宽
    /// </summary>
    [JsonPropertyName("width")]
    public float? Width { get; init; }

    /// <summary>
    /// 显示节点航行线方向
    /// </summary>
    [JsonPropertyName("showDirection")]
    public bool? ShowDirection { get; init; }

    /// <summary>
    /// 显示对向箭头
    /// </summary>
    [JsonPropertyName("showOpposite")]
    public bool? ShowOpposite { get; init; }

    /// <summary>
    /// 是否可见
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        EncSymbolLayer? layer = LayerId is not null
            ? context.FindLayer(LayerId.Value) as EncSymbolLayer
            : context.FindLayerByType(EnChart.Core.Shared.Constants.LayerType.Symbol) as EncSymbolLayer;

        // A missing or non-symbol layer is not treated as an error; the command simply returns.
        if (layer is null)
        {
            return;
        }

        // For example, "#FF0000" goes through ColorUtil.HexToArgb, while a null or empty Color
        // uses ColorConstants.RED.
        uint color = !String.IsNullOrEmpty(Color) ? ColorUtil.HexToArgb(Color) : ColorConstants.RED;
        // LineType is not nullable and is Speed when absent from the input. Rep defaults to 1,
        // Width to StyleConstants.DEFAULT_STROKE_WIDTH, both arrow flags to false and IsShow to
        // true.
        layer.SetVslineInfo(TrackType ?? default, LineType, Rep ?? 1U, color, Width ?? StyleConstants.DEFAULT_STROKE_WIDTH, ShowDirection ?? false,
            ShowOpposite ?? false, IsShow ?? true);
    }
}
