/*
 * Keeps one latest-frame slot that SetFrame overwrites atomically, while readers either peek at
 * the frame or take it; every frame handed in is counted.
 */
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Frame;

namespace EnChart.Core.Application.Services;

/// <summary>
/// 轻量帧调度器：只保留最新已编码的 RGBA 帧。
/// 不阻塞、不等待、不共享、不持有 GL 上下文。
/// </summary>
public sealed class FrameDispatcher : IFrameDispatcher, IDisposable, IFrameReader
{
    private readonly IChartContext _context;
    private EncodedFrame? _latestFrame;
    private long _framesReceived;
    private bool _disposed;

    public FrameDispatcher(IChartContext context)
    {
        _context = context ?? throw new ArgumentNullException(nameof(context));
    }

    public long FramesReceived => Interlocked.Read(ref _framesReceived);
    public IChartContext Context => _context;

    public void SetFrame(IFrameEnvelope envelope)
    {
        Interlocked.Increment(ref _framesReceived);

        // Tries the no-copy conversion first and uses the copying conversion only when it returns
        // null.
        var nextFrame = EncodedFrame.FromContextNoCopy(envelope.Context)
            ?? EncodedFrame.FromContext(envelope.Context);

        // 被替换的帧可能仍在 GetLatestFrame 的读取方手中：不在此释放，交给 GC
        Interlocked.Exchange(ref _latestFrame, nextFrame);
    }

    public EncodedFrame? GetLatestFrame()
    {
        // A CompareExchange with null for both values never changes the slot, so it works as an
        // atomic read.
        return Interlocked.CompareExchange(ref _latestFrame, null, null);
    }

    public EncodedFrame? TakeLatestFrame()
    {
        // Empties the slot, so later peeks return null until the next SetFrame.
        return Interlocked.Exchange(ref _latestFrame, null);
    }

    public void Dispose()
    {
        if (_disposed)
            return;

        _disposed = true;
        var frame = Interlocked.Exchange(ref _latestFrame, null);
        // Disposes only the frame still in the slot; frames already replaced or taken are not
        // disposed here.
        frame?.Dispose();
    }
}
