/*
 * Models a circular sector chart object by centre, radius with a unit, start angle and sweep
 * angle, and converts it to a native layer object. The value constructors accept either a LatLng
 * centre or separate longitude and latitude, and both default the unit to UnitType.M. The default
 * constructor leaves every value at its type default. BuildInternal casts the layer to EncLayer
 * and passes longitude, then latitude, radius, angles, the unit as a short, and the shared ID,
 * Order, owner, colour and visibility flags to NativeEncLayerObj.MakeSector.
 */
using System.Text;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// 扇形对象，表示一个扇形区域
/// 扇形由圆心、半径、起始角度和扫描角度组成
/// </summary>
public record EncSector : EncObject
{
    /// <summary>
    /// 扇形的圆心位置
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("center")]
    public LatLng Center { get; set; }
    /// <summary>
    /// 扇形的半径
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("radius")]
    public float Radius { get; set; }
    /// <summary>
    /// 扇形的起始角度
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("startAngle")]
    public float StartAngle { get; set; }
    /// <summary>
    /// 扇形的扫描角度
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("sweepAngle")]
    public float SweepAngle { get; set; }
    /// <summary>
    /// 半径的单位类型（米、公里等）
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("unit")]
    public UnitType Unit { get; set; }
    
    /// <summary>
    /// 默认构造函数
    /// </summary>
    public EncSector() : base() { }
    
    /// <summary>
    /// 创建扇形
    /// </summary>
    /// <param name="center">圆心位置</param>
    /// <param name="radius">半径</param>
    /// <param name="startAngle">起始角度</param>
    /// <param name="sweepAngle">扫描角度</param>
    /// <param name="unit">半径单位，默认为米</param>
    public EncSector(LatLng center, float radius, float startAngle, float sweepAngle, UnitType unit = UnitType.M) : base()
    {
        // Values are stored as given: a zero or negative radius or sweep is not rejected here or
        // in BuildInternal.
        Center = center;
        Radius = radius;
        StartAngle = startAngle;
        SweepAngle = sweepAngle;
        Unit = unit;
    }
    
    /// <summary>
    /// 创建扇形（使用经纬度坐标）
    /// </summary>
    /// <param name="lon">圆心经度</param>
    /// <param name="lat">圆心纬度</param>
    /// <param name="radius">半径</param>
    /// <param name="startAngle">起始角度</param>
    /// <param name="sweepAngle">扫描角度</param>
    /// <param name="unit">半径单位，默认为米</param>
    public EncSector(double lon, double lat, float radius, float startAngle, float sweepAngle, UnitType unit = UnitType.M) : base()
    {
        // The parameters come longitude first, but LatLng takes latitude first, so lon 120, lat 30
        // becomes new LatLng(30, 120).
        Center = new LatLng(lat, lon);
        Radius = radius;
        StartAngle = startAngle;
        SweepAngle = sweepAngle;
        Unit = unit;
    }
    
    /// <summary>
    /// 构建原生对象
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = nint.Zero;
        
        // The cast throws InvalidCastException if the layer is not an EncLayer. A null or invalid
        // native handle returns false without attempting a build.
        var nativeHandle = ((EnChart.Core.Domain.Entities.Layers.EncLayer)layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
            return false;
        
        // A null paint sends the Null colour handle. The handle is disposed when the method exits,
        // after MakeSector has returned.
        using var colorHandle = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;
        
        // Centre longitude goes before latitude, and Unit is cast to short, so the native side
        // receives the enum's underlying number and reads Radius in that unit.
        outObj = NativeEncLayerObj.MakeSector(
            nativeHandle,
            Center.Lon,
            Center.Lat,
            Radius,
            StartAngle,
            SweepAngle,
            (short)Unit,
            ID,
            Order,
            _owner,
            colorHandle,
            IsShow,
            IsSelect
        );
        
        // A zero pointer from MakeSector means no native object exists, and the method reports
        // false.
        return outObj != nint.Zero;
    }
    
    /// <summary>
    /// 获取对象的字符串表示
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("EncSector");
        stringBuilder.Append(" { ");
        // PrintMembers always returns true, so the output always ends with a space and a closing
        // brace.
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
        builder.Append("Center = ");
        builder.Append(Center.ToString());
        builder.Append(", Radius = ");
        builder.Append(Radius.ToString());
        builder.Append(", StartAngle = ");
        builder.Append(StartAngle.ToString());
        builder.Append(", SweepAngle = ");
        builder.Append(SweepAngle.ToString());
        builder.Append(", Unit = ");
        // Enum ToString prints the member name, such as "M". A value with no defined member prints
        // as its number.
        builder.Append(Unit.ToString());
        return true;
    }

    public override int GetHashCode()
    {
        // The same five values that Equals compares are folded into the hash after the base hash,
        // so equal sectors hash equally.
        return ((((base.GetHashCode() * -1521134295 + EqualityComparer<LatLng>.Default.GetHashCode(Center)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(Radius)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(StartAngle)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(SweepAngle)) * -1521134295 + EqualityComparer<UnitType>.Default.GetHashCode(Unit);
    }

    /// <summary>
    /// 判断两个扇形对象是否相等
    /// 比较圆心、半径、起始角度、扫描角度和单位属性
    /// </summary>
    /// <param name="other">要比较的扇形对象</param>
    /// <returns>如果相等返回true，否则返回false</returns>
    public virtual bool Equals(EncSector? other)
    {
        // Center is compared with LatLng's own Equals. The float comparisons treat NaN as equal to
        // NaN, and all five values must match.
        return (object)this == other || (base.Equals(other) && EqualityComparer<LatLng>.Default.Equals(Center, other.Center) && EqualityComparer<float>.Default.Equals(Radius, other.Radius) && EqualityComparer<float>.Default.Equals(StartAngle, other.StartAngle) && EqualityComparer<float>.Default.Equals(SweepAngle, other.SweepAngle) && EqualityComparer<UnitType>.Default.Equals(Unit, other.Unit));
    }

    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncSector(EncSector original)
        : base(original)
    {
        // Copies the five sector values after the base copy constructor has copied the shared
        // members. Any with-expression copy goes through here.
        Center = original.Center;
        Radius = original.Radius;
        StartAngle = original.StartAngle;
        SweepAngle = original.SweepAngle;
        Unit = original.Unit;
    }
}
