using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Domain.Entities.Objects.Offset;

public record EncOffsetText : EncObject
{
    private string text = "";
    private short size = 12;
    private string textColor = "#FF000000";
    private TextEncoding encoding = TextEncoding.UTF8;
    private TextPosition position = TextPosition.MIDDLE;
    private bool isBackground = false;
    private double offsetX = 0;
    private double offsetY = 0;
    private UnitType unit = UnitType.M;

    /// <summary>
    /// 텍스트 내용
    /// </summary>
    [JsonPropertyName("text")]
    public string Text { get => text; set => text = value; }

    /// <summary>
    /// 텍스트 크기 (Pixel)
    /// </summary>
    [JsonPropertyName("size")]
    public short Size { get => size; set => size = value; }

    /// <summary>
    /// 텍스트 색상 (#AARRGGBB 문자열)
    /// </summary>
    [JsonPropertyName("textColor")]
    public string TextColor { get => textColor; set => textColor = value; }

    /// <summary>
    /// 텍스트 인코딩 (ANSI / UNICODE / UTF8)
    /// </summary>
    [JsonPropertyName("encoding")]
    public TextEncoding Encoding { get => encoding; set => encoding = value; }

    /// <summary>
    /// 위치 (Left / Center / Right)
    /// </summary>
    [JsonPropertyName("position")]
    public TextPosition Position { get => position; set => position = value; }

    /// <summary>
    /// 배경 표시 여부
    /// </summary>
    [JsonPropertyName("isBackground")]
    public bool IsBackground { get => isBackground; set => isBackground = value; }

    /// <summary>
    /// X 방향 오프셋
    /// </summary>
    [JsonPropertyName("offsetX")]
    public double OffsetX { get => offsetX; set => offsetX = value; }

    /// <summary>
    /// Y 방향 오프셋
    /// </summary>
    [JsonPropertyName("offsetY")]
    public double OffsetY { get => offsetY; set => offsetY = value; }

    /// <summary>
    /// 좌표 단위 (PIXEL, METER, FOOT, NM)
    /// </summary>
    [JsonPropertyName("unit")]
    public UnitType Unit { get => unit; set => unit = value; }

    public EncOffsetText() : base() { }

    /// <summary>
    /// 텍스트 생성자
    /// </summary>
    /// <param name="text">표시할 텍스트</param>
    /// <param name="offsetX">X 방향 오프셋 (지도 기준 좌표)</param>
    /// <param name="offsetY">Y 방향 오프셋 (지도 기준 좌표)</param>
    /// <param name="unit">좌표 단위</param>
    public EncOffsetText(
        string text,
        double offsetX,
        double offsetY,
        UnitType unit = UnitType.M) : base()
    {
        Text = text;
        OffsetX = offsetX;
        OffsetY = offsetY;
        Unit = unit;
    }

    /// <inheritdoc/>
    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = IntPtr.Zero;

        var nativeHandle = ((EncLayer)layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
            return false;

        using var colorHandle = paint?.CreateHandle() ?? EnChart.Core.Infrastructure.Native.Handle.ColorInfoHandle.Null;

        uint colorArgb = ColorUtil.HexToArgb(TextColor);

        outObj = NativeEncLayerObj.MakeTextOffset(
            nativeHandle,
            _owner,
            Text,
            OffsetX,
            OffsetY,
            (short)Unit,
            (short)Encoding,
            (short)Position,
            Size,
            colorArgb,
            ID,
            Order,
            colorHandle,
            IsShow);

        return outObj != IntPtr.Zero;
    }
}
