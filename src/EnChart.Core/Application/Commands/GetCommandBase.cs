/*
 * Base records for commands that compute a result, in a generic form and an object-returning form,
 * each carrying a resultKey from JSON. Both route the plain Execute to ExecuteWithResult.
 */
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands;

/// <summary>
/// 結果を返すGetコマンドの基底。IChartCommandを継承。
/// </summary>
public abstract record GetCommandBase<TResult> : CommandBase
{
    [JsonPropertyName("resultKey")]
    public string ResultKey { get; set; } = string.Empty;

    public override void Execute(Domain.Interfaces.IChartContext context)
    {
        // The computed value is discarded here, so callers needing it must call ExecuteWithResult
        // directly.
        ExecuteWithResult(context);
    }

    public abstract TResult ExecuteWithResult(Domain.Interfaces.IChartContext context);
}

/// <summary>
/// 非ジェネリック版。CommandHandlerRegistryで使用する。
/// </summary>
public abstract record GetCommandBase : CommandBase
{
    [JsonPropertyName("resultKey")]
    public string ResultKey { get; set; } = string.Empty;

    public override void Execute(Domain.Interfaces.IChartContext context)
    {
        ExecuteWithResult(context);
    }

    public abstract object ExecuteWithResult(Domain.Interfaces.IChartContext context);
}
