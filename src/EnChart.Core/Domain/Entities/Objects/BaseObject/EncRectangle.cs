/*
 * Models a rectangle chart object by left and right longitudes, top and bottom latitudes, and a
 * rotation, and converts it to a native layer object. Values are stored exactly as given, with no
 * ordering or range check. The four-bound constructor leaves Rotation at 0, so it changes only
 * through its setter or the copy constructor. BuildInternal casts the layer to EncLayer and passes
 * the bounds, rotation and shared ID, Order, owner, colour and visibility flags to
 * NativeEncLayerObj.MakeRectangle.
 */
using System.Text;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// 矩形对象，表示一个矩形区域
/// 矩形通过左、上、右、下四个边界值定义
/// </summary>
public record EncRectangle : EncObject
{
    /// <summary>
    /// 矩形左边界（经度）
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("left")]
    public double Left { get; set; }
    /// <summary>
    /// 矩形上边界（纬度）
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("top")]
    public double Top { get; set; }
    /// <summary>
    /// 矩形右边界（经度）
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("right")]
    public double Right { get; set; }
    /// <summary>
    /// 矩形下边界（纬度）
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("bottom")]
    public double Bottom { get; set; }
    
    /// <summary>
    /// 矩形旋转角度
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("rotation")]
    public float Rotation { get; set; }
    
    /// <summary>
    /// 默认构造函数
    /// </summary>
    public EncRectangle() : base() {}
    
    /// <summary>
    /// 创建矩形
    /// </summary>
    /// <param name="left">左边界经度</param>
    /// <param name="top">上边界纬度</param>
    /// <param name="right">右边界经度</param>
    /// <param name="bottom">下边界纬度</param>
    public EncRectangle(double left, double top, double right, double bottom) : base()
    {
        // Nothing checks that left is below right or bottom below top, so swapped or equal bounds
        // reach the native call unchanged.
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }
    
    /// <summary>
    /// 构建原生对象
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = nint.Zero;
        
        // The cast throws InvalidCastException for a layer that is not an EncLayer. A null or
        // invalid native handle returns false with outObj left at zero.
        var nativeHandle = ((EnChart.Core.Domain.Entities.Layers.EncLayer)layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
            return false;
        
        // With no paint, the Null colour handle is sent. The using declaration disposes the handle
        // when the method returns.
        using var colorHandle = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;
        
        // No geometry check precedes this call, so any rejection of the bounds shows up only as a
        // zero pointer, which the return turns into false.
        outObj = NativeEncLayerObj.MakeRectangle(
            nativeHandle,
            Left,
            Top,
            Right,
            Bottom,
            Rotation,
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
        stringBuilder.Append("EncRectangle");
        stringBuilder.Append(" { ");
        // If the base prints nothing, new EncRectangle(1, 2, 3, 0) gives "EncRectangle { Left = 1,
        // Top = 2, Right = 3, Bottom = 0, Rotation = 0 }".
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
        builder.Append("Left = ");
        // Parameterless ToString on double uses the current culture, so 1.5 may print as "1,5".
        builder.Append(Left.ToString());
        builder.Append(", Top = ");
        builder.Append(Top.ToString());
        builder.Append(", Right = ");
        builder.Append(Right.ToString());
        builder.Append(", Bottom = ");
        builder.Append(Bottom.ToString());
        builder.Append(", Rotation = ");
        builder.Append(Rotation.ToString());
        return true;
    }

    public override int GetHashCode()
    {
        // Fields are folded into the hash in the same order and set that Equals compares, so equal
        // rectangles produce equal hashes.
        return ((((base.GetHashCode() * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Left)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Top)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Right)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Bottom)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(Rotation);
    }

    /// <summary>
    /// 判断两个矩形对象是否相等
    /// 比较左、上、右、下边界和旋转属性
    /// </summary>
    /// <param name="other">要比较的矩形对象</param>
    /// <returns>如果相等返回true，否则返回false</returns>
    public virtual bool Equals(EncRectangle? other)
    {
        // double.Equals and float.Equals treat NaN as equal to NaN, unlike ==, so two rectangles
        // with NaN bounds still compare equal.
        return (object)this == other || (base.Equals(other) && EqualityComparer<double>.Default.Equals(Left, other.Left) && EqualityComparer<double>.Default.Equals(Top, other.Top) && EqualityComparer<double>.Default.Equals(Right, other.Right) && EqualityComparer<double>.Default.Equals(Bottom, other.Bottom) && EqualityComparer<float>.Default.Equals(Rotation, other.Rotation));
    }

    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncRectangle(EncRectangle original)
        : base(original)
    {
        // The base copy constructor copies the shared members, and these five lines copy the rest,
        // matching the fields Equals compares.
        Left = original.Left;
        Top = original.Top;
        Right = original.Right;
        Bottom = original.Bottom;
        Rotation = original.Rotation;
    }
}
