using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary>
/// 방위각 기반 호(Arc) 객체
/// 기준점에서 특정 방위각(Bearing)과 거리(Distance)만큼 떨어진 지점을 중심으로 호를 그립니다.
/// </summary>
public record EncBearingArc : EncObject
{
    private double bearing;
    private double distance;
    private float verticalRadius;
    private float horizontalRadius;
    private float startAngle;
    private float sweepAngle;
    private float rotateAngle;
    private UnitType unit = UnitType.Km;

    /// <summary>기준점으로부터의 방위각 (0~360°)</summary>
    [JsonPropertyName("bearing")]
    public double Bearing { get => bearing; set => bearing = value; }

    /// <summary>기준점으로부터의 거리</summary>
    [JsonPropertyName("distance")]
    public double Distance { get => distance; set => distance = value; }

    /// <summary>수직 반지름</summary>
    [JsonPropertyName("verticalRadius")]
    public float VerticalRadius { get => verticalRadius; set => verticalRadius = value; }

    /// <summary>수평 반지름</summary>
    [JsonPropertyName("horizontalRadius")]
    public float HorizontalRadius { get => horizontalRadius; set => horizontalRadius = value; }

    /// <summary>시작 각도 (도)</summary>
    [JsonPropertyName("startAngle")]
    public float StartAngle { get => startAngle; set => startAngle = value; }

    /// <summary>호의 스윕 각도 (양수: 시계방향, 음수: 반시계방향, 도)</summary>
    [JsonPropertyName("sweepAngle")]
    public float SweepAngle { get => sweepAngle; set => sweepAngle = value; }

    /// <summary>회전 각도 (도)</summary>
    [JsonPropertyName("rotateAngle")]
    public float RotateAngle { get => rotateAngle; set => rotateAngle = value; }

    /// <summary>길이/거리 단위</summary>
    [JsonPropertyName("unit")]
    public UnitType Unit { get => unit; set => unit = value; }

    public EncBearingArc() : base() { }

    /// <summary>
    /// 방위각 기반 호 생성
    /// </summary>
    /// <param name="bearing">기준점으로부터의 방위각 (0~360°)</param>
    /// <param name="distance">기준점으로부터의 거리</param>
    /// <param name="hRadius">수평 반지름</param>
    /// <param name="vRadius">수직 반지름</param>
    /// <param name="startAngle">시작 각도 (도)</param>
    /// <param name="sweepAngle">스윕 각도 (양수: 시계방향, 음수: 반시계방향)</param>
    /// <param name="rotateAngle">회전 각도 (도)</param>
    /// <param name="unit">길이/거리 단위</param>
    public EncBearingArc(
        double bearing,
        double distance,
        float hRadius,
        float vRadius,
        float startAngle,
        float sweepAngle,
        float rotateAngle = 0f,
        UnitType unit = UnitType.Km) : base()
    {
        Bearing = bearing;
        Distance = distance;
        HorizontalRadius = hRadius;
        VerticalRadius = vRadius;
        StartAngle = startAngle;
        SweepAngle = sweepAngle;
        RotateAngle = rotateAngle;
        Unit = unit;
    }

    /// <inheritdoc/>
    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = IntPtr.Zero;

        var nativeHandle = ((EnChart.Core.Domain.Entities.Layers.EncLayer)layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
            return false;

        using var colorHandle = paint?.CreateHandle() ?? EnChart.Core.Infrastructure.Native.Handle.ColorInfoHandle.Null;

        outObj = NativeEncLayerObj.MakeArcBearingDistance(
            nativeHandle,
            _owner,
            Bearing,
            Distance,
            HorizontalRadius,
            VerticalRadius,
            StartAngle,
            SweepAngle,
            (short)Unit,
            RotateAngle,
            ID,
            Order,
            colorHandle,
            IsShow);

        return outObj != IntPtr.Zero;
    }
}
