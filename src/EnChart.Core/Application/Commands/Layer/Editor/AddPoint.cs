/*
 * Adds a point, given in screen coordinates, to the editor of one layer. The command is read from
 * JSON with the keys "layerId" and "point". Execute asks the context for that layer's editor and
 * hands the point to it.
 */
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Layer.Editor;

/// <summary>
/// 点追加コマンド
/// 図面編集支援時に点を追加する
/// </summary>
public record AddPoint : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        /// <summary>
        /// These constants feed the JsonPropertyName attributes below, so changing a value changes
        /// the JSON keys this command reads.
        /// </summary>
        public const string Layer = "layerId";
        public const string Coordinate = "point";
    }

    /// <summary>
    /// レイヤーID
    /// 追加する点の対象レイヤの選択に使用する
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Layer)]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 座標
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Coordinate)]
    public required ScreenPoint Point { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // レイヤー用エディタを取得する
        IChartLayerEditor? editor = context.GetEditor(LayerId);
        // If the context has no editor for LayerId, the command ends here without adding anything
        // or reporting an error.
        if (editor == null)
        {
            return;
        }
        // 編集中レイヤに点を追加する
        editor.AddPoint(Point);
    }
}
