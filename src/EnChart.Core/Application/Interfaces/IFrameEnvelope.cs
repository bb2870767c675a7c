using EnChart.Core.Infrastructure.Frame;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Frame envelope - carries encoded frame data across Native code boundaries
/// </summary>
public interface IFrameEnvelope
{
	/// <summary>
	/// Gets the frame context containing frame data and callback
	/// </summary>
	FrameContext Context { get; }
}
