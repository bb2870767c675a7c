using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Text;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// A single chart point at a WGS84 position, drawn with an extended style and a size.
/// </summary>
public record EncPoint : EncObject
{
    private LatLng _position;

    /// <summary>
    /// Gets or sets the position of this object (Lat, Lon ... WGS84).
    /// </summary>
    [JsonPropertyName("position")]
    public LatLng Position { get => _position; set => _position = value; }

    private PointExtStyle _extStyle;

    /// <summary>
    /// Gets or sets the extended style.
    /// </summary>
    [JsonPropertyName("extStyle")]
    public PointExtStyle ExtStyle { get => _extStyle; set => _extStyle = value; }

    /// <summary>
    /// The default size of 5 applies to points made by any of the constructors.
    /// </summary>
    private float _size = 5;

    /// <summary>
    /// Gets or sets the size of this object.
    /// </summary>
    [JsonPropertyName("size")]
    public float Size { get => _size; set => _size = value; }

    /// <summary>
    /// Initialize new instance of EncPoint with no argument.
    /// </summary>
    public EncPoint()
    {
    }

    /// <summary>
    /// Initialize a new instance of EncPoint with position.
    /// </summary>
    /// <param name="position">
    /// <see cref="LatLng"/> object that indicates position of this object.
    /// </param>
    public EncPoint(ValueObjects.LatLng position)
    {
        this.Position = position;
    }

    /// <summary>
    /// Initialize a new instance of EncPoint with specified lon, lat.
    /// </summary>
    /// <param name="lon">
    /// Longitude of this object.
    /// </param>
    /// <param name="lat">
    /// Latitude of this object.
    /// </param>
    public EncPoint(double lon, double lat)
    {
        // Arguments arrive lon-first, but LatLng takes lat-first. For example, EncPoint(129.0,
        // 35.0) gives Lat 35 and Lon 129.
        this.Position = new ValueObjects.LatLng(lat, lon);
    }

    /// <summary>
    /// Build this object at layer.
    /// </summary>
    /// <param name="layer">
    /// <see cref="EncLayer"/> instance to append this object.
    /// </param>
    /// <param name="outObj">
    /// Pointer to native object
    /// </param>
    /// <returns>
    /// <see cref="bool"/>
    /// </returns>
    protected override bool BuildInternal(EnChart.Core.Domain.Interfaces.IChartLayer layer, out nint outObj)
    {
        outObj = IntPtr.Zero;
        // The cast throws if the layer is not an EncLayer. An invalid handle returns false with
        // outObj left zero.
        LayerHandle handle = ((EncLayer)layer).GetNativeHandle();
        if (handle == null || handle.IsInvalid)
            return false;

        // A null paint passes the null color handle. Either handle is disposed when the block
        // exits.
        using (var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null)
        {
            // ExtStyle is narrowed to short for the native call.
            outObj = NativeEncLayerObj.MakePoint(handle, this.Position.Lon, this.Position.Lat, this.ID, this.Order,
                _owner, (short)ExtStyle, Size, paintHandle, this.IsShow, this.IsSelect);

            // Zero from the native side means the point was not made.
            return outObj != IntPtr.Zero;
        }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("EncPoint");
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
        builder.Append("Position = ");
        builder.Append(Position.ToString());
        builder.Append(", ExtStyle = ");
        builder.Append(ExtStyle.ToString());
        builder.Append(", Size = ");
        builder.Append(Size.ToString());
        return true;
    }

    public override int GetHashCode()
    {
        // Uses the same fields as Equals. When adding a field, keep Equals, GetHashCode,
        // PrintMembers and the copy constructor in step.
        return (((base.GetHashCode() * -1521134295 + EqualityComparer<LatLng>.Default.GetHashCode(_position)) * -1521134295 + EqualityComparer<PointExtStyle>.Default.GetHashCode(_extStyle)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(_size));
    }

    public virtual bool Equals(EncPoint? other)
    {
        return (object)this == other || (base.Equals(other) && EqualityComparer<LatLng>.Default.Equals(_position, other._position) && EqualityComparer<PointExtStyle>.Default.Equals(_extStyle, other._extStyle) && EqualityComparer<float>.Default.Equals(_size, other._size));
    }

    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncPoint(EncPoint original) : base(original)
    {
        // Copies every field so a with expression keeps position, style and size.
        _position = original._position;
        _extStyle = original._extStyle;
        _size = original._size;
    }
}
