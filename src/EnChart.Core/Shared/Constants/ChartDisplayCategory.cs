namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 해도 표시 카테고리
/// </summary>
public enum ChartDisplayCategory : short
{
    Base = 0,
    Standard = 1,
    Other = 2,
    /// <summary>
    /// All is a plain value of 3, not a flags combination, because the enum has no Flags attribute.
    /// </summary>
    All = 3,
}
