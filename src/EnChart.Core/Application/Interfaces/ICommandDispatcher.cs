using System.Threading;
using System.Threading.Tasks;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Command dispatcher interface - manages routing commands to chart instances
/// Provides async channel-based queuing for command distribution
/// </summary>
public interface ICommandDispatcher : IDisposable
{
    /// <summary>
    /// Stop the dispatcher - completes the async channels
    /// </summary>
    void Stop();

    /// <summary>
    /// Asynchronously enqueue a command envelope for processing
    /// </summary>
    /// <param name="envelope">The command envelope to dispatch</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>ValueTask indicating completion or failure</returns>
    ValueTask EnqueueAsync(ICommandEnvelope envelope, CancellationToken ct = default);
}
