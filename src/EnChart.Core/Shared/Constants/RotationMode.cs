namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 회전 모드 (RotationMode enum, ENC_Intrerface.h:219-224)
/// </summary>
public enum RotationMode : uint
{
    None = 0,
    Heading,
    Course,
}
