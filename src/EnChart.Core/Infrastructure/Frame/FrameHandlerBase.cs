namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// 프레임 핸들러 베이스 클래스
/// 
/// 주의: 대용량 프레임(8MB) 처리 시 LOH 할당으로 인한 Gen 2 GC 압력을
/// 방지하기 위해 Task.Run() 사용을 최소화합니다.
/// 
/// 주요 원칙:
/// 1. Synchronous Path First - 조건 체크는 동기 처리 (HandleAsync 내부)
/// 2. Allocate Less - Pool 사용
/// 3. Sync/Async 구분 - SyncFrameHandlerBase / FrameHandlerBase
/// </summary>
public abstract class FrameHandlerBase : IFrameHandler {
    public IFrameHandler? Next { get; set; }

    /// <summary>
    /// 프레임 핸들러 처리 (Virtual Dispatch)
    ///
    /// 조건 체크(Synchronous Path First)는 HandleAsync 내부에서만 수행합니다.
    /// </summary>
    public async ValueTask HandleAsync(FrameContext context, CancellationToken ct = default) {
        // A token cancelled before entry skips this handler and every handler after it.
        if (ct.IsCancellationRequested)
            return;

        // Logic Gate: Next 유무와 관계없이 항상 수행 (현재 핸들러의 작업 보장)
        await ProcessAsync(context, ct);

        // Chain 연결
        if (Next != null && !ct.IsCancellationRequested) {
            // Next is reached only when this handler's ProcessAsync finished and the token is
            // still not cancelled. A cancel raised during ProcessAsync stops the chain here.
            await Next.HandleAsync(context, ct);
        }
    }

    /// <summary>
    /// 비동기 처리 (I/O 작업, 비동기 서비스 호출)
    /// </summary>
    protected abstract ValueTask ProcessAsync(FrameContext context, CancellationToken ct);

    /// <summary>
    /// 리소스 정리 (기본: 동기)
    /// </summary>
    public virtual void Dispose() {
        // The base class holds no unmanaged state of its own. Overrides that release resources
        // should still suppress finalization.
        GC.SuppressFinalize(this);
    }
}
