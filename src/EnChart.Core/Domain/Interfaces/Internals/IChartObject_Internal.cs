using EnChart.Core.Domain.Entities.Layers;

namespace EnChart.Core.Domain.Interfaces.Internals;

/// <summary>
/// Internal interface for direct native access by chart objects (low-level)
/// </summary>
internal interface IChartObject_Internal
{
    /// <summary>
    /// nint is pointer-sized, so outObj carries a native address or handle.
    /// </summary>
    bool Build(EncLayer layer, out nint outObj);
}
