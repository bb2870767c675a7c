/*
 * Abstract base record for chart commands, holding the target instanceKey, a creation timestamp
 * and a broadcast flag, all under their JSON names. It adapts the synchronous Execute to the async
 * interface method. Coalescing is off by default.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands;

/// <summary>
/// IChartCommandのレコードベース実装。
/// </summary>
public abstract record CommandBase : IChartCommand
{
    [JsonPropertyName("instanceKey")]
    public string InstanceKey { get; set; } = null!;

    [JsonPropertyName("timestamp")]
    public long Timestamp { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>
    /// true時は同一instanceKeyの全IChartInstanceにブロードキャストする
    /// (ローカル・リモート両方のインスタンスに送信される)。
    /// </summary>
    [JsonPropertyName("shared")]
    public bool Shared { get; set; }

    public abstract void Execute(IChartContext context);

    public ValueTask ExecuteAsync(IChartContext context)
    {
        // Execute runs synchronously, so an exception it throws escapes ExecuteAsync directly
        // rather than as a faulted task.
        Execute(context);
        return ValueTask.CompletedTask;
    }

    public virtual bool CanCoalesce => false;

    /// <summary>
    /// For example, InstanceKey "chart1" on a MoveLL gives "chart1:MoveLL".
    /// </summary>
    public virtual string CoalesceKey => $"{InstanceKey}:{GetType().Name}";
}
