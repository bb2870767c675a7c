namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Style and graphics constants
/// </summary>
public static class StyleConstants
{
    /// <summary>Default stroke width</summary>
    public const float DEFAULT_STROKE_WIDTH = 1.0f;
    
    /// <summary>Default opacity (0.0 - 1.0)</summary>
    public const double DEFAULT_OPACITY = 1.0;
    
    /// <summary>Default scale</summary>
    public const float DEFAULT_SCALE = 1.0f;
}
