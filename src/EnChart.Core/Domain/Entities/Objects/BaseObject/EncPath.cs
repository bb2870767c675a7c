/*
 * Holds a line of WGS84 vertices with optional left and right offset bands and creates it as a
 * native object through MakePoly. BuildInternal rejects an empty path, converts each vertex from
 * lat, lon to a lon, lat point, creates the object with the path's paint, and then sets the offset
 * bands only if either offset is positive. The string, hash, equality and copy members walk the
 * same six fields after the base record's.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Text;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

public record EncPath : EncObject
{
    /// <summary>
    /// Kept non-null: the constructor starts it empty and the setter turns a null into an empty
    /// array.
    /// </summary>
    private LatLng[] _edges;

    /// <summary>
    /// Gets or sets the vertices of the path (WGS84: lat, lon).
    /// </summary>
    [JsonPropertyName("edges")]
    public LatLng[] Edges
    {
        get => _edges;
        set => _edges = value ?? Array.Empty<LatLng>();
    }

    private double _offsetL;

    /// <summary>
    /// Gets or sets the distance from the edge of the navigable area to the left.
    /// </summary>
    [JsonPropertyName("offsetL")]
    public double OffsetL { get => _offsetL; set => _offsetL = value; }

    private double _offsetR;

    /// <summary>
    /// Gets or sets the distance from the edge of the navigable area to the right.
    /// </summary>
    [JsonPropertyName("offsetR")]
    public double OffsetR { get => _offsetR; set => _offsetR = value; }

    private UnitType _intervalUnit;

    /// <summary>
    /// Gets or sets the unit of the distance between the edge lines.
    /// </summary>
    [JsonPropertyName("intervalUnit")]
    public UnitType IntervalUnit { get => _intervalUnit; set => _intervalUnit = value; }

    private EncPaint? _intervalLPaint;

    /// <summary>
    /// Gets or sets the drawing properties of the navigable area on the left side.
    /// </summary>
    [JsonPropertyName("intervalLPaint")]
    public EncPaint? IntervalLPaint { get => _intervalLPaint; set => _intervalLPaint = value; }

    private EncPaint? _intervalRPaint;

    /// <summary>
    /// Gets or sets the drawing properties of the navigable area on the right side.
    /// </summary>
    [JsonPropertyName("intervalRPaint")]
    public EncPaint? IntervalRPaint { get => _intervalRPaint; set => _intervalRPaint = value; }

    protected override bool BuildInternal(EnChart.Core.Domain.Interfaces.IChartLayer layer, out nint outObj)
    {
        outObj = IntPtr.Zero;
        // A path with no vertices is not built, so the native call never receives an empty point
        // array.
        if (layer == null || _edges == null || _edges.Length == 0)
            return false;
        LayerHandle handle = ((EncLayer)layer).GetNativeHandle();
        if (handle == null || handle.IsInvalid)
            return false;

        using (ColorInfoHandle paintHandle = this.Paint?.CreateHandle() ?? ColorInfoHandle.Null)
        {
            // Each LatLng becomes PointD(Lon, Lat), x first; for example LatLng(35.1, 129.0)
            // becomes PointD(129.0, 35.1). Order and _owner are passed along with the ID.
            outObj = NativeEncLayerObj.MakePoly(handle, _edges.Select(x => new PointD(x.Lon, x.Lat)).ToArray(), this.ID, this.Order, this._owner, paintHandle, this.IsShow, this.IsSelect);
            if (outObj == IntPtr.Zero)
                return false;

            // Zero and negative offsets both count as unset; with OffsetL = 50 and OffsetR = 0,
            // the bands are set with only the left flag true.
            if (OffsetL > 0 || OffsetR > 0)
            {
                // A side without its own paint falls back to the path's paint handle, so that band
                // uses the path's paint.
                using (ColorInfoHandle leftHandle = IntervalLPaint?.CreateHandle() ?? paintHandle)
                using (ColorInfoHandle rightHandle = IntervalRPaint?.CreateHandle() ?? paintHandle)
                {
                    // IntervalUnit is passed as its numeric value cast to short; both offsets are
                    // sent even when one side's flag is false.
                    NativeEncLayerObj.SetLineOffset(outObj, this.OffsetL, this.OffsetR, leftHandle, rightHandle, (short)this.IntervalUnit, OffsetL > 0, OffsetR > 0);
                }
            }

            return true;
        }
    }
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("EncPath");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Edges = ");
        // Append(object) calls ToString on the array, which gives the array type name rather than
        // the vertices.
        builder.Append(Edges);
        builder.Append(", OffsetL = ");
        builder.Append(OffsetL.ToString());
        builder.Append(", OffsetR = ");
        builder.Append(OffsetR.ToString());
        builder.Append(", IntervalUnit = ");
        builder.Append(IntervalUnit.ToString());
        builder.Append(", IntervalLPaint = ");
        // A null paint appends nothing after its label.
        builder.Append(IntervalLPaint);
        builder.Append(", IntervalRPaint = ");
        builder.Append(IntervalRPaint);
        return true;
    }

    public override int GetHashCode()
    {
        // The vertex array is hashed by reference, so paths with equal vertices in separate arrays
        // usually hash differently, which matches Equals.
        return (((((base.GetHashCode() * -1521134295 + EqualityComparer<LatLng[]>.Default.GetHashCode(_edges)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_offsetL)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_offsetR)) * -1521134295 + EqualityComparer<UnitType>.Default.GetHashCode(_intervalUnit)) * -1521134295 + EqualityComparer<EncPaint>.Default.GetHashCode(_intervalLPaint)) * -1521134295 + EqualityComparer<EncPaint>.Default.GetHashCode(_intervalRPaint);
    }

    public virtual bool Equals(EncPath? other)
    {
        // Edges compare by array reference, not element by element, so two paths are equal only if
        // they share one array instance.
        return (object)this == other || (base.Equals(other) && EqualityComparer<LatLng[]>.Default.Equals(_edges, other._edges) && EqualityComparer<double>.Default.Equals(_offsetL, other._offsetL) && EqualityComparer<double>.Default.Equals(_offsetR, other._offsetR) && EqualityComparer<UnitType>.Default.Equals(_intervalUnit, other._intervalUnit) && EqualityComparer<EncPaint?>.Default.Equals(_intervalLPaint, other._intervalLPaint) && EqualityComparer<EncPaint?>.Default.Equals(_intervalRPaint, other._intervalRPaint));
    }

    public EncPath()
    {
        _edges = Array.Empty<LatLng>();
    }

    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncPath(EncPath original) : base(original)
    {
        // Only the array reference is copied, so a path made by a with-expression shares its
        // vertex array with the source, and changing an element in one shows in the other.
        _edges = original._edges;
        _offsetL = original._offsetL;
        _offsetR = original._offsetR;
        _intervalUnit = original._intervalUnit;
        _intervalLPaint = original._intervalLPaint;
        _intervalRPaint = original._intervalRPaint;
    }
}
