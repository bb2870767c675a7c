using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Interfaces;

/// <summary>
/// Layer editor interface for drawing and editing operations
/// </summary>
public interface IChartLayerEditor : IDisposable
{
    /// <summary>
    /// Begin object editing at screen point with optional paint, ID, object type, text encoding, etc.
    /// Supports both creating new objects and editing existing ones
    /// </summary>
    /// <param name="screenPoint">The screen point to begin editing at (ScreenPoint)</param>
    /// <param name="objectType">The object type (Point, Line, PolyLine, Area, etc.)</param>
    /// <param name="paint">Optional paint attributes (color, line width)</param>
    /// <param name="id">Optional object ID for editing specific object (UINT_MAX = create new)</param>
    /// <returns>Status code (0 = success)</returns>
    short Begin(ScreenPoint screenPoint, ObjType objectType = ObjType.Point, EncPaint? paint = null, ulong id = 0xFFFFFFFF);

    /// <summary>
    /// Begin text editing with specified text at screen point
    /// </summary>
    /// <param name="screenPoint">The screen point to begin text editing at</param>
    /// <param name="text">The text to attach to the point</param>
    /// <param name="paint">Optional paint attributes (currently not used by native layer)</param>
    /// <param name="id">Optional object ID for editing specific object (UINT_MAX = create new)</param>
    /// <param name="encoding">Text encoding (UTF8 or Unicode)</param>
    /// <param name="position">Text position (MIDDLE, LEFT, RIGHT)</param>
    /// <param name="fontSize">Font size in pixels (currently not used by native layer)</param>
    /// <param name="textColor">Text color in AARRGGBB format (currently not used by native layer)</param>
    /// <returns>Status code (0 = success)</returns>
    short BeginText(ScreenPoint screenPoint, string text, EncPaint? paint = null, ulong id = 0xFFFFFFFF,
                    TextEncoding encoding = TextEncoding.UTF8,
                    TextPosition position = TextPosition.MIDDLE,
                    short fontSize = 12,
                    uint textColor = ColorConstants.DEFAULT_TEXT_COLOR);

    /// <summary>
    /// Begin editing, auto-select the object
    /// </summary>
    /// <param name="id">The object ID</param>
    /// <param name="screenPoint">The screen point</param>
    /// <param name="paint">Optional paint attributes</param>
    /// <returns>Status code</returns>
    short Begin(ulong id, ScreenPoint screenPoint, EncPaint? paint = null);

    /// <summary>
    /// End object editing
    /// </summary>
    /// <returns>Returned object ID</returns>
    ulong End();

    /// <summary>
    /// Find nearest drawing element (point/line/polygon)
    /// </summary>
    /// <param name="target">The target point to search for</param>
    /// <returns>True if an element was found</returns>
    bool Select(ScreenPoint target);

    /// <summary>
    /// Move selected element (point/line/polygon)
    /// </summary>
    /// <param name="target">The target point to move to</param>
    /// <returns>True if successful</returns>
    bool Move(ScreenPoint target);

    /// <summary>
    /// Remove selected point/line/polygon from layer
    /// </summary>
    /// <returns>True if successful</returns>
    bool Remove();

    /// <summary>
    /// Add new point to polyline/polygon (if editing polyline/polygon, otherwise no effect)
    /// </summary>
    /// <param name="point">The point to add</param>
    /// <returns>True if successful</returns>
    bool AddPoint(ScreenPoint point);

    /// <summary>
    /// Insert point to polyline/polygon (if editing polyline/polygon, otherwise add point)
    /// </summary>
    /// <param name="target">The target point for insertion</param>
    /// <returns>True if successful</returns>
    bool InsertPoint(ScreenPoint target);

    /// <summary>
    /// Remove selected point from polyline/polygon (if editing polyline/polygon, otherwise no effect)
    /// </summary>
    /// <returns>True if successful</returns>
    bool RemovePoint();
}
