using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Chart command: executed against a chart instance by the command dispatcher
/// </summary>
public interface IChartCommand
{
	string InstanceKey { get; set; }

	long Timestamp { get; set; }

	/// <summary>Broadcast to every chart instance with the same instance key</summary>
	bool Shared { get; set; }

	void Execute(IChartContext context);

	/// <summary>
	/// The dispatcher calls this method, not Execute.
	/// </summary>
	ValueTask ExecuteAsync(IChartContext context);

	/// <summary>Whether queued commands with the same <see cref="CoalesceKey"/> may be merged into the latest one</summary>
	bool CanCoalesce { get; }

	/// <summary>
	/// Queued commands sharing this key replace one another, and only the most recent one runs.
	/// </summary>
	string CoalesceKey { get; }
}
