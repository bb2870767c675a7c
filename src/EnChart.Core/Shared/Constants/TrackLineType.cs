namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 항적 라인 타입 (ENC_API.h)
/// </summary>
public enum TrackLineType : short
{
    Vector = 0,
    Speed = 1,
}
