using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Manager;

/// <summary>
/// イメージ保存フォルダ設定コマンド
/// </summary>
public record SetImageFolder : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        /// <summary>
        /// Folder goes to SetImageFolder unchanged, with no null or empty check; the "folder" key
        /// must be present because the property is required.
        /// </summary>
        public const string Folder = "folder";
    }

    /// <summary>
    /// ファイル保存フォルダ
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Folder)]
    public required string Folder { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context) => context.LayerMgr.SetImageFolder(Folder);
}
