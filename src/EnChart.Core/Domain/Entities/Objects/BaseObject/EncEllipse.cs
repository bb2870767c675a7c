/*
 * Holds an ellipse's center, two radii, a rotation angle and a unit, and passes them to the native
 * layer to create one ellipse object. BuildInternal needs an EncLayer with a valid native handle.
 * It reports success only when the native side returns a non-zero pointer. The record's printing,
 * hashing and equality are written out by hand. Each of them covers the same five fields after the
 * base members.
 */
using System.Text;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents an ellipse object on an electronic chart.
/// </summary>
public record EncEllipse : EncObject
{
    private LatLng center;
    /// <summary>
    /// The radii are doubles while the rotation is a float. Each is passed to MakeEllipse in the
    /// type it is stored in.
    /// </summary>
    private double radiusWidth;
    private double radiusHeight;
    private float rotation;
    private UnitType unit;

    /// <summary>
    /// Center position of the ellipse.
    /// </summary>
    [JsonPropertyName("center")]
    public LatLng Center
    {
        get => center;
        set => center = value;
    }

    /// <summary>
    /// Width radius of the ellipse in specified unit.
    /// </summary>
    [JsonPropertyName("radiusWidth")]
    public double RadiusWidth
    {
        get => radiusWidth;
        set => radiusWidth = value;
    }

    /// <summary>
    /// Height radius of the ellipse in specified unit.
    /// </summary>
    [JsonPropertyName("radiusHeight")]
    public double RadiusHeight
    {
        get => radiusHeight;
        set => radiusHeight = value;
    }

    /// <summary>
    /// Rotation angle in degrees.
    /// </summary>
    [JsonPropertyName("rotation")]
    public float Rotation
    {
        get => rotation;
        set => rotation = value;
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
    /// Initializes a new instance of the <see cref="EncEllipse"/> class.
    /// </summary>
    public EncEllipse() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncEllipse"/> class with center, radii, rotation, and unit.
    /// </summary>
    public EncEllipse(LatLng center, double radiusWidth, double radiusHeight, float rotation = 0.0f, UnitType unit = UnitType.M)
    {
        Center = center;
        RadiusWidth = radiusWidth;
        RadiusHeight = radiusHeight;
        Rotation = rotation;
        Unit = unit;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncEllipse"/> class with coordinates, radii, rotation, and unit.
    /// </summary>
    public EncEllipse(double lon, double lat, double radiusWidth, double radiusHeight, float rotation = 0.0f, UnitType unit = UnitType.M)
    {
        // The constructor takes the longitude first, but LatLng takes the latitude first. For
        // example, lon 121.5 and lat 31.2 give new LatLng(31.2, 121.5).
        Center = new LatLng(lat, lon);
        RadiusWidth = radiusWidth;
        RadiusHeight = radiusHeight;
        Rotation = rotation;
        Unit = unit;
    }

    /// <inheritdoc />
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        // The out value is set to zero first, so the early return below still leaves outObj as
        // IntPtr.Zero.
        outObj = IntPtr.Zero;
        // The cast throws InvalidCastException if the layer is another IChartLayer type. A null or
        // invalid handle returns false without calling native code.
        var nativeHandle = ((EncLayer) layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
        {
            return false;
        }

        // With no paint, the Null color handle is used. The handle is disposed when the method
        // exits, after MakeEllipse has returned.
        using var colorHandle = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;

        // The arguments go in this order: longitude, latitude, width radius, height radius,
        // rotation, the unit narrowed to short, then ID, Order, owner, color, visibility and
        // selection state.
        outObj = NativeEncLayerObj.MakeEllipse(
            nativeHandle,
            Center.Lon,
            Center.Lat,
            RadiusWidth,
            RadiusHeight,
            Rotation,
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
        builder.Append("EncEllipse");
        builder.Append(" { ");
        // This override always returns true, so a space always comes before the closing brace. An
        // example result is "EncEllipse { <base members>, Center = ..., Unit = M }".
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
        // The comma separator is written only when the base printed something, so the first own
        // member is not preceded by a stray comma.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Center = ");
        builder.Append(Center);
        builder.Append(", RadiusWidth = ");
        builder.Append(RadiusWidth);
        builder.Append(", RadiusHeight = ");
        builder.Append(RadiusHeight);
        builder.Append(", Rotation = ");
        builder.Append(Rotation);
        builder.Append(", Unit = ");
        builder.Append(Unit);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // At each step the running hash is multiplied by -1521134295 and the next field's hash is
        // added. The fields are taken in the order center, width radius, height radius, rotation,
        // unit, the same fields that Equals compares. Overflow wraps when the context is
        // unchecked.
        return (((((base.GetHashCode() * -1521134295 + EqualityComparer<LatLng>.Default.GetHashCode(center)) *
                    -1521134295 + EqualityComparer<double>.Default.GetHashCode(radiusWidth)) * -1521134295 +
                   EqualityComparer<double>.Default.GetHashCode(radiusHeight)) * -1521134295 +
                  EqualityComparer<float>.Default.GetHashCode(rotation)) * -1521134295 +
                 EqualityComparer<UnitType>.Default.GetHashCode(unit));
    }

    /// <inheritdoc />
    public virtual bool Equals(EncEllipse? other)
    {
        // The fields of other are read only after base.Equals returns true, so the base comparison
        // must reject a null other. Default comparers use Equals, so two NaN radii count as equal.
        return (object) this == other || base.Equals(other) && EqualityComparer<LatLng>.Default.Equals(center, other.center) &&
            EqualityComparer<double>.Default.Equals(radiusWidth, other.radiusWidth) &&
            EqualityComparer<double>.Default.Equals(radiusHeight, other.radiusHeight) &&
            EqualityComparer<float>.Default.Equals(rotation, other.rotation) &&
            EqualityComparer<UnitType>.Default.Equals(unit, other.unit);
    }
}
