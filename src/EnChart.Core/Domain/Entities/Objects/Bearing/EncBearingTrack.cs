/*
 * Describes a bearing track line with a one-character label and builds it as a native layer
 * object. BuildInternal resolves the EncLayer's native handle and a paint handle, converts
 * TextColor to ARGB, then picks one of three native constructors. It uses a fixed geographic
 * position when IsFixedPos is set. It uses an own-ship anchored track when IsFixedPos is false and
 * _owner is non-zero, and otherwise a screen-position track. Only the fixed-position call receives
 * coordinates and the reference point style and size. Success means the chosen call returned a
 * non-zero pointer.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary> 차폭각 추적선 (Bearing Track) </summary>
public record EncBearingTrack : EncObject
{
    #region Properties

    [JsonPropertyName("text")] public char Text { get; set; } = 'b'; // Char
    [JsonPropertyName("textSize")] public short TextSize { get; set; }
    [JsonPropertyName("textColor")] public string TextColor { get; set; } = "#FF000000";

    [JsonPropertyName("bearing")] public double Bearing { get; set; }
    [JsonPropertyName("radius")] public float Radius { get; set; }
    [JsonPropertyName("unit")] public UnitType Unit { get; set; } = UnitType.M;

    // 위치 정보 (Union 대체)
    [JsonPropertyName("fixedPosition")] public LatLng FixedPosition { get; set; }
    /// <summary>
    /// Defaults to true, so the owner and screen paths run only after this is set to false; both
    /// position constructors also force it back to true.
    /// </summary>
    [JsonPropertyName("isFixedPos")] public bool IsFixedPos { get; set; } = true;

    /// <summary>
    /// Read only by the fixed-position path, as are ReferencePointSize and FixedPosition; the owner
    /// and screen calls ignore them.
    /// </summary>
    [JsonPropertyName("referencePointExt")]
    public PointExtStyle ReferencePointExt { get; set; } = PointExtStyle.X;

    [JsonPropertyName("referencePointSize")]
    public int ReferencePointSize { get; set; } = 20;

    #endregion

    #region 생성자들

    /// <summary>
    /// Leaves FixedPosition at its default value while IsFixedPos stays true, so the fixed path is
    /// taken unless either one is changed.
    /// </summary>
    public EncBearingTrack()
    {
    }

    // 고정 위치용
    public EncBearingTrack(LatLng fixedPosition)
    {
        FixedPosition = fixedPosition;
        IsFixedPos = true;
    }


    // 고정 위치용
    public EncBearingTrack(double lon, double lat)
    {
        // Arguments arrive as (lon, lat) but are handed to LatLng as (lat, lon); for example,
        // (129.0, 35.0) becomes new LatLng(35.0, 129.0).
        FixedPosition = new LatLng(lat, lon);
        IsFixedPos = true;
    }
    #endregion

    #region Abstract Methods 구현

    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = IntPtr.Zero;
        // 1. 레이어 핸들 획득
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid) return false;

        // 2. Paint 핸들 변환
        using var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null;

        // 3. 색상 변환 (Hex string -> uint ARGB)
        uint color = ColorUtil.HexToArgb(TextColor);

        // 4. Native 함수 호출
        // LayerHandle을 전달하여 Layer의 메모리 풀 사용
        if (IsFixedPos)
            outObj = NativeEncLayerObj.MakeBearingTrackPosition(
                layerHandle,
                FixedPosition.Lon,
                FixedPosition.Lat,
                Bearing,
                Text,
                Radius,
                (short)Unit,
                ID,
                (short)ReferencePointExt,
                TextSize,
                color,
                paintHandle,
                IsShow,
                IsSelect,
                ReferencePointSize
            );
        else if (_owner != 0) // Ownship Track
            outObj = NativeEncLayerObj.MakeBearingTrackOwner(
                layerHandle,
                _owner,
                Bearing,
                Text,
                Radius,
                (short)Unit,
                ID,
                TextSize,
                color,
                paintHandle,
                IsShow,
                IsSelect
            );
        else // Screen Position Track
            outObj = NativeEncLayerObj.MakeBearingTrack(
                layerHandle,
                Bearing,
                Text,
                Radius,
                (short)Unit,
                ID,
                TextSize,
                color,
                paintHandle,
                IsShow,
                IsSelect
            );

        return outObj != IntPtr.Zero;
    }

    #endregion
}
