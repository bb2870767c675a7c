namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 해도 그래픽 스타일
/// </summary>
public enum ChartGraphicsStyle : short
{
    /// <summary>
    /// Numbering starts at 3 to match ChartDisplayType.Simplified and PaperChart, so 0 names no
    /// member.
    /// </summary>
    Simplified = 3,
    PaperChart = 4,
}
