namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 궤적 표시 모드 (ENC_API.h)
/// </summary>
public enum TrackViewMode : short
{
    Point = 0,
    Line = 1,
    PointLine = 2,
}
