/*
 * Describes a closed polygon whose vertices are bearing-distance pairs, and builds it as a native
 * layer object. Before the native call it appends the first vertex again to close the ring. The
 * array constructor requires at least three vertices, but the Points setter checks nothing.
 * Equality and hashing treat the vertex array by reference.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary>
/// æ–¹ä½ãƒ»è·é›¢ã§é…ç½®ã™ã‚‹å¤šè§’å½¢ã‚’è¡¨ã™ã‚ªãƒ–ã‚¸ã‚§ã‚¯ãƒˆ
/// </summary>
public record EncBearingPolygon : EncObject
{
    private BearingDistance[] _points = [];
    /// <summary>
    /// The unit defaults to UnitType.Km, and the array constructor leaves it there.
    /// </summary>
    private UnitType _unit = UnitType.Km;
    
    protected override Type EqualityContract => typeof(EncBearingPolygon);

    /// <summary>æ–¹ä½ãƒ»è·é›¢ã®åº§æ¨™ï¼ˆæœ€ä½3ç‚¹å¿…è¦ï¼‰</summary>
    [JsonPropertyName("points")]
    public BearingDistance[] Points
    {
        get => _points;
        set => _points = value;
    }
    
    /// <summary>è·é›¢ã®å˜ä½</summary>
    [JsonPropertyName("unit")]
    public UnitType Unit
    {
        get => _unit;
        set => _unit = value;
    }
    
    /// <summary>
    /// EncBearingPolygonã‚¯ãƒ©ã‚¹ã®æ–°ã—ã„ã‚¤ãƒ³ã‚¹ã‚¿ãƒ³ã‚¹ã‚’åˆæœŸåŒ–ã—ã¾ã™
    /// </summary>
    public EncBearingPolygon()
    {
    }
    
    /// <summary>
    /// A null array throws ArgumentNullException and fewer than three points throws
    /// ArgumentException. The array is stored as given, not copied.
    /// </summary>
    public EncBearingPolygon(BearingDistance[] points)
    {
        ArgumentNullException.ThrowIfNull(points);
        if (points.Length < 3)
        {
            throw new ArgumentException("Polygon must have at least 3 points", nameof(points));
        }
        Points = points;
    }

    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        // Only an empty array is rejected here; one or two points set through the property pass on
        // to the native call.
        if (layerHandle == null || layerHandle.IsInvalid || this.Points.Length == 0)
        {
            return false;
        }
        using var colorInfo = paint?.CreateHandle() ?? ColorInfoHandle.Null;
        // Closes the ring. For example, [A, B, C] becomes [A, B, C, A], so the native side
        // receives four points.
        outObj = NativeEncLayerObj.MakePolyBearingDistance(layerHandle, _owner, Points.Append(Points[0]).ToArray(), (short)this.Unit, this.ID, this.Order, colorInfo, this.IsShow);
        return outObj != IntPtr.Zero;
    }
    
    /// <inheritdoc />
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("EncBearingPolygon");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder)) builder.Append(", ");
        // StringBuilder.Append(object) calls the array's ToString, which writes the array type
        // name rather than the vertices.
        builder.Append("Points = "); builder.Append(this.Points);
        builder.Append(", Unit = "); builder.Append(this.Unit.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return (base.GetHashCode() * -1521134295 + EqualityComparer<BearingDistance[]>.Default.GetHashCode(_points)) * -1521134295 + EqualityComparer<UnitType>.Default.GetHashCode(_unit);
    }

    /// <inheritdoc />
    public virtual bool Equals(EncBearingPolygon? other)
    {
        // The array comparer checks references, so two polygons with equal but separate vertex
        // arrays are unequal.
        return (object)this == other || (base.Equals(other) && EqualityComparer<BearingDistance[]>.Default.Equals(_points, other._points) && EqualityComparer<UnitType>.Default.Equals(_unit, other._unit));
    }
    
    [SetsRequiredMembers]
    protected EncBearingPolygon(EncBearingPolygon original): base(original) {
        // The clone refers to the same array, so changing a vertex through either record changes
        // both.
        _points = original._points;
        _unit = original._unit;
    }
}
