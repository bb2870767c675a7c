using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary>
/// 방위각 기반 도넛 객체
/// 기준점에서 특정 방위각(Bearing)과 거리(Distance)만큼 떨어진 지점을 중심으로 도넛(링)을 그립니다.
/// </summary>
public record EncBearingDonut : EncObject
{
    private double bearing;
    private double distance;
    private float outerRadius;
    private float innerRadius;
    private UnitType unit;

    /// <summary>기준점으로부터의 방위각 (0~360°)</summary>
    [JsonPropertyName("bearing")]
    public double Bearing { get => bearing; set => bearing = value; }

    /// <summary>기준점으로부터의 거리</summary>
    [JsonPropertyName("distance")]
    public double Distance { get => distance; set => distance = value; }

    /// <summary>외부 반지름 (픽셀)</summary>
    [JsonPropertyName("outerRadius")]
    public float OuterRadius { get => outerRadius; set => outerRadius = value; }

    /// <summary>내부 반지름 (픽셀)</summary>
    [JsonPropertyName("innerRadius")]
    public float InnerRadius { get => innerRadius; set => innerRadius = value; }

    /// <summary>길이/거리 단위</summary>
    [JsonPropertyName("unit")]
    public UnitType Unit { get => unit; set => unit = value; }

    public EncBearingDonut() : base() { }

    /// <summary>
    /// 방위각 기반 도넛 생성
    /// </summary>
    /// <param name="bearing">기준점으로부터의 방위각 (0~360°)</param>
    /// <param name="distance">기준점으로부터의 거리</param>
    /// <param name="outerRadius">외부 반지름 (픽셀)</param>
    /// <param name="innerRadius">내부 반지름 (픽셀)</param>
    /// <param name="unit">길이/거리 단위</param>
    public EncBearingDonut(
        double bearing,
        double distance,
        float outerRadius,
        float innerRadius,
        UnitType unit = UnitType.M) : base()
    {
        Bearing = bearing;
        Distance = distance;
        OuterRadius = outerRadius;
        InnerRadius = innerRadius;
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

        outObj = NativeEncLayerObj.MakeDonutBearingDistance(
            nativeHandle,
            _owner,
            Bearing,
            Distance,
            InnerRadius,
            OuterRadius,
            (short)Unit,
            ID,
            Order,
            colorHandle,
            IsShow);

        return outObj != IntPtr.Zero;
    }
}
