namespace EnChart.Core.Shared.Constants;

/// <summary>
/// AIS/Radar indicator constants
/// </summary>
public enum Indicator : short
{
    Noset = 0,
    Set,
}
