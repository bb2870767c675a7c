namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Single command envelope - contains a single command to be executed
/// </summary>
public interface ISingleCommandEnvelope : ICommandEnvelope
{
    /// <summary>
    /// Gets the command to execute
    /// </summary>
    IChartCommand Command { get; }
}
