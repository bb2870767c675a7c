using System.Threading;
using System.Threading.Tasks;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Command runner interface - consumes the command channel and executes commands
/// Runs as a background loop in the application service
/// </summary>
public interface ICommandRunner
{
	/// <summary>
	/// Run the async command processing loop
	/// Reads commands from the channel and dispatches them to the appropriate chart instances
	/// Processes async commands and returns results for async command execution
	/// </summary>
	/// <param name="ct">Cancellation token to stop the loop</param>
	/// <returns>Task representing the running loop</returns>
	Task RunAsync(CancellationToken ct = default);
}
