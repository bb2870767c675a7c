namespace EnChart.Core.Shared.Constants;

/// <summary>
/// AIS/radar distance constants
/// </summary>
public static class DistanceConstants
{
    /// <summary>Default range distance (meters)</summary>
    public const float DEFAULT_RANGE_DISTANCE = 400f;
    
    /// <summary>Default radar detection range (meters)</summary>
    public const float DEFAULT_RADAR_DETECTION_RANGE = 10000f;

    /// <summary>Default azimuth range</summary>
    public const float DEFAULT_AZIMUTH_RANGE = 1000f;
}
