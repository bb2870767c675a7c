namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Coordinate type definitions.
/// </summary>
public enum CoordType : uint
{
    WGS84 = 0,
    UTM = 1,
    MGRS = 2,
    GEOREF = 3,
}
