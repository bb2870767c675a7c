using System.Buffers;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading.Channels;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Infrastructure.Frame.Handlers;

namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// 비동기 프레임 파이프라인
/// 
/// Channel 기반 비동기 처리:
/// - BoundedChannel로 Backpressure 처리 (Native 스레드 차단 방지)
/// - 별도 스레드에서 FrameContext 처리
/// - Handler Chain을 통한 순차 처리
/// - FrameContext.Dispose로 메모리 반환
/// 
/// 스레드 모델:
/// - Native 스레드: BitmapEventArgs → FrameContext 복사 → TryWrite (논블로킹)
/// - Background Task: Channel에서 읽기 → Handler Chain 처리
/// </summary>
public class AsyncFramePipeline : IFramePipeline {
    #region Fields

    private static readonly ArrayPool<byte> Pool = ArrayPool<byte>.Shared;

    private readonly IChartContext _context;
    private readonly Channel<FrameContext> _channel;
    private readonly List<IFrameHandler> _handlers = [];
    /// <summary>
    /// Cancelled only in Dispose, so Stop leaves the reading task alive for a later Start.
    /// </summary>
    private readonly CancellationTokenSource _cts = new();

    private IFrameHandler? _firstHandler;
    private Task? _processingTask;
    /// <summary>
    /// Interlocked.Increment returns the new value, so the first frame gets sequence 1.
    /// </summary>
    private long _sequence;
    private bool _isRunning;
    private bool _disposed;

    private long _framesEnqueued;
    private long _framesProcessed;
    private long _framesDropped;

    #endregion

    #region Properties

    public bool IsRunning => _isRunning;

    /// <summary>
    /// 큐에 추가된 프레임 수
    /// </summary>
    public long FramesEnqueued => Interlocked.Read(ref _framesEnqueued);

    /// <summary>
    /// Handler Chain 처리가 완료된 프레임 수
    /// </summary>
    public long FramesProcessed => Interlocked.Read(ref _framesProcessed);

    /// <summary>
    /// 드롭된 프레임 수
    /// </summary>
    public long FramesDropped => Interlocked.Read(ref _framesDropped);

    #endregion

    #region Constructor

    /// <summary>
    /// 지정된 컨텍스트와 용량으로 AsyncFramePipeline을 초기화합니다.
    /// </summary>
    /// <param name="context">차트 컨텍스트</param>
    /// <param name="capacity">Channel 용량 (기본값: 2루프, 240fps 기준 8ms)</param>
    public AsyncFramePipeline(IChartContext context, int capacity = 2) {
        // BoundedChannelOptions rejects a capacity below 1.
        _context = context ?? throw new ArgumentNullException(nameof(context));

        // BoundedChannel: 240fps 기준 capacity=2는 8ms, capacity=16은 약 67ms
        _channel = Channel.CreateBounded<FrameContext>(new BoundedChannelOptions(capacity) {
            FullMode = BoundedChannelFullMode.DropOldest,  // 큐가 가득 차면 오래된 프레임 드롭 (최신 데이터 우선)
            SingleReader = true,      // Background Task만 읽음
            SingleWriter = true,      // Native 콜백 스레드만 씀
            AllowSynchronousContinuations = false  // async/await 패턴 사용
        }, dropped => {
            // 밀려난 오래된 프레임: 메모리 반환 후 드롭으로 집계
            dropped.Dispose();
            // Runs for the frame evicted by DropOldest; nothing else holds it, so its buffer is
            // returned here.
            Interlocked.Increment(ref _framesDropped);
        });
    }

    #endregion

    #region Public Methods

    public IFramePipeline AddHandler(IFrameHandler handler) {
        // The chain is read from the native thread without locking, so it may only change while
        // stopped.
        if (_isRunning) {
            throw new InvalidOperationException("Cannot add handler while pipeline is running");
        }

        if (handler == null) {
            throw new ArgumentNullException(nameof(handler));
        }

        _handlers.Add(handler);

        // Chain 연결
        if (_handlers.Count > 1) {
            // Links the previous tail to the new handler; the order of AddHandler calls is the
            // processing order.
            _handlers[^2].Next = handler;
        }

        _firstHandler = _handlers.Count > 0 ? _handlers[0] : null;

        return this;
    }

    public void Start() {
        if (_disposed)
            throw new ObjectDisposedException(nameof(AsyncFramePipeline));

        if (_isRunning)
            return;

        // 처리 Task 시작 (Stop 후 재시작 시에는 기존 Task가 계속 읽음)
        _processingTask ??= ProcessChannelAsync(_cts.Token);

        // BitmapUpdated 이벤트 구독
        _context.BitmapUpdated += OnBitmapUpdated;
        // Set after subscribing; frames that arrive before this line fail the _isRunning check and
        // are skipped.
        _isRunning = true;
    }

    public void Stop() {
        if (!_isRunning)
            return;

        _context.BitmapUpdated -= OnBitmapUpdated;

        // Frames already queued are still processed by the reading task after Stop.
        _isRunning = false;
    }

    #endregion

    #region Event Handler (Timing-Critical)

    /// <summary>
    /// BitmapUpdated 이벤트 핸들러 (Native 스레드에서 호출)
    /// 
    /// 주의: 이 메서드는 Native 스레드에서 실행됩니다
    /// - BitmapEventArgs 데이터를 FrameContext에 ArrayPool 기반 버퍼에 복사 (성능 최적화)
    /// - Channel에 TryWrite() 시도 (논블로킹)
    /// - 쓰기 실패 시: 프레임 스킵하고 메모리 반환
    /// </summary>
    private void OnBitmapUpdated(object? sender, Domain.Events.BitmapEventArgs args) {
        if (args == null || _firstHandler == null || !_isRunning)
            return;

        try {
            // 시퀀스 번호 증가
            long sequence = Interlocked.Increment(ref _sequence);

            // BitmapEventArgs에서 FrameContext로 데이터 복사
            // ArrayPool을 사용하여 GC Gen2 유발 방지
            FrameContext context = CopyFrameToContext(args, sequence);

            // Channel에 쓰기 시도 (논블로킹, Backpressure 처리)
            if (_channel.Writer.TryWrite(context)) {
                // With DropOldest, TryWrite succeeds even on a full channel; it fails only once
                // the writer is completed.
                Interlocked.Increment(ref _framesEnqueued);
            } else {
                // 쓰기 실패 시 프레임 드롭
                context.Dispose();
                Interlocked.Increment(ref _framesDropped);
            }
        } catch {
            // Native 스레드로 예외 전파 방지, 드롭으로 집계
            Interlocked.Increment(ref _framesDropped);
        }
    }

    /// <summary>
    /// BitmapEventArgs를 FrameContext로 복사 (ArrayPool 사용)
    /// </summary>
    /// <remarks>ArrayPool을 사용하여 GC Gen2 유발 방지</remarks>
    private static FrameContext CopyFrameToContext(Domain.Events.BitmapEventArgs args, long sequence) {
        // ArrayPool에서 버퍼 대여
        byte[] buffer = Pool.Rent(args.DataLength);

        // BitmapEventArgs의 Data 포인터에서 읽기 (fixed 불필요, Marshal.Copy 사용)
        Marshal.Copy(args.Data, buffer, 0, args.DataLength);

        // FrameContext에 ArrayPool 기반 버퍼 설정
        var context = new FrameContext {
            Width = args.Width,
            Height = args.Height,
            Stride = args.Stride > 0 ? args.Stride : args.Width * RenderingConstants.BYTES_PER_PIXEL_ARGB,
            Sequence = sequence,
            Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            Format = "bgra"
        };

        // The context now owns the rented buffer and returns it on Dispose.
        context.SetPooledBuffer(buffer, args.DataLength);

        return context;
    }

    #endregion

    #region Channel Processing (Async)

    /// <summary>
    /// 별도 Task에서 Channel 처리
    /// 
    /// - Channel에서 FrameContext 읽기
    /// - Handler Chain 실행
    /// - FrameContext.Dispose로 메모리 반환
    /// 
    /// 이 Task는 Native 스레드와 독립적으로 실행됩니다
    /// </summary>
    private async Task ProcessChannelAsync(CancellationToken ct) {
        try {
            await foreach (FrameContext context in _channel.Reader.ReadAllAsync(ct)) {
                try {
                    // Handler Chain 처리
                    if (_firstHandler != null) {
                        await _firstHandler.HandleAsync(context, ct);
                    }

                    // Counted only after the whole chain has been awaited for this frame.
                    Interlocked.Increment(ref _framesProcessed);
                    continue;
                }
                catch (OperationCanceledException) {
                    // The finally below still disposes the frame being handled.
                    break;
                }
                catch {
                    // 예외 발생 프레임은 드롭으로 집계하고 계속 처리
                    Interlocked.Increment(ref _framesDropped);
                    continue;
                }
                finally {
                    // FrameContext 메모리 반환
                    context.Dispose();
                }
            }
        }
        catch (OperationCanceledException) {
            // 정상 종료
        }
    }

    #endregion

    #region IDisposable

    public void Dispose() {
        if (_disposed)
            return;

        // Unsubscribe first so no new frame is written after the writer completes.
        Stop();

        // Channel 완료 (Backpressure 해제)
        _channel.Writer.TryComplete();

        // Cancellation
        _cts.Cancel();

        // Drain remaining items in channel
        while (_channel.Reader.TryRead(out var context)) {
            context.Dispose();
        }

        // 처리 Task 대기
        try {
            // Waits at most one second; any exception from the task is swallowed.
            _processingTask?.Wait(TimeSpan.FromSeconds(1));
        }
        catch { }

        // Handler 정리
        foreach (var handler in _handlers) {
            handler.Dispose();
        }
        _handlers.Clear();

        _firstHandler = null;
        // Disposed only after the wait, since the task observes its token.
        _cts.Dispose();

        _disposed = true;
        GC.SuppressFinalize(this);
    }

    #endregion
}
