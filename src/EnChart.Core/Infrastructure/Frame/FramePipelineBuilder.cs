using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Frame.Handlers;

namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// FramePipeline 빌더 (동기)
/// 
/// 주의: 기본적으로 동기 파이프라인을 생성합니다.
/// Production 환경에서는 AsyncFramePipeline을 직접 생성하세요:
/// 
/// var asyncPipeline = new AsyncFramePipeline(context);
/// asyncPipeline.AddHandler(new FrameDispatcherHandler(dispatcher));
/// asyncPipeline.Start();
/// </summary>
public class FramePipelineBuilder(IChartContext context) {
    private readonly IChartContext _context = context ?? throw new ArgumentNullException(nameof(context));
    /// <summary>
    /// Stores factories rather than instances, so each Build call produces its own handler list.
    /// </summary>
    private readonly List<Func<IFrameHandler>> _handlerFactories = [];

    /// <summary>
    /// IFrameDispatcher를 설정
    /// </summary>
    public FramePipelineBuilder SendToDispatcher(IFrameDispatcher dispatcher) {
        // The dispatcher is captured here and wrapped in a new FrameDispatcherHandler on every
        // Build. A null dispatcher throws only at Build time.
        _handlerFactories.Add(() => new FrameDispatcherHandler(dispatcher));
        return this;
    }

    /// <summary>
    /// 커스텀 Handler 추가
    /// </summary>
    public FramePipelineBuilder AddHandler(IFrameHandler handler) {
        // The same instance is returned every time. Building twice puts this one handler into both
        // pipelines.
        _handlerFactories.Add(() => handler);
        return this;
    }

    /// <summary>
    /// 커스텀 Handler Factory 추가 (새 인스턴스 생성)
    /// </summary>
    public FramePipelineBuilder AddHandler(Func<IFrameHandler> handlerFactory) {
        // Use this overload when each built pipeline needs its own handler instance.
        _handlerFactories.Add(handlerFactory);
        return this;
    }

    /// <summary>
    /// 파이프라인 빌드 (동기)
    /// </summary>
    public IFramePipeline Build() {
        var pipeline = new FramePipeline(_context);

        // Handlers are added to the pipeline in the order they were registered. That order sets
        // the order of the chain.
        foreach (var factory in _handlerFactories) {
            var handler = factory();
            pipeline.AddHandler(handler);
        }

        return pipeline;
    }

    /// <summary>
    /// 파이프라인 빌드 및 시작
    /// </summary>
    public IFramePipeline BuildAndStart() {
        var pipeline = Build();
        // Start is called only after every handler has been added.
        pipeline.Start();
        return pipeline;
    }
}
