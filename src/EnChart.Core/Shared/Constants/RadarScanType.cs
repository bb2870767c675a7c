namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 레이더 스캔 타입 (원형/부채꼴)
/// </summary>
public enum RadarScanType : uint
{
    Sector = 0,
    Arc = 1,
}
