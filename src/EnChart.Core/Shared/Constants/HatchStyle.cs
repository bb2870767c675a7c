namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 해치 스타일 (ENC_API.h)
/// </summary>
public enum HatchStyle : short
{
    Hor = 0,
    Ver = 1,
    Forward = 2,
    Backward = 3,
}
