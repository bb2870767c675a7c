using System.Threading.Channels;

namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// Single pipeline-stage handler
/// Responsibility: SimpleKernel in chart engine = chart rendering
/// </summary>
public interface IFrameHandler : IDisposable
{
    IFrameHandler? Next { get; set; }
    ValueTask HandleAsync(FrameContext context, CancellationToken ct = default);
}
