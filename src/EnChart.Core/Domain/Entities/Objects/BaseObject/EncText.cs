using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents a text object drawn on an EncLayer.
/// </summary>
/// <remarks>
/// Use position to set anchor placement.
/// Use AddObject to add this text object to an EncLayer instance.
/// </remarks>
/// <example>
/// var text = new EncText("Sample", 127.0, 34.0) { TextSize = 14 };
/// layer.AddObject(text);
/// </example>
public record EncText : EncObject
{
    private string _text;
    private LatLng _position;

    private TextEncoding _textType;
    private TextPosition _textPosition;
    private short _textSize = 12;
    /// <summary>
    /// This default also goes through ColorUtil.HexToArgb, so it must stay in a format that method
    /// accepts.
    /// </summary>
    private string _textColor = "#FF000000";

    /// <summary>
    /// Creates an empty text object.
    /// </summary>
    /// <remarks>
    /// Text is initialized to an empty string.
    /// </remarks>
    public EncText()
    {
        _text = string.Empty;
    }

    /// <summary>
    /// Initializes a text object with a <see cref="LatLng"/> position.
    /// </summary>
    /// <param name="text">Text value to draw.</param>
    /// <param name="position">Geographic position.</param>
    public EncText(string text, LatLng position)
    {
        // A null text becomes empty, so the native call never receives null from this constructor.
        _text = text ?? string.Empty;
        Position = position;
    }

    /// <summary>
    /// Initializes a text object with longitude/latitude.
    /// </summary>
    /// <param name="text">Text value to draw.</param>
    /// <param name="lon">Longitude in decimal degrees.</param>
    /// <param name="lat">Latitude in decimal degrees.</param>
    public EncText(string text, double lon, double lat)
    {
        _text = text ?? string.Empty;
        // LatLng takes latitude first, so lon and lat are swapped here on purpose. Keep this order
        // if either signature changes.
        Position = new LatLng(lat, lon);
    }

    [JsonPropertyName("text")]
    public string Text
    {
        get => _text;
        set => _text = value;
    }

    [JsonPropertyName("position")]
    public LatLng Position
    {
        get => _position;
        set => _position = value;
    }

    [JsonPropertyName("textType")]
    public TextEncoding TextType
    {
        get => _textType;
        set => _textType = value;
    }

    [JsonPropertyName("textPosition")]
    public TextPosition TextPosition
    {
        get => _textPosition;
        set => _textPosition = value;
    }

    [JsonPropertyName("textSize")]
    public short TextSize
    {
        get => _textSize;
        set => _textSize = value;
    }

    [JsonPropertyName("textColor")]
    public string TextColor
    {
        get => _textColor;
        set => _textColor = value;
    }

    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;

        // The cast throws InvalidCastException if the layer is not an EncLayer. A null or invalid
        // handle returns false, and outObj stays zero.
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
            return false;

        // Without a paint, ColorInfoHandle.Null is passed. The handle is disposed when this method
        // returns, so the native call must not keep it.
        using var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null;

        // The colour string is converted on every build, so a later TextColor change takes effect
        // on the next build.
        var textArgb = ColorUtil.HexToArgb(TextColor);
        {
            outObj = NativeEncLayerObj.MakeText(
                layerHandle,
                Text,
                Position.Lon,
                Position.Lat,
                ID,
                Order,
                _owner,
                (short)TextType,
                (short)TextPosition,
                TextSize,
                textArgb,
                paintHandle,
                IsShow,
                IsSelect);
        }

        // A zero pointer from the native side means creation failed.
        return outObj != IntPtr.Zero;
    }
}
