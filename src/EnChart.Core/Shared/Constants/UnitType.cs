namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 측정 단위 (UnitType enum, ENC_Base.h:86-94)
/// </summary>
public enum UnitType : short
{
    M = 0,
    Km = 1,
    NM = 2,
    DM = 3,
    MI = 4,
    YD = 5,
    YDs = 6,
    Pixel = 7,
}
