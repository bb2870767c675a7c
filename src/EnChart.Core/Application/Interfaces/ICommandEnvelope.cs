namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Base command envelope - carries commands across the async channel
/// </summary>
public interface ICommandEnvelope
{
    /// <summary>
    /// Gets the timestamp when the envelope was created
    /// </summary>
    long Timestamp { get; }

    /// <summary>
    /// Gets whether this is a batch operation (false for single commands)
    /// </summary>
    bool IsBatch { get; }
}
