namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 차트 경계면 스타일
/// </summary>
public enum ChartBoundariesStyle : short
{
    /// <summary>
    /// Numbering starts at 1, so default(ChartBoundariesStyle), which is 0, names no member.
    /// </summary>
    Plain = 1,
    Symbolized = 2,
}
