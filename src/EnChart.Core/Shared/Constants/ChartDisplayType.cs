namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 해도 표시 타입
/// </summary>
public enum ChartDisplayType : short
{
    None = 0,
    /// <summary>
    /// Values 1 and 2 equal ChartBoundariesStyle's Plain and Symbolized; values 3 and 4 equal
    /// ChartGraphicsStyle's.
    /// </summary>
    PlainBoundaries = 1,
    SymbolizedBoundaries = 2,
    Simplified = 3,
    PaperChart = 4,
}
