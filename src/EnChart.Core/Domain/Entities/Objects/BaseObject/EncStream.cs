using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents an image overlay on an EncLayer.
/// </summary>
/// <remarks>
/// Use position for geographic placement.
/// Use AddObject to add this image to an EncLayer instance.
/// </remarks>
/// <example>
/// var image = new EncStream(imageData, width, height, new LatLng(34.0, 127.0));
/// layer.AddObject(image);
/// </example>
public record EncStream : EncObject
{
    private byte[] _imageData = [];
    /// <summary>
    /// -1 marks a size that was never set; BuildInternal passes it to the native call unchanged,
    /// with no check.
    /// </summary>
    private int _imageWidth = -1;
    private int _imageHeight = -1;
    private LatLng _position = new(CoordinateConstants.DEFAULT_LATITUDE, CoordinateConstants.DEFAULT_LONGITUDE);
    private ImageType _imageType = ImageType.argb;
    /// <summary>
    /// Width and Height are a second size pair, separate from ImageWidth and ImageHeight; both
    /// pairs go to MakeStream, and an unset -1 is sent as it is.
    /// </summary>
    private int _width = -1;
    private int _height = -1;

    /// <summary>
    /// Creates an empty image object.
    /// </summary>
    /// <remarks>
    /// Set ImageData before adding this object to a layer.
    /// </remarks>
    public EncStream() { }

    /// <summary>
    /// Initializes an image object from a byte array.
    /// </summary>
    /// <param name="imageData">Image bytes. If null, empty array is used.</param>
    /// <param name="imageWidth">Source image width in pixels.</param>
    /// <param name="imageHeight">Source image height in pixels.</param>
    /// <param name="position">Geographic position.</param>
    public EncStream(byte[] imageData, int imageWidth, int imageHeight, LatLng position)
    {
        // A null array is stored as empty, so BuildInternal returns false instead of handing null
        // to native code.
        ImageData = imageData ?? [];
        ImageWidth = imageWidth;
        ImageHeight = imageHeight;
        Position = position;
    }

    /// <summary>
    /// Initializes an image object from a byte array and longitude/latitude.
    /// </summary>
    /// <remarks>
    /// This is equivalent to using <see cref="EncStream(byte[], int, int, LatLng)"/> with a <see cref="LatLng"/>.
    /// </remarks>
    public EncStream(byte[] imageData, int imageWidth, int imageHeight, double lon, double lat)
    {
        ImageData = imageData ?? [];
        ImageWidth = imageWidth;
        ImageHeight = imageHeight;
        // LatLng takes latitude first, so the lon/lat parameters swap places here.
        Position = new LatLng(lat, lon);
    }

    [JsonPropertyName("imageData")]
    public byte[] ImageData
    {
        get => _imageData;
        set => _imageData = value;
    }

    [JsonPropertyName("imageWidth")]
    public int ImageWidth
    {
        get => _imageWidth;
        set => _imageWidth = value;
    }

    [JsonPropertyName("imageHeight")]
    public int ImageHeight
    {
        get => _imageHeight;
        set => _imageHeight = value;
    }

    [JsonPropertyName("position")]
    public LatLng Position
    {
        get => _position;
        set => _position = value;
    }

    [JsonPropertyName("imageType")]
    public ImageType ImageType
    {
        get => _imageType;
        set => _imageType = value;
    }

    [JsonPropertyName("width")]
    public int Width
    {
        get => _width;
        set => _width = value;
    }

    [JsonPropertyName("height")]
    public int Height
    {
        get => _height;
        set => _height = value;
    }

    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;

        // The cast throws InvalidCastException for any IChartLayer that is not an EncLayer.
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
            return false;

        // The ImageData setter accepts null, so null is checked here as well; an empty image
        // builds nothing and outObj stays IntPtr.Zero.
        if (ImageData == null || ImageData.Length == 0)
            return false;

        outObj = NativeEncLayerObj.MakeStream(
            layerHandle,
            ImageData,
            ImageWidth,
            ImageHeight,
            Position.Lon,
            Position.Lat,
            (short)ImageType,
            Width,
            Height,
            ID,
            Order,
            _owner,
            IsShow,
            IsSelect);

        // Success means only that the native side returned a non-zero pointer.
        return outObj != IntPtr.Zero;
    }
}
