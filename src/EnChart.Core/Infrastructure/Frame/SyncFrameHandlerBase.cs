namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// 동기 프레임 핸들러 베이스 클래스
///
/// 사용 시나리오:
/// - 빠른 동기 작업만 수행: 포맷 변환, 이미지 복사, 필터링 등
/// - 비동기 작업 필요 시 FrameHandlerBase 사용
///
/// 주의: 대용량 프레임(8MB) 처리 시 LOH 할당으로 인한 Gen 2 GC 압력을
/// 방지하기 위해 Task.Run() 사용을 최소화하십시오.
///
/// 장점:
/// - 더 간단한 코드 (async/await 불필요)
/// - Process만 구현하면 됨
/// </summary>
public abstract class SyncFrameHandlerBase : IFrameHandler {
    public IFrameHandler? Next { get; set; }

    /// <summary>
    /// 프레임 핸들러 처리 (Logic Gate 패턴)
    ///
    /// 조건 체크(Synchronous Path First)는 HandleAsync 내부에서만 수행합니다.
    /// </summary>
    public async ValueTask HandleAsync(FrameContext context, CancellationToken ct = default) {
        // A token that is already cancelled skips this handler's Process and everything after it.
        // Cancellation that arrives during Process does not interrupt it; it only stops forwarding
        // to Next.
        if (ct.IsCancellationRequested)
            return;

        // Logic Gate: Next 유무와 관계없이 항상 수행 (현재 핸들러의 작업 보장)
        Process(context);

        // Chain 연결
        if (Next != null && !ct.IsCancellationRequested) {
            await Next.HandleAsync(context, ct);
        }
    }

    /// <summary>
    /// 동기 처리 (빠른 작업만 수행)
    /// 비동기 작업 필요 시 FrameHandlerBase 사용
    /// </summary>
    protected abstract void Process(FrameContext context);

    /// <summary>
    /// 리소스 정리 (기본: 동기)
    /// </summary>
    public virtual void Dispose() {
        GC.SuppressFinalize(this);
    }
}
