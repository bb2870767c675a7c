/*
 * Describes an open polyline whose vertices are bearing-distance pairs, and builds it as a native
 * layer object. It uses the same native call as the polygon, but passes the vertices unchanged
 * with no closing point. The array constructor requires at least two vertices, but the Points
 * setter does not check. Equality and hashing treat the vertex array by reference.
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
/// æ–¹ä½ãƒ»è·é›¢ã§é…ç½®ã™ã‚‹æŠ˜ã‚Œç·šã‚’è¡¨ã™ã‚ªãƒ–ã‚¸ã‚§ã‚¯ãƒˆ
/// </summary>
public record EncBearingPolyline : EncObject
{
    private BearingDistance[] _points = [];
    /// <summary>
    /// The unit defaults to UnitType.Km, and the array constructor does not change it.
    /// </summary>
    private UnitType _unit = UnitType.Km;
    
    protected override Type EqualityContract => typeof(EncBearingPolyline);

    /// <summary>æ–¹ä½ãƒ»è·é›¢ã®åº§æ¨™</summary>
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
    /// EncBearingPolylineã‚¯ãƒ©ã‚¹ã®æ–°ã—ã„ã‚¤ãƒ³ã‚¹ã‚¿ãƒ³ã‚¹ã‚’åˆæœŸåŒ–ã—ã¾ã™
    /// </summary>
    public EncBearingPolyline()
    {
    }
    
    /// <summary>
    /// Throws ArgumentNullException for null and ArgumentException for fewer than two points. The
    /// array itself is stored, not copied.
    /// </summary>
    public EncBearingPolyline(BearingDistance[] points)
    {
        ArgumentNullException.ThrowIfNull(points);
        if (points.Length < 2)
        {
            throw new ArgumentException("Polyline must have at least 2 points", nameof(points));
        }
        Points = points;
    }

    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        // Only the layer handle is checked here; an empty or one-point array still goes to the
        // native call.
        if (layerHandle == null || layerHandle.IsInvalid)
        {
            return false;
        }
        using var colorInfo = paint?.CreateHandle() ?? ColorInfoHandle.Null;
        // The points are passed as they stand, so [A, B, C] stays three points and the line is not
        // closed.
        outObj = NativeEncLayerObj.MakePolyBearingDistance(layerHandle, _owner, this.Points, (short)this.Unit, this.ID, this.Order, colorInfo, this.IsShow);
        return outObj != IntPtr.Zero;
    }
    
    /// <inheritdoc />
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("EncBearingPolyline");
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
        // Appending the array as an object writes its type name, not its points.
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
    public virtual bool Equals(EncBearingPolyline? other)
    {
        // Vertex arrays match only when they are the same instance; equal contents in separate
        // arrays are not enough.
        return (object)this == other || (base.Equals(other) && EqualityComparer<BearingDistance[]>.Default.Equals(_points, other._points) && EqualityComparer<UnitType>.Default.Equals(_unit, other._unit));
    }
    
    [SetsRequiredMembers]
    protected EncBearingPolyline(EncBearingPolyline original): base(original) {
        // The clone shares the original's array, so a change to one vertex shows in both records.
        _points = original._points;
        _unit = original._unit;
    }
}
