namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Distance/Area calculation type definitions.
/// </summary>
public enum CalcType : short
{
    /// <summary>
    /// These explicit short values are the numbers stored or passed, so keep them stable.
    /// </summary>
    Line = 0,
    RectArea = 1,
    CircleArea = 2,
}
