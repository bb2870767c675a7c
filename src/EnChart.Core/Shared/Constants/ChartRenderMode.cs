namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 차트 렌더링 모드
/// </summary>
public enum ChartRenderMode : uint
{
    Whole = 0,
    Tilemap = 1,
}
