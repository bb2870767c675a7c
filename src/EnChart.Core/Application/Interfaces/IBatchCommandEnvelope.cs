namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Batch command envelope - contains multiple commands to be executed atomically
/// </summary>
public interface IBatchCommandEnvelope : ICommandEnvelope
{
    /// <summary>
    /// Gets the commands to execute
    /// </summary>
    IChartCommand[] Commands { get; }

    /// <summary>
    /// Gets the count of commands in this batch
    /// </summary>
    int Count { get; }
}
