namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Coordinate system constants
/// </summary>
public static class CoordinateConstants
{
    /// <summary>Default longitude</summary>
    public const double DEFAULT_LONGITUDE = 127.0;
    
    /// <summary>Default latitude</summary>
    public const double DEFAULT_LATITUDE = 34.0;
}
