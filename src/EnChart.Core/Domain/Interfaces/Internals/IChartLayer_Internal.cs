/*
 * Declares the assembly-internal layer operations: adding, removing and counting objects, and
 * adjusting per-object alpha and brightness by id. It also covers picking an object at an x, y
 * position and attaching or removing text labels on an owner object.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Interfaces.Internals;

/// <summary>
/// Internal interface for direct native access by layer (low-level)
/// </summary>
internal interface IChartLayer_Internal
{
    bool AddObject(IChartObject item);
    bool AddObjects(params IChartObject[] items);
    bool RemoveObject(IChartObject item);
    bool RemoveObject(uint id);
    bool RemoveObject(uint id, int order);
    bool RemoveAllObject();

    bool SetAlphaObject(uint id, float alpha);
    bool SetBrightObject(uint id, float bright);

    uint GetObjectCount(short objectType = 0);
    uint[] GetObjectIds(short objectType = 0);
    uint TrackingObject(int x, int y, short type = 0);
    /// <summary>
    /// order defaults to -1, the value of Constants.ORDER_NONE, and textColor defaults to opaque
    /// black, ARGB 0xFF000000. Unlike the add and remove calls, AddLabel returns a uint rather than
    /// a bool.
    /// </summary>
    uint AddLabel(uint ownerId, string label, int index = 0, int order = -1,
                         short textType = 0, short position = 0, 
                         short textSize = 0, uint textColor = ColorConstants.BLACK,
                         Domain.ValueObjects.EncPaint? backgroundColor = null, bool show = true);
    bool RemoveLabel(uint ownerId, int order = -1, int index = -1);
}
