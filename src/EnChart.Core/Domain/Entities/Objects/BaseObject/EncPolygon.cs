/*
 * Models a closed polygon chart object as a vertex list and turns it into a native layer object on
 * demand. Both value constructors require at least three vertices. BuildInternal checks the count
 * again, because Points has a public setter and the default constructor leaves it empty. To build,
 * it casts the layer to EncLayer, closes the ring, and hands it to NativeEncLayerObj.MakePoly
 * together with the shared ID, Order, owner, colour and visibility flags.
 */
using System.Text;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// 多边形对象，表示一个封闭的多边形区域
/// 多边形由三个或更多的点组成，点之间的连线形成多边形的边界
/// </summary>
public record EncPolygon : EncObject
{
    /// <summary>
    /// 多边形的顶点数组
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("points")]
    public LatLng[] Points { get; set; } = Array.Empty<LatLng>();

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public EncPolygon() : base() { }
    
    /// <summary>
    /// 创建多边形
    /// </summary>
    /// <param name="points">顶点数组，至少需要三个点</param>
    public EncPolygon(LatLng[] points) : base()
    {
        ArgumentNullException.ThrowIfNull(points);
        // A ring needs three vertices to enclose an area, so a shorter array fails here rather
        // than later when the object is built.
        if (points.Length < 3)
        {
            throw new ArgumentException("Polygon must have at least 3 points", nameof(points));
        }
        Points = points;
    }
    
    /// <summary>
    /// 创建多边形（经纬度数组）
    /// </summary>
    /// <param name="lons">经度数组</param>
    /// <param name="lats">纬度数组</param>
    public EncPolygon(double[] lons, double[] lats) : base()
    {
        ArgumentNullException.ThrowIfNull(lons);
        ArgumentNullException.ThrowIfNull(lats);
        if (lons.Length != lats.Length)
        {
            throw new ArgumentException("Longitude and latitude arrays must have the same length");
        }
        if (lons.Length < 3)
        {
            throw new ArgumentException("Polygon must have at least 3 points");
        }
        // Latitude is passed first to LatLng, so lons {120, 121, 122} with lats {30, 31, 32}
        // become LatLng(30, 120), LatLng(31, 121), LatLng(32, 122).
        Points = new LatLng[lons.Length];
        for (int i = 0; i < lons.Length; i++)
        {
            Points[i] = new LatLng(lats[i], lons[i]);
        }
    }
    
    /// <summary>
    /// 构建原生对象
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = nint.Zero;
        
        // The cast throws InvalidCastException for any other IChartLayer implementation. A null or
        // invalid handle returns false with outObj still zero.
        var nativeHandle = ((EnChart.Core.Domain.Entities.Layers.EncLayer)layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
            return false;
        
        // Points may have been reassigned or left empty by the default constructor, so the count
        // is checked again before calling the native side.
        if (Points.Length < 3)
        {
            return false;
        }
        
        // A null paint falls back to the Null colour handle, and the using declaration disposes
        // the handle when the method exits, after the native call.
        using var colorHandle = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;
        
        // 转换为PointD数组
        var nativePoints = Points.Select(x => new Infrastructure.Native.Model.PointD(x.Lon, x.Lat))
                                  .Append((Infrastructure.Native.Model.PointD)Points[0])
                                  .ToArray();
        
        // The array passed here is longitude-first and repeats the first vertex at the end, so
        // three vertices become four native points.
        outObj = NativeEncLayerObj.MakePoly(
            nativeHandle,
            nativePoints,
            ID,
            Order,
            _owner,
            colorHandle,
            IsShow,
            IsSelect
        );
        
        return outObj != nint.Zero;
    }
    
    /// <summary>
    /// 获取对象的字符串表示
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("EncPolygon");
        stringBuilder.Append(" { ");
        // PrintMembers always returns true, so a space always precedes the closing brace.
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
        builder.Append("Points = ");
        // Append(object) calls the array's ToString, which yields its type name, not the vertex
        // values.
        builder.Append(Points);
        return true;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * -1521134295 + EqualityComparer<LatLng[]>.Default.GetHashCode(Points);
    }

    public virtual bool Equals(EncPolygon? other)
    {
        // The default comparer for arrays compares references, so polygons with equal vertices
        // held in separate arrays are not equal.
        return (object)this == other || (base.Equals(other) && EqualityComparer<LatLng[]>.Default.Equals(Points, other.Points));
    }

    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncPolygon(EncPolygon original)
        : base(original)
    {
        // The copy shares the same array, so changing an element through a with-expression copy is
        // visible in the original too.
        Points = original.Points;
    }
}
