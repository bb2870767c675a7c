/*
 * Stores an ordered list of points and hands them to the native layer, which builds one curve
 * object from them. Both constructors require at least two points. The property setter and the
 * parameterless constructor take any array, so the default instance has an empty array. The
 * record's printing, hashing and equality are written out by hand. The point array is compared by
 * reference.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Model;
using System.Text;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents a curve object on an electronic chart.
/// </summary>
public record EncCurve : EncObject
{
    /// <summary>
    /// Array of points defining the curve path.
    /// </summary>
    [JsonPropertyName("points")]
    public PointD[] Points
    {
        get => points;
        set => points = value;
    }

    /// <summary>
    /// Starts as an empty array rather than null, so a default-constructed curve has zero points
    /// instead of a null reference.
    /// </summary>
    private PointD[] points = Array.Empty<PointD>();

    /// <summary>
    /// Initializes a new instance of the <see cref="EncCurve"/> class.
    /// </summary>
    public EncCurve() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncCurve"/> class with points.
    /// </summary>
    public EncCurve(PointD[] points)
    {
        ArgumentNullException.ThrowIfNull(points);
        // A null array is rejected before this length check. Both failures throw before anything
        // is assigned.
        if (points.Length < 2)
            throw new ArgumentException("Curve must have at least 2 points", nameof(points));

        Points = points;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncCurve"/> class with coordinate arrays.
    /// </summary>
    public EncCurve(double[] lons, double[] lats)
    {
        ArgumentNullException.ThrowIfNull(lons);
        ArgumentNullException.ThrowIfNull(lats);

        // Lengths are compared before the minimum-count check. For example, three longitudes with
        // two latitudes fails here even though both arrays have at least two entries.
        if (lons.Length != lats.Length)
            throw new ArgumentException("Longitude and latitude arrays must have the same length");

        if (lons.Length < 2)
            throw new ArgumentException("Curve must have at least 2 points");

        Points = new PointD[lons.Length];
        for (var i = 0; i < lons.Length; i++)
        {
            // PointD takes the longitude first, then the latitude. For example, lons {120, 121}
            // and lats {30, 31} give points (120, 30) and (121, 31).
            Points[i] = new PointD(lons[i], lats[i]);
        }
    }

    /// <inheritdoc />
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;
        // The cast throws InvalidCastException for any IChartLayer that is not an EncLayer. A
        // missing or invalid native handle makes the method return false instead.
        var nativeHandle = ((EncLayer) layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
        {
            return false;
        }

        // Without a paint, the Null color handle is passed. The using declaration disposes the
        // handle when the method exits, after MakeCurve has returned.
        using var colorHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null;

        outObj = Infrastructure.Native.Wrapper.Layer.NativeEncLayerObj.MakeCurve(
            nativeHandle,
            Points,
            ID,
            Order,
            _owner,
            colorHandle,
            IsShow,
            IsSelect);

        // Success means only that the native call returned a non-zero pointer.
        return outObj != IntPtr.Zero;
    }


    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("EncCurve");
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

        builder.Append("Points = ");
        // Append(object) writes the array's ToString(), which is its type name, not the point
        // values.
        builder.Append(Points);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // The array's hash comes from its reference, which matches Equals below.
        return base.GetHashCode() * -1521134295 +
               EqualityComparer<PointD[]>.Default.GetHashCode(points);
    }

    /// <inheritdoc />
    public virtual bool Equals(EncCurve? other)
    {
        // Two curves whose arrays hold equal points but are different array instances compare
        // unequal.
        return (object) this == other || base.Equals(other) &&
            EqualityComparer<PointD[]>.Default.Equals(points, other.points);
    }
}
