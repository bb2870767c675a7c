namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 뷰어 모드 (ViewMode enum, ENC_Intrerface.h:316-321)
/// </summary>
public enum ViewMode : short
{
    None = 0,
    Ownship,
    Track,
}
