namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 그리기 스타일 (ENC_API.h)
/// </summary>
public enum DrawStyle : short
{
    None = 0,
    Inner = 1,
    User = 2,
}
