using EnChart.Core.Application.Interfaces;

namespace EnChart.Core.Application.Models;

/// <summary>
/// バッチコマンドのエンベロープ（パーティション伝播用）
/// 複数のコマンドをまとめて送信
/// </summary>
public readonly record struct BatchCommandEnvelope(
    IChartCommand[] Commands,
    long Timestamp) : IBatchCommandEnvelope
{
    /// <summary>バッチエンベロープであることを示す</summary>
    public bool IsBatch => true;

    /// <summary>バッチ内のコマンド数</summary>
    public int Count => Commands?.Length ?? 0;

    /// <summary>
    /// バッチエンベロープを作成
    /// </summary>
    public static BatchCommandEnvelope Create(IChartCommand[] commands) =>
        new(commands, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
}
