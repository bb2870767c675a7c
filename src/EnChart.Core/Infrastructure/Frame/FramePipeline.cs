/*
 * Subscribes to the chart context's BitmapUpdated event while running. For each bitmap it copies
 * the pixels into a pooled FrameContext with a rising sequence number and passes it to a linked
 * chain of handlers. AddHandler links each new handler as the Next of the previous one, and only
 * the first handler is called directly. Frame processing begins on the event's thread and is not
 * awaited. The FrameContext is disposed once the chain finishes or throws.
 */
using System.Buffers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// 동기 프레임 파이프라인 (Backward Compatibility)
/// 
/// Native 스레드에서 직접 처리합니다.
/// Production 환경에서는 AsyncFramePipeline 사용을 권장합니다.
/// </summary>
public class FramePipeline : IFramePipeline {
    #region Fields

    private readonly IChartContext _context;
    private readonly List<IFrameHandler> _handlers = [];

    private IFrameHandler? _firstHandler;
    private long _sequence;
    private bool _isRunning;
    private bool _disposed;

    #endregion

    #region Properties

    public bool IsRunning => _isRunning;

    #endregion

    #region Constructor

    public FramePipeline(IChartContext context) {
        _context = context ?? throw new ArgumentNullException(nameof(context));
    }

    #endregion

    #region Public Methods

    public IFramePipeline AddHandler(IFrameHandler handler) {
        if (_isRunning) {
            throw new InvalidOperationException("Cannot add handler while pipeline is running");
        }

        if (handler == null) {
            throw new ArgumentNullException(nameof(handler));
        }

        _handlers.Add(handler);

        // Chain 연결
        if (_handlers.Count > 1) {
            // With A and B added, adding C sets B.Next to C, giving the chain A→B→C.
            _handlers[^2].Next = handler;
        }

        _firstHandler = _handlers.Count > 0 ? _handlers[0] : null;

        return this;
    }

    public void Start() {
        if (_disposed)
            throw new ObjectDisposedException(nameof(FramePipeline));

        // A second Start returns here, so the event is never subscribed twice.
        if (_isRunning)
            return;

        // BitmapUpdated 이벤트 구독
        _context.BitmapUpdated += OnBitmapUpdated;
        _isRunning = true;
    }

    public void Stop() {
        if (!_isRunning)
            return;

        _context.BitmapUpdated -= OnBitmapUpdated;
        _isRunning = false;
    }

    #endregion

    #region Event Handler

    private void OnBitmapUpdated(object? sender, Domain.Events.BitmapEventArgs args) {
        // With no handlers, no FrameContext is created and no pool buffer is rented.
        if (args == null || _firstHandler == null)
            return;

        // FrameContext 생성
        long sequence = Interlocked.Increment(ref _sequence);
        // The increment makes sequences start at 1. The rented buffer is returned in
        // ProcessFrameAsync's finally block.
        FrameContext context = FrameContext.FromBitmapEventArgs(args, sequence);
        // Handler Chain 실행 (Fire-and-forget)
        ProcessFrameAsync(context);
    }

    private async Task ProcessFrameAsync(FrameContext context) {
        try {
            if (_firstHandler != null) {
                await _firstHandler.HandleAsync(context);
            }
            return;
        }
        catch (Exception ex) {
            // The exception is logged with the frame's sequence and then swallowed.
            Console.Error.WriteLine($"[FramePipeline] Frame {context.Sequence} failed in a handler: {ex.Message}");
            return;
        }
        finally {
            // FrameContext 메모리 반환
            context.Dispose();
        }
    }

    #endregion

    #region IDisposable

    public void Dispose() {
        if (_disposed)
            return;

        // Unsubscribing first stops new frames from starting while the handlers are being
        // disposed.
        Stop();

        // Handler 정리
        foreach (var handler in _handlers) {
            handler.Dispose();
        }
        _handlers.Clear();

        _firstHandler = null;

        _disposed = true;
        GC.SuppressFinalize(this);
    }

    #endregion
}
