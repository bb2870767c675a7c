using EnChart.Core.Infrastructure.Frame;

namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Frame reader interface - read encoded video frames from Native code
/// </summary>
public interface IFrameReader
{
    /// <summary>
    /// Gets the latest encoded frame without removing it
    /// </summary>
    /// <returns>Encoded frame with BGRA pixel data, or null if no frame available</returns>
    EncodedFrame? GetLatestFrame();

    /// <summary>
    /// Gets and removes the latest encoded frame
    /// </summary>
    /// <returns>Encoded frame with BGRA pixel data, or null if no frame available</returns>
    EncodedFrame? TakeLatestFrame();

    /// <summary>
    /// Gets the number of frames received
    /// </summary>
    long FramesReceived { get; }
}
