using System.Text;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents a donut (ring) object on an electronic chart.
/// </summary>
public record EncDonut : EncObject
{
    private LatLng center;
    /// <summary>
    /// The radii are float, so equality and hashing work at float precision.
    /// </summary>
    private float innerRadius;
    private float outerRadius;
    private UnitType unit;

    /// <summary>
    /// Center position of the donut.
    /// </summary>
    [JsonPropertyName("center")]
    public LatLng Center
    {
        get => center;
        set => center = value;
    }

    /// <summary>
    /// Inner radius of the donut in specified unit.
    /// </summary>
    [JsonPropertyName("innerRadius")]
    public float InnerRadius
    {
        get => innerRadius;
        set => innerRadius = value;
    }

    /// <summary>
    /// Outer radius of the donut in specified unit.
    /// </summary>
    [JsonPropertyName("outerRadius")]
    public float OuterRadius
    {
        get => outerRadius;
        set => outerRadius = value;
    }

    /// <summary>
    /// Unit type for radius measurement.
    /// </summary>
    [JsonPropertyName("unit")]
    public UnitType Unit
    {
        get => unit;
        set => unit = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncDonut"/> class.
    /// </summary>
    public EncDonut() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncDonut"/> class with center, inner radius, outer radius, and unit.
    /// </summary>
    public EncDonut(LatLng center, float innerRadius, float outerRadius, UnitType unit = UnitType.M)
    {
        Center = center;
        InnerRadius = innerRadius;
        OuterRadius = outerRadius;
        Unit = unit;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncDonut"/> class with coordinates, inner radius, outer radius, and unit.
    /// </summary>
    public EncDonut(double lon, double lat, float innerRadius, float outerRadius, UnitType unit = UnitType.M)
    {
        // Callers pass lon before lat, but LatLng takes lat first.
        Center = new LatLng(lat, lon);
        InnerRadius = innerRadius;
        OuterRadius = outerRadius;
        Unit = unit;
    }

    /// <inheritdoc />
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        // Set first so the out parameter is zero on the early return.
        outObj = IntPtr.Zero;
        // A layer that is not an EncLayer throws InvalidCastException instead of returning false.
        var nativeHandle = ((EncLayer) layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
        {
            return false;
        }

        // Without paint, the Null color handle is passed; it is disposed when this method returns.
        using var colorHandle = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;

        // Both radii go to native as given, with no order between inner and outer enforced here.
        // Unit goes as its short value.
        outObj = NativeEncLayerObj.MakeDonut(
            nativeHandle,
            Center.Lon,
            Center.Lat,
            InnerRadius,
            OuterRadius,
            (short) Unit,
            ID,
            Order,
            _owner,
            colorHandle,
            IsShow,
            IsSelect);

        return outObj != IntPtr.Zero;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("EncDonut");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');

        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Center = ");
        builder.Append(Center);
        builder.Append(", InnerRadius = ");
        // Float radii print with the current culture's decimal separator.
        builder.Append(InnerRadius);
        builder.Append(", OuterRadius = ");
        builder.Append(OuterRadius);
        builder.Append(", Unit = ");
        builder.Append(Unit);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Each field folds in as hash * -1521134295 + fieldHash, field by field in Equals order,
        // and wraps on overflow.
        return ((((base.GetHashCode() * -1521134295 + EqualityComparer<LatLng>.Default.GetHashCode(center)) *
                  -1521134295 + EqualityComparer<float>.Default.GetHashCode(innerRadius)) * -1521134295 +
                 EqualityComparer<float>.Default.GetHashCode(outerRadius)) * -1521134295 +
                EqualityComparer<UnitType>.Default.GetHashCode(unit));
    }

    /// <inheritdoc />
    public virtual bool Equals(EncDonut? other)
    {
        // base.Equals must reject null before other's fields are read. Float comparison treats NaN
        // as equal to NaN, and 0 as equal to -0.
        return (object) this == other || base.Equals(other) && EqualityComparer<LatLng>.Default.Equals(center, other.center) &&
            EqualityComparer<float>.Default.Equals(innerRadius, other.innerRadius) &&
            EqualityComparer<float>.Default.Equals(outerRadius, other.outerRadius) &&
            EqualityComparer<UnitType>.Default.Equals(unit, other.unit);
    }
}
