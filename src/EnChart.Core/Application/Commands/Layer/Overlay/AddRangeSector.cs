/*
 * Command that resolves an overlay layer, draws a range sector on it, then optionally applies
 * extended styling. The layer comes from LayerId when given, otherwise from what FindLayerByType
 * returns for the Overlay type. Unset optional fields fall back to private defaults before
 * AddRangeSector is called. The ID that call returns is the one SetRangeSectorExtStyle targets, so
 * the two calls must keep this order.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Domain.Entities.Layers;

namespace EnChart.Core.Application.Commands.Layer.Overlay;

/// <summary>
/// 添加扇形环叠加物命令。
/// </summary>
public record AddRangeSector : CommandBase
{
    /// <summary>
    /// Overlay图层ID(null=使用默认图层)。
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// 扇形环中心点。
    /// </summary>
    [JsonPropertyName("center")]
    public required LatLng Center { get; init; }

    /// <summary>
    /// 开始角度(度,正北为0°顺时针)。
    /// </summary>
    [JsonPropertyName("startAngle")]
    public required double StartAngle { get; init; }

    /// <summary>
    /// 扫过角度(度)。
    /// </summary>
    [JsonPropertyName("sweepAngle")]
    public required double SweepAngle { get; init; }

    /// <summary>
    /// ID(0=自动分配)。
    /// </summary>
    [JsonPropertyName("id")]
    public uint? ID { get; init; }

    /// <summary>
    /// 环数(1-32767)。
    /// </summary>
    [JsonPropertyName("count")]
    public short? Count { get; init; }

    /// <summary>
    /// 每环半径(单位Unit)。
    /// </summary>
    [JsonPropertyName("distance")]
    public double? Distance { get; init; }

    /// <summary>
    /// 距离单位。
    /// </summary>
    [JsonPropertyName("unit")]
    public UnitType? Unit { get; init; }

    /// <summary>
    /// 是否绘制分割线文本。
    /// </summary>
    [JsonPropertyName("isText")]
    public bool? IsText { get; init; }

    /// <summary>
    /// 颜色(null=使用样式画笔默认颜色)。
    /// </summary>
    [JsonPropertyName("color")]
    public string Color { get; init; }

    /// <summary>
    /// 是否显示。
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    /// <summary>
    /// 角度分割线间隔(度)。
    /// </summary>
    [JsonPropertyName("angleInterval")]
    public int? AngleInterval { get; init; }

    /// <summary>
    /// 内扇形半径(0=无内扇形)。
    /// </summary>
    [JsonPropertyName("innerRadius")]
    public float? InnerRadius { get; init; }

    /// <summary>
    /// 当前文本是否可见。
    /// </summary>
    [JsonPropertyName("isTextVisible")]
    public bool? IsTextVisible { get; init; }

    /// <summary>
    /// 文本显示角度(度)。
    /// </summary>
    [JsonPropertyName("textDisplayAngle")]
    public double? TextDisplayAngle { get; init; }

    /// <summary>
    /// 外层分割线颜色(null=使用默认值)。
    /// </summary>
    [JsonPropertyName("extLineColor")]
    public string ExtLineColor { get; init; }

    /// <summary>
    /// 外层填充颜色(null=使用默认值)。
    /// </summary>
    [JsonPropertyName("extFillColor")]
    public string ExtFillColor { get; init; }

    /// <summary>
    /// Fallbacks used when the matching nullable property is absent; for example, a command with no
    /// count, distance or unit draws 8 rings of 400 each in UnitType.M.
    /// </summary>
    private const short DefaultCount = 8;
    private const float DefaultDistance = 400f;
    private const UnitType DefaultUnit = UnitType.M;
    private const bool DefaultShowText = true;
    private const bool DefaultIsShow = true;

    public override void Execute(IChartContext context)
    {
        // A layer that exists but is not an EncOverlayLayer becomes null through the as cast and
        // is reported the same way as a missing one.
        EncOverlayLayer overlayLayer = LayerId.HasValue
            ? context.FindLayer(LayerId.Value) as EncOverlayLayer
            : context.FindLayerByType(EnChart.Core.Shared.Constants.LayerType.Overlay) as EncOverlayLayer;

        if (overlayLayer == null)
        {
            throw new System.InvalidOperationException(
                LayerId.HasValue
                    ? $"Overlay layer not found: {LayerId}"
                    : "No Overlay layer found in context"
            );
        }

        // 兜底默认值转换
        uint id = ID ?? 0;
        short count = Count ?? DefaultCount;
        // Distance arrives as a double but is narrowed to float for the layer call, so digits
        // beyond float precision are lost.
        float distance = (float)(Distance ?? DefaultDistance);
        UnitType unit = Unit ?? DefaultUnit;
        bool isText = IsText ?? DefaultShowText;
        bool isShow = IsShow ?? DefaultIsShow;

        // 构建画笔（Color 为字符串时构建 EncPaint）
        EncPaint paint = null;
        // A non-empty Color sets both line and fill colour to the same value; otherwise paint
        // stays null and AddRangeSector receives null.
        if (!string.IsNullOrEmpty(Color))
        {
            paint = new EncPaint { LineColor = Color, FillColor = Color };
        }

        // 添加扇形环
        uint rangeId = overlayLayer.AddRangeSector(
            Center.Lon,
            Center.Lat,
            (float)StartAngle,
            (float)SweepAngle,
            count,
            distance,
            unit,
            id,
            isText,
            paint,
            isShow
        );

        // 检查是否需要设置扩展样式
        bool needsExtStyle = AngleInterval.HasValue || InnerRadius.HasValue || IsTextVisible.HasValue
            || TextDisplayAngle.HasValue || !string.IsNullOrEmpty(ExtLineColor) || !string.IsNullOrEmpty(ExtFillColor);

        // Extended styling is applied only when at least one extended field is supplied, so a
        // plain sector gets no SetRangeSectorExtStyle call. Inside that call, omitted fields
        // become interval 0, inner radius 0, text angle 0 and visible text true. AngleInterval and
        // TextDisplayAngle are cast to short; a TextDisplayAngle of 45.7 is truncated to 45.
        if (needsExtStyle)
        {
            // 构建RangeSectorStyleData独有的画笔（用于外层分割线和填充）
            EncPaint extPaint = null;
            // extPaint stays null unless an extended colour is given.
            if (!string.IsNullOrEmpty(ExtLineColor) || !string.IsNullOrEmpty(ExtFillColor))
            {
                extPaint = new EncPaint();
                // Each extended colour is set on its own, so with only ExtLineColor present the
                // FillColor of extPaint is left unassigned.
                if (!string.IsNullOrEmpty(ExtLineColor))
                    extPaint.LineColor = ExtLineColor;
                if (!string.IsNullOrEmpty(ExtFillColor))
                    extPaint.FillColor = ExtFillColor;
            }

            // 有扩展样式参数，调用完整版本
            overlayLayer.SetRangeSectorExtStyle(
                rangeId,
                (short)(AngleInterval ?? 0),
                InnerRadius ?? 0f,
                extPaint,
                (short)(TextDisplayAngle ?? 0),
                IsTextVisible ?? true,
                isShow
            );
        }
    }
}
