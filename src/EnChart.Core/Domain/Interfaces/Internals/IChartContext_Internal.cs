using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Exceptions;

namespace EnChart.Core.Domain.Interfaces.Internals;

/// <summary>
/// Internal interface of a chart instance: crash handling and the chart mode kept for snapshots
/// </summary>
internal interface IChartContext_Internal
{
    /// <summary>
    /// Receives the exception raised when the native chart instance crashes.
    /// </summary>
    void HandleNativeCrash(NativeInstanceCrashException ex);

    void SetLastChartMode(ChartDisplayMode mode);
}
