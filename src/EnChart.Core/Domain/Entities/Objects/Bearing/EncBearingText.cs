/*
 * Describes a bearing-and-distance text label and builds it as a native layer object. The
 * properties hold the serialized model. BuildInternal gets the native handle from the EncLayer and
 * creates a paint handle. It converts TextColor to a packed ARGB uint and passes everything, with
 * enums narrowed to short, to NativeEncLayerObj.MakeTextBearingDistance. It reports success only
 * when that call returns a non-zero pointer.
 */
using System.Text;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary> 차폭각(Bearing) 텍스트 - Native 대응 EncObjBearingText </summary>
public record EncBearingText : EncObject
{
    #region Properties

    /// <summary>
    /// Bearing and Distance go to the native call unchanged; Unit goes with them, cast to short.
    /// </summary>
    [JsonPropertyName("bearing")] public double Bearing { get; set; }        // 방위각 (도)
    [JsonPropertyName("distance")] public double Distance { get; set; }       // 거리 (m/NM 등)
    [JsonPropertyName("unit")] public UnitType Unit { get; set; } = UnitType.M;

    [JsonPropertyName("text")] public string Text { get; set; } = "";    // Wchar -> string
    [JsonPropertyName("textColor")] public string TextColor { get; set; } = "#FF000000"; // Argb(UInt32)
    [JsonPropertyName("encoding")] public TextEncoding Encoding { get; set; } = TextEncoding.ASCII;
    [JsonPropertyName("textPosition")] public TextPosition Position { get; set; } = TextPosition.LEFT_TOP;
    [JsonPropertyName("textSize")] public short Size { get; set; }
    [JsonPropertyName("isBackground")] public bool IsBackground { get; set; } // Bool32
    #endregion

    #region 생성자들

    public EncBearingText()
    {
    }

    /// <summary>
    /// Fills only bearing, distance, text and unit. Encoding, position, colour and background keep
    /// their defaults, and Size stays 0 unless it is set afterwards.
    /// </summary>
    public EncBearingText(double bearing, double distance, string text,
        UnitType unit = UnitType.M)
    {
        Bearing = bearing;
        Distance = distance;
        Text = text;
        Unit = unit;
    }

    #endregion

    #region Abstract Methods 구현

    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = IntPtr.Zero;
        // 1. 레이어 핸들 획득
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        // A layer that is not an EncLayer makes the cast above throw InvalidCastException. A null
        // or invalid handle returns false, with outObj still zero.
        if (layerHandle == null || layerHandle.IsInvalid) return false;

        // 2. Paint 핸들 변환
        using var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null;

        // 3. 색상 변환 (Hex string -> uint ARGB)
        uint color = ColorUtil.HexToArgb(TextColor);

        // 4. Native 함수 호출
        // LayerHandle을 전달하여 Layer의 메모리 풀 사용
        outObj = NativeEncLayerObj.MakeTextBearingDistance(
            layerHandle,
            _owner,
            Text,
            Bearing,
            Distance,
            (short)Unit,
            (short)Encoding,
            (short)Position,
            Size,
            color,
            ID,
            Order,
            paintHandle,
            IsShow);

        return outObj != IntPtr.Zero;
    }

    #endregion
}
