namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Input device constants
/// </summary>
public static class InputConstants
{
    /// <summary>Standard mouse wheel delta value</summary>
    public const int STANDARD_WHEEL_DELTA = 120;
}
