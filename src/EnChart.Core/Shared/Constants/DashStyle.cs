namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 대시 스타일 (ENC_API.h)
/// </summary>
public enum DashStyle : short
{
    DashDash = 0,
    DotDot = 1,
    DashDot = 2,
    DashDotDot = 3,
}
