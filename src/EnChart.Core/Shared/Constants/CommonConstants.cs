namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Common value constant definitions.
/// </summary>
public static class Constants
{
    /// <summary>ID 없음</summary>
    public const uint ID_NONE = 0xFFFFFFFF;
    /// <summary>Order 없음</summary>
    public const int ORDER_NONE = -1;
    /// <summary>경도 없음</summary>
    public const double _LON_NONE = 360.0d;
    /// <summary>위도 없음</summary>
    public const double _LAT_NONE = 180.0d;
}
