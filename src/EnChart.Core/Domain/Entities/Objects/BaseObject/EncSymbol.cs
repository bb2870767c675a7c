using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents a symbol drawn on an EncLayer.
/// </summary>
/// <remarks>
/// Use AddObject to add this symbol to an EncLayer instance.
/// </remarks>
public record EncSymbol : EncObject
{
    /// <summary>
    /// Never null after a constructor, but the Symbol setter still accepts null.
    /// </summary>
    private string _symbol;
    private LatLng _position = new(CoordinateConstants.DEFAULT_LATITUDE, CoordinateConstants.DEFAULT_LONGITUDE);
    private PixelSize _size = PixelSize.Auto;
    private TrackType _trackType;
    private float _speed;
    private float _course;
    private float _heading;
    private bool _rotateWithHead;

    /// <summary>
    /// Creates an empty symbol object.
    /// </summary>
    /// <remarks>
    /// Symbol is initialized to an empty string.
    /// </remarks>
    public EncSymbol()
    {
        _symbol = string.Empty;
    }

    /// <summary>
    /// Initializes a symbol object using longitude/latitude.
    /// </summary>
    /// <param name="symbol">Symbol name or path.</param>
    /// <param name="lon">Longitude in decimal degrees.</param>
    /// <param name="lat">Latitude in decimal degrees.</param>
    public EncSymbol(string symbol, double lon, double lat)
    {
        // A null name becomes empty, and the native call still runs with it, unlike EncStream,
        // which refuses empty image data.
        _symbol = symbol ?? string.Empty;
        // LatLng takes latitude first, so lon and lat swap places here.
        Position = new LatLng(lat, lon);
    }

    /// <summary>
    /// Initializes a symbol object using a <see cref="LatLng"/> position.
    /// </summary>
    /// <param name="symbol">Symbol name or path.</param>
    /// <param name="position">Geographic position.</param>
    public EncSymbol(string symbol, LatLng position)
    {
        _symbol = symbol ?? string.Empty;
        Position = position;
    }

    [JsonPropertyName("symbolName")]
    public string Symbol
    {
        get => _symbol;
        set => _symbol = value;
    }

    [JsonPropertyName("position")]
    public LatLng Position
    {
        get => _position;
        set => _position = value;
    }

    [JsonPropertyName("size")]
    public PixelSize Size
    {
        get => _size;
        set => _size = value;
    }

    [JsonPropertyName("trackType")]
    public TrackType TrackType
    {
        get => _trackType;
        set => _trackType = value;
    }

    [JsonPropertyName("speed")]
    public float Speed
    {
        get => _speed;
        set => _speed = value;
    }

    [JsonPropertyName("course")]
    public float Course
    {
        get => _course;
        set => _course = value;
    }

    [JsonPropertyName("heading")]
    public float Heading
    {
        get => _heading;
        set => _heading = value;
    }

    [JsonPropertyName("rothead")]
    public bool RotateWithHead
    {
        get => _rotateWithHead;
        set => _rotateWithHead = value;
    }

    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;

        // Throws InvalidCastException if the layer is not an EncLayer.
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
            return false;

        // Unlike the other objects, Order and the owner are not passed to MakeSymbol.
        outObj = NativeEncLayerObj.MakeSymbol(
            layerHandle,
            Symbol,
            Position.Lon,
            Position.Lat,
            (short)TrackType,
            Speed,
            Course,
            Heading,
            Size.Width,
            Size.Height,
            ID,
            IsShow,
            IsSelect);

        // Rotation can only be set on an object that exists, so a failed MakeSymbol skips
        // SetRotate.
        if (outObj != IntPtr.Zero)
        {
            NativeEncLayerObj.SetRotate(outObj, RotateWithHead);
        }

        return outObj != IntPtr.Zero;
    }
}
