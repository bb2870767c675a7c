namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Frame dispatcher interface - manages routing video frames to chart instances
/// Thread-safe single-slot queue with overwrite semantics (latest frame only)
/// </summary>
public interface IFrameDispatcher : IDisposable
{
	/// <summary>
	/// Thread-safe frame setting from decoder (single-producer)
	/// Overwrites any pending frame (latest frame only)
	/// </summary>
	/// <param name="envelope">The frame envelope to enqueue</param>
	void SetFrame(IFrameEnvelope envelope);
}
