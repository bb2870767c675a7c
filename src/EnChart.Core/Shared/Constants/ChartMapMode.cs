namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 지도 모드 (_MapMode) - Normal(일반), Tile(타일맵)
/// </summary>
public enum ChartMapMode : short
{
    Normal = 0,
    Tile = 1,
}
