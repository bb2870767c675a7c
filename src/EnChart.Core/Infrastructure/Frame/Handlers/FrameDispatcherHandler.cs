using EnChart.Core.Application.Interfaces;
using EnChart.Core.Application.Models;

namespace EnChart.Core.Infrastructure.Frame.Handlers;

/// <summary>
/// FrameContext를 IFrameDispatcher로 전송하는 Handler
/// 
/// 동기 처리: FrameContext를 FrameEnvelope로 감싸 IFrameDispatcher에 전달
/// </summary>
public sealed class FrameDispatcherHandler(IFrameDispatcher dispatcher) : SyncFrameHandlerBase {
    private readonly IFrameDispatcher _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

    protected override void Process(FrameContext context) {
        // Each frame gets a new FrameEnvelope around the same FrameContext. The context itself is
        // passed on without being copied.
        _dispatcher.SetFrame(new FrameEnvelope(context));
    }
}
