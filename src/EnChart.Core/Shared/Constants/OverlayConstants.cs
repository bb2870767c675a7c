namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Overlay and rendering constants
/// </summary>
public static class OverlayConstants
{
    /// <summary>Default range circle count</summary>
    public const int DEFAULT_RANGE_CIRCLE_COUNT = 8;
    
    /// <summary>Default azimuth line count</summary>
    public const int DEFAULT_AZIMUTH_LINE_COUNT = 12;
    
    /// <summary>Default graduation count</summary>
    public const int DEFAULT_GRADUATION_COUNT = 5;
    
    /// <summary>Default graduation size</summary>
    public const int DEFAULT_GRADUATION_SIZE = 8;
    
    /// <summary>Default precision value</summary>
    public const int DEFAULT_PRECISION = 5;

    /// <summary>Default simplify level</summary>
    public const int DEFAULT_SIMPLIFY_LEVEL = 5000;

    /// <summary>Full rotation degrees (360°)</summary>
    public const int FULL_ROTATION_DEGREES = 360;

    /// <summary>Default trail ratio</summary>
    public const float DEFAULT_TRAIL_RATIO = 0.5f;
}
