using System.Text;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents an image object on an electronic chart.
/// </summary>
public record EncImage : EncObject
{
    private string image;
    private LatLng position;

    /// <summary>
    /// Image path or data string.
    /// </summary>
    [JsonPropertyName("image")]
    public string Image
    {
        get => image;
        set => image = value;
    }

    /// <summary>
    /// Position where the image will be placed.
    /// </summary>
    [JsonPropertyName("position")]
    public LatLng Position
    {
        get => position;
        set => position = value;
    }

    /// <summary>
    /// Size of the image.
    /// </summary>
    [JsonPropertyName("size")]
    public PixelSize Size
    {
        get => size;
        set => size = value;
    }

    /// <summary>
    /// Defaults to PixelSize.Auto, whose Width and Height go to native unchanged.
    /// IgnoreChartRotation below is private and set only by its initializer.
    /// </summary>
    private PixelSize size = PixelSize.Auto;
    /// <summary>
    /// Indicates whether the image should not rotate with the chart. Default: true
    /// </summary>
    private bool IgnoreChartRotation = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="EncImage"/> class.
    /// </summary>
    public EncImage() { Image = string.Empty; }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncImage"/> class with image and position.
    /// </summary>
    public EncImage(string image, LatLng position)
    {
        // A null image becomes an empty string, although the Image setter itself accepts null.
        Image = image ?? string.Empty;
        Position = position;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncImage"/> class with image and coordinates.
    /// </summary>
    public EncImage(string image, double lon, double lat)
    {
        Image = image ?? string.Empty;
        // Callers pass lon before lat, but LatLng takes lat first.
        Position = new LatLng(lat, lon);
    }

    /// <inheritdoc />
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;
        var nativeHandle = ((EncLayer) layer).GetNativeHandle();
        if (nativeHandle == null || nativeHandle.IsInvalid)
        {
            return false;
        }

        // Images take no paint, so no color handle is created.
        outObj = NativeEncLayerObj.MakeImage(
            nativeHandle,
            Image,
            Position.Lon,
            Position.Lat,
            Size.Width,
            Size.Height,
            ID,
            Order,
            _owner,
            IsShow,
            IsSelect);

        // Rotation is set only on a created object. The native flag means rotate with the chart,
        // the inverse of IgnoreChartRotation, so the default true sends false.
        if (outObj != IntPtr.Zero)
        {
            NativeEncLayerObj.SetRotate(outObj, !IgnoreChartRotation);
        }

        return outObj != IntPtr.Zero;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("EncImage");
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

        builder.Append("Image = ");
        // IgnoreChartRotation is not printed, although Equals and GetHashCode include it.
        builder.Append(Image);
        builder.Append(", Position = ");
        builder.Append(Position);
        builder.Append(", Size = ");
        builder.Append(Size);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // The hash covers the private IgnoreChartRotation as well as the public members, matching
        // Equals.
        return ((((base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(image)) *
                   -1521134295 + EqualityComparer<LatLng>.Default.GetHashCode(position)) * -1521134295 +
                  EqualityComparer<PixelSize>.Default.GetHashCode(size)) * -1521134295 +
                 EqualityComparer<bool>.Default.GetHashCode(IgnoreChartRotation));
    }

    /// <inheritdoc />
    public virtual bool Equals(EncImage? other)
    {
        // base.Equals must reject null before other's fields are read. String comparison is
        // ordinal and case-sensitive.
        return (object) this == other || base.Equals(other) && EqualityComparer<string>.Default.Equals(image, other.image) &&
            EqualityComparer<LatLng>.Default.Equals(position, other.position) &&
            EqualityComparer<PixelSize>.Default.Equals(size, other.size) &&
            EqualityComparer<bool>.Default.Equals(IgnoreChartRotation, other.IgnoreChartRotation);
    }
}
