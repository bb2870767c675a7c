namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 회전 상속 모드 (ENC_Base.h)
/// </summary>
public enum RotationInheritMode : int
{
    None,
    PositionOnly,
    Full,
}
