/*
 * Registers a custom line pattern with the layer manager. The pattern comes from the JSON
 * "intervals" array, which alternates dash and gap lengths.
 */
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Manager;

/// <summary>
/// ラインパターン追加命令
/// カスタムパターンに対応した線分種別を持つ線の描画設定追加
/// </summary>
public record AddLinePattern : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        /// <summary>
        /// This key name is the one the Intervals property is deserialized from.
        /// </summary>
        public const string Intervals = "intervals";
    }
    /// <summary>
    /// 線の長さを表す値のリスト
    /// [線の長さ、空白の長さ、線の長さ、空白の長さ、...]の順で格納する。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Intervals)]
    public required float[] Intervals { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // ラインパターンを追加する
        if (Intervals != null && Intervals.Length > 0)
        {
            // Only a non-null, non-empty array is passed on. For example, [4, 2] is forwarded as
            // one dash of 4 followed by a gap of 4 and 2, while [] makes Execute return without a
            // call.
            context.LayerMgr.AddLinePattern(Intervals);
        }
    }
}
