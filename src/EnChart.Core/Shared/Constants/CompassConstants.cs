namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Compass constants
/// </summary>
public static class CompassConstants
{
    /// <summary>Default compass radius</summary>
    public const int DEFAULT_RADIUS = 30;
}
