namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 심볼 표시 타입 (SymbolDisplayType enum, ENC_Base.h:107-113)
/// </summary>
public enum SymbolDisplayType : short
{
    Image = 0,
    _2525c = 1,
    NTDS = 2,
    Point = 3,
}
