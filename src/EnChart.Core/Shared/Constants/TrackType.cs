namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 궤적 종류 (ENC_Overlay.h)
/// </summary>
public enum TrackType : short
{
    Surface = 0,
    Subsurface = 1,
    Air = 2,
    Land = 3,
    AIS = 4,
    Missile = 5,
    Torpedo = 6,
    Unidentified = 15, // 알 수 없음
}
