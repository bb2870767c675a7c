namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 화면 위치 (ScreenPosition enum, ENC_Base.h:99-104)
/// </summary>
public enum ScreenPosition : short
{
    None = 0,
    LeftBottom,
    RightBottom,
    LeftTop,
    RightTop,
}
