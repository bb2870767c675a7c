namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// Engine pipeline interface
/// </summary>
public interface IFramePipeline : IDisposable
{
    IFramePipeline AddHandler(IFrameHandler handler);
    void Start();
    void Stop();
    bool IsRunning { get; }
}
