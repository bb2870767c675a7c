using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Instance registry interface - manages chart instance registration
/// </summary>
public interface IInstanceRegistry
{
	/// <summary>
	/// Register a chart instance with its ID
	/// </summary>
	/// <param name="instanceId">Unique instance identifier</param>
	/// <param name="context">Chart context instance</param>
	void RegisterInstance(Guid instanceId, IChartContext context);

	/// <summary>
	/// Unregister a chart instance
	/// </summary>
	/// <param name="instanceId">Instance identifier</param>
	void UnregisterInstance(Guid instanceId);

	/// <summary>
	/// Get all registered instance IDs
	/// </summary>
	/// <returns>Enumerable of instance IDs</returns>
	IEnumerable<Guid> GetAllInstanceIds();
}
