namespace EnChart.Core.Domain.Entities;

/// <summary>
/// Instance health state - for tracking crash and recovery
/// </summary>
public enum InstanceState
{
	/// <summary>
	/// Being zero, Normal is the value of a default InstanceState.
	/// </summary>
	Normal = 0,
	Crashed,
	Recovering,
	Disposed
}
