using System.Collections.Generic;
using System.Threading;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Command source interface - broadcasts command envelopes to all subscribers
/// Implements producer-consumer pattern for event-driven command distribution
/// </summary>
public interface ICommandSource
{
	/// <summary>
	/// Subscribe to receive a stream of command envelopes
	/// </summary>
	/// <param name="cancellationToken">Token to stop the subscription</param>
	/// <returns>Async enumerable of command envelopes sent to the subscriber</returns>
	IAsyncEnumerable<ICommandEnvelope> SubscribeAsync(CancellationToken cancellationToken = default);
}
