using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Manager;

/// <summary>
/// SXF記号ファイル読み込みコマンド
/// </summary>
public record LoadSymbol : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        public const string SymbolFile = "symbolFile";
    }

    /// <summary>
    /// SXFシンボルファイルのファイル名
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.SymbolFile)]
    public required string SymbolFile { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // Unlike AddFillPattern, there is no null or empty check here; SymbolFile goes to
        // LoadSymbol as given.
        context.LayerMgr.LoadSymbol(SymbolFile);
    }
}
