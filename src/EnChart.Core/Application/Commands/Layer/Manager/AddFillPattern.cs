/*
 * Asks the layer manager to load a fill pattern file, whose name is read from the JSON key
 * "fileName".
 */
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Manager;

/// <summary>
/// パターンファイル読み込み命令
/// </summary>
public record AddFillPattern : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        /// <summary>
        /// This key name is the one the FileName property is deserialized from.
        /// </summary>
        public const string FileName = "fileName";
    }

    /// <summary>
    /// パターンファイル名
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.FileName)]
    public required string FileName { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // ファイル名が設定されている場合は、パターンファイルを読み込む
        if (!string.IsNullOrEmpty(FileName))
        {
            // The call is made only for a non-null, non-empty name, so a missing or blank
            // "fileName" leaves the layer manager untouched.
            context.LayerMgr.AddFillPattern(FileName);
        }
    }
}
