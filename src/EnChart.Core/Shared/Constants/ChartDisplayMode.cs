namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 해도 주/야간 표시 모드
/// </summary>
public enum ChartDisplayMode : uint
{
    /// <summary>
    /// The underlying type is uint, unlike the short-based chart enums, so casts must use the
    /// matching type.
    /// </summary>
    Day = 0,
    Dusk = 1,
    Night = 2,
}
