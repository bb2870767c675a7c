/*
 * Sets the colour and line width used to draw selected objects. Both values come from optional
 * JSON keys. Execute replaces each missing value with a default and then makes one SetSelectColor
 * call to the layer manager with the pair.
 */
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Application.Commands.Layer.Manager;

/// <summary>
/// 選択色設定コマンド
/// </summary>
public record SetSelectColor : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        /// <summary>
        /// Both keys are optional, and an absent key deserializes to null. Only null triggers the
        /// colour default, so any string given, even an empty one, goes through ColorUtil.HexToArgb
        /// to become a uint colour.
        /// </summary>
        public const string Color = "color";
        /// <summary>
        /// A missing width falls back to StyleConstants.DEFAULT_STROKE_WIDTH, while any number
        /// given, including zero, is passed through unchanged.
        /// </summary>
        public const string Width = "width";
    }

    /// <summary>
    /// 選択オブジェクトの色
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Color)]
    public string? Color { get; init; }

    /// <summary>
    /// 選択オブジェクトの線の太さ
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Width)]
    public float? Width { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // 指定がない場合は緑色とする
        uint color = Color != null ? ColorUtil.HexToArgb(Color) : 0xFF00FF00;

        // 指定がない場合は太さ1にする
        float width = Width ?? StyleConstants.DEFAULT_STROKE_WIDTH;

        // 選択色を設定する
        context.LayerMgr.SetSelectColor(color, width);
    }
}
