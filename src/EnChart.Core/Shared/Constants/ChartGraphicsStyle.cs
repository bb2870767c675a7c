namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 해도 그래픽 스타일 (_EnEncGraphicsStylec.C.G.LS)
/// </summary>
public enum ChartGraphicsStyle : short
{
    Simplified = 3,
    PaperChart = 4,
}
