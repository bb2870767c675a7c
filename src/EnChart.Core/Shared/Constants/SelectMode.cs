namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 선택 모드 (SelectMode enum, ENC_Intrerface.h:291-297)
/// </summary>
public enum SelectMode : short
{
    ID = 0,
    Point,
    Rect,
}
