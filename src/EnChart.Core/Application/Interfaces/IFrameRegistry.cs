using EnChart.Core.Application.Models;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Frame registry interface - manages chart instance registration for frame routing
/// </summary>
public interface IFrameRegistry : IInstanceRegistry
{
    /// <summary>
    /// Get frame dispatcher statistics
    /// </summary>
    /// <returns>FrameDispatcherStats record</returns>
    FrameDispatcherStats GetStats();
}
