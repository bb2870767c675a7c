using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Manager;

/// <summary>
/// 全選択解除コマンド
/// 選択中のオブジェクトをすべて解除する。
/// </summary>
public record SelectAllClear : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        public const string DeleteFlag = "delete";
    }

    /// <summary>
    /// 削除フラグ
    /// 指定がない場合はfalseとして扱う。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.DeleteFlag)]
    public bool? Delete { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // An absent or null "delete" key becomes false; only an explicit true is passed on as
        // true.
        context.LayerMgr.SelectAllClear(Delete ?? false);
    }
}
