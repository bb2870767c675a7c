namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 객체 검색 모드 (ENC_API.h)
/// </summary>
public enum FindMode : short
{
    ID = 0,
    Point = 1,
    Rect = 2,
}
