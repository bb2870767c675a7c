namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Time and interval constants
/// </summary>
public static class TimeConstants
{
    /// <summary>Default render cycle time (milliseconds)</summary>
    public const uint DEFAULT_RENDER_CYCLE_MS = 100;
    
    /// <summary>Default track save interval (milliseconds)</summary>
    public const uint DEFAULT_TRACK_SAVE_INTERVAL_MS = 1000;
}
