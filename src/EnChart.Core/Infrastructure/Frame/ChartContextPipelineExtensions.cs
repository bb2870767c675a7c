using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// IChartContext 확장 메서드
/// </summary>
public static class ChartContextPipelineExtensions {
    /// <summary>
    /// FramePipeline 빌더 생성 (동기)
    /// </summary>
    public static FramePipelineBuilder CreatePipelineBuilder(this IChartContext context) {
        // Throws ArgumentNullException when context is null, because the builder constructor
        // rejects a null context.
        return new FramePipelineBuilder(context);
    }
}
