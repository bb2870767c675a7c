using System;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// 원호 도형(Arc) 객체
/// </summary>
public record EncArc : EncObject
{
    #region Properties (모델)

    /// <summary>
    /// Radii, angles and rotation are passed to the native arc unchanged. Their units beyond Unit
    /// are whatever MakeArc expects.
    /// </summary>
    [JsonPropertyName("center")] public LatLng Center { get; set; }
    [JsonPropertyName("radiusWidth")] public double RadiusWidth { get; set; }
    [JsonPropertyName("radiusHeight")] public double RadiusHeight { get; set; }
    [JsonPropertyName("startAngle")] public float StartAngle { get; set; }
    [JsonPropertyName("sweepAngle")] public float SweepAngle { get; set; }
    [JsonPropertyName("rotation")] public float Rotation { get; set; }
    [JsonPropertyName("unit")] public UnitType Unit { get; set; } = UnitType.M;

    #endregion

    #region 생성자들

    /// <summary>
    /// 기본 생성자
    /// </summary>
    public EncArc()
    {
    }

    /// <summary>
    /// LatLng를 이용한 생성자
    /// </summary>
    /// <param name="center">중심 좌표</param>
    /// <param name="radiusWidth">반경 너비</param>
    /// <param name="radiusHeight">반경 높이</param>
    /// <param name="startAngle">시작 각도</param>
    /// <param name="sweepAngle">스위프 각도</param>
    /// <param name="rotation">회전 각도</param>
    /// <param name="unit">단위</param>
    public EncArc(
        LatLng center,
        double radiusWidth,
        double radiusHeight,
        float startAngle,
        float sweepAngle,
        float rotation = 0.0f,
        UnitType unit = UnitType.M)
    {
        Center = center;
        RadiusWidth = radiusWidth;
        RadiusHeight = radiusHeight;
        StartAngle = startAngle;
        SweepAngle = sweepAngle;
        Rotation = rotation;
        Unit = unit;
    }

    /// <summary>
    /// double 형 좌표를 이용한 생성자
    /// </summary>
    /// <param name="lon">경도</param>
    /// <param name="lat">위도</param>
    /// <param name="radiusWidth">반경 너비</param>
    /// <param name="radiusHeight">반경 높이</param>
    /// <param name="startAngle">시작 각도</param>
    /// <param name="sweepAngle">스위프 각도</param>
    /// <param name="rotation">회전 각도</param>
    /// <param name="unit">단위</param>
    public EncArc(
        double lon,
        double lat,
        double radiusWidth,
        double radiusHeight,
        float startAngle,
        float sweepAngle,
        float rotation = 0.0f,
        UnitType unit = UnitType.M)
    {
        // Parameters arrive as (lon, lat), but LatLng takes (lat, lon), so the order is swapped
        // here on purpose.
        Center = new LatLng(lat, lon);
        RadiusWidth = radiusWidth;
        RadiusHeight = radiusHeight;
        StartAngle = startAngle;
        SweepAngle = sweepAngle;
        Rotation = rotation;
        Unit = unit;
    }

    #endregion

    #region Abstract Methods 구현

    /// <summary>
    /// The layer must be an EncLayer; any other IChartLayer makes the cast throw
    /// InvalidCastException.
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        // Assigned first so the out value is zero on every early return.
        outObj = IntPtr.Zero;
        // 1. 레이어 핸들 획득
        LayerHandle? layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
        {
            return false;
        }

        // 2. Paint 핸들 생성
        using ColorInfoHandle paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null;

        // 3. Native 함수 호출
        outObj = NativeEncLayerObj.MakeArc(
            layerHandle,
            Center.Lon,
            Center.Lat,
            RadiusWidth,
            RadiusHeight,
            StartAngle,
            SweepAngle,
            Rotation,
            (short)Unit,
            ID,
            Order,
            _owner,
            paintHandle,
            IsShow,
            IsSelect);

        // A zero pointer from MakeArc means the native object was not created.
        return outObj != IntPtr.Zero;
    }

    #endregion
}
