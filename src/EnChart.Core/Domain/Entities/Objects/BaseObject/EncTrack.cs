using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject;

/// <summary>
/// Represents a polyline track rendered on an EncLayer.
/// </summary>
/// <remarks>
/// Use points as longitude-latitude tuples in decimal degrees.
/// Use AddObject to add this track to an EncLayer instance.
/// </remarks>
/// <example>
/// var track = new EncTrack(new (double, double)[]
/// {
///    (127.0, 34.0), (127.1, 34.1), (127.2, 34.2)
/// });
/// track.ShowAsLine = true;
/// track.ShowText = true;
/// layer.AddObject(track);
/// </example>
public record EncTrack : EncObject
{
    private (double Lon, double Lat)[] _points = [];
    private short _highlightGap;
    private bool _showAsLine;
    private bool _showText;

    /// <summary>
    /// Creates an empty track object.
    /// </summary>
    public EncTrack() { }

    /// <summary>
    /// Initializes a track object with longitude/latitude points.
    /// </summary>
    /// <param name="points">Points in (Lon, Lat) format.</param>
    public EncTrack((double Lon, double Lat)[] points)
    {
        // A null array becomes empty, so Points is never null after this constructor.
        Points = points ?? [];
    }

    [JsonPropertyName("points")]
    public (double Lon, double Lat)[] Points
    {
        get => _points;
        set => _points = value;
    }

    [JsonPropertyName("highlightGap")]
    public short HighlightGap
    {
        get => _highlightGap;
        set => _highlightGap = value;
    }

    [JsonPropertyName("showAsLine")]
    public bool ShowAsLine
    {
        get => _showAsLine;
        set => _showAsLine = value;
    }

    [JsonPropertyName("showText")]
    public bool ShowText
    {
        get => _showText;
        set => _showText = value;
    }

    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;

        // The cast throws InvalidCastException if the layer is not an EncLayer.
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
            return false;
        // A track with no points is never sent to the native side. The build returns false and
        // outObj stays zero.
        if (Points == null || Points.Length == 0)
            return false;

        // The paint handle is disposed when this method returns. ColorInfoHandle.Null is used when
        // there is no paint.
        using var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null;

        {
            outObj = NativeEncLayerObj.MakeTrack(
                layerHandle,
                Points,
                ID,
                _owner,
                paintHandle,
                HighlightGap,
                ShowAsLine,
                ShowText,
                IsShow,
                IsSelect);
        }

        // A zero pointer from MakeTrack means the build failed.
        return outObj != IntPtr.Zero;
    }
}
