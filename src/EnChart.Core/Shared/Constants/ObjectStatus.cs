namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 객체 표시 상태 (ENC_API.h)
/// </summary>
public enum ObjectStatus : short
{
    Hidden = 0,
    Visible = 1,
    NotFound = -1,
}
