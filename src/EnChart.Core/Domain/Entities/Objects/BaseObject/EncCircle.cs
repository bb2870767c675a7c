using System.Text;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents a circle object on an electronic chart.
/// </summary>
public record EncCircle : EncObject
{
    /// <summary>
    /// Fields are compared and hashed directly, in this order: center, radius, unit.
    /// </summary>
    private LatLng center;
    private double radius;
    private UnitType unit;

    /// <summary>
    /// Center position of the circle.
    /// </summary>
    [JsonPropertyName("center")]
    public LatLng Center
    {
        get => center;
        set => center = value;
    }

    /// <summary>
    /// Radius of the circle in specified unit.
    /// </summary>
    [JsonPropertyName("radius")]
    public double Radius
    {
        get => radius;
        set => radius = value;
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
    /// Initializes a new instance of the <see cref="EncCircle"/> class.
    /// </summary>
    public EncCircle() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncCircle"/> class with center, radius, and unit.
    /// </summary>
    public EncCircle(LatLng center, double radius, UnitType unit = UnitType.M)
    {
        Center = center;
        Radius = radius;
        Unit = unit;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncCircle"/> class with coordinates, radius, and unit.
    /// </summary>
    public EncCircle(double lon, double lat, double radius, UnitType unit = UnitType.M)
    {
        // Callers pass lon before lat, but LatLng takes lat first, so the order flips here.
        Center = new LatLng(lat, lon);
        Radius = radius;
        Unit = unit;
    }

    /// <inheritdoc />
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        // Set first so the out parameter is zero on the early return.
        outObj = IntPtr.Zero;
        // Any IChartLayer that is not an EncLayer throws InvalidCastException here instead of
        // returning false.
        var nativeHandle = ((EncLayer) layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
        {
            return false;
        }

        // Without paint, the Null color handle is passed; either handle is disposed when this
        // method returns, after the native call.
        using var colorHandle = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;

        // Unit crosses to native as its short value.
        outObj = NativeEncLayerObj.MakeCircle(
            nativeHandle,
            Center.Lon,
            Center.Lat,
            Radius,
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
        builder.Append("EncCircle");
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
        builder.Append(", Radius = ");
        // Radius is formatted with the current culture, so 2.5 may print as 2,5.
        builder.Append(Radius);
        builder.Append(", Unit = ");
        builder.Append(Unit);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Each field folds in as hash * -1521134295 + fieldHash, in the same order Equals compares
        // them; the products overflow and wrap in the default unchecked context.
        return (((base.GetHashCode() * -1521134295 +
                  EqualityComparer<LatLng>.Default.GetHashCode(center)) * -1521134295 +
                 EqualityComparer<double>.Default.GetHashCode(radius)) * -1521134295 +
                EqualityComparer<UnitType>.Default.GetHashCode(unit));
    }

    /// <inheritdoc />
    public virtual bool Equals(EncCircle? other)
    {
        // The reference check short-circuits. Otherwise base.Equals must reject null, because
        // other's fields are read after it. Double comparison treats NaN as equal to NaN.
        return (object) this == other || base.Equals(other) &&
            EqualityComparer<LatLng>.Default.Equals(center, other.center) &&
            EqualityComparer<double>.Default.Equals(radius, other.radius) &&
            EqualityComparer<UnitType>.Default.Equals(unit, other.unit);
    }
}
