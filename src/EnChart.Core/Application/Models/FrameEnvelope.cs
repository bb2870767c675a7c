using EnChart.Core.Application.Interfaces;
using EnChart.Core.Infrastructure.Frame;

namespace EnChart.Core.Application.Models;

/// <summary>
/// フレーム生成要求のエンベロープ（パーティション伝播用）
/// </summary>
public readonly record struct FrameEnvelope(
    FrameContext Context) : IFrameEnvelope;
