/*
 * Describes how a shape is painted and converts it to and from the native ColorInfo: hex colour
 * strings and booleans on the managed side, packed ARGB values and a flag bitmask on the native
 * side. Setting a colour also switches its stroke or fill flag, so the order of assignments
 * matters.
 */
using System.Drawing;
using System.Text.Json.Serialization;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Domain.ValueObjects;

/// <summary>
/// 描画属性（線色・塗りつぶし色・線幅）。ネイティブの ColorInfo に対応する
/// </summary>
public class EncPaint
{
    private string? _lineColor;
    private string? _fillColor;

    /// <summary>線を描くか</summary>
    [JsonPropertyName("isStroke")]
    public bool IsStroke { get; set; }

    /// <summary>塗りつぶすか</summary>
    [JsonPropertyName("isFill")]
    public bool IsFill { get; set; }

    /// <summary>線色（#RRGGBB / #AARRGGBB）。指定すると IsStroke になる</summary>
    [JsonPropertyName("lineColor")]
    public string? LineColor
    {
        get => _lineColor;
        // A null or empty value turns stroke off, and any other string turns it on, overriding an
        // earlier IsStroke.
        set { _lineColor = value; IsStroke = !string.IsNullOrEmpty(value); }
    }

    /// <summary>塗りつぶし色（#RRGGBB / #AARRGGBB）。指定すると IsFill になる</summary>
    [JsonPropertyName("fillColor")]
    public string? FillColor
    {
        get => _fillColor;
        set { _fillColor = value; IsFill = !string.IsNullOrEmpty(value); }
    }

    /// <summary>線幅</summary>
    [JsonPropertyName("lineWidth")]
    public float LineWidth { get; set; } = 1.0f;

    public EncPaint() { }

    public EncPaint(ColorInfo info)
    {
        LineColor = ColorUtil.ArgbToHex(info.lcolor);
        FillColor = ColorUtil.ArgbToHex(info.fcolor);
        LineWidth = info.lwidth;
        // The flags are set after the colours because the colour setters would otherwise decide
        // IsStroke and IsFill from the hex strings rather than from the native bitmask.
        IsStroke = (info.flags & ColorFlagsConstants.STROKE_FLAG) != 0;
        IsFill = (info.flags & ColorFlagsConstants.FILL_FLAG) != 0;
    }

    /// <summary>一色から線・塗りつぶしの描画属性を作る</summary>
    public static EncPaint Make(Color color)
    {
        var hex = ColorUtil.ColorToHex(color);
        // Both setters run, so the result strokes and fills with the same colour.
        return new EncPaint { LineColor = hex, FillColor = hex };
    }

    public ColorInfo Build() => new()
    {
        flags = (IsStroke ? ColorFlagsConstants.STROKE_FLAG : 0) | (IsFill ? ColorFlagsConstants.FILL_FLAG : 0),
        lcolor = ColorUtil.HexToArgb(LineColor ?? string.Empty),
        lwidth = LineWidth,
        fcolor = ColorUtil.HexToArgb(FillColor ?? string.Empty),
    };

    /// <summary>ネイティブへ渡す ColorInfo を unmanaged メモリに確保する</summary>
    public ColorInfoHandle CreateHandle() => new(Build());

    public static explicit operator ColorInfo(EncPaint paint) => paint.Build();
}
