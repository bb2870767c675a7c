using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Layer.Common;

/// <summary>
/// 注記追加コマンド（非Undo対象）
/// 指定されたレイヤーに注記を追加します
/// </summary>
public record AddLabel : CommandBase
{
    /// <summary>
    /// 対象レイヤーのID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// ラベルの所有者となる図形ID
    /// </summary>
    [JsonPropertyName("ownerId")]
    public required uint OwnerId { get; init; }

    /// <summary>
    /// 注記文字列
    /// </summary>
    [JsonPropertyName("label")]
    public required string Label { get; init; }

    /// <summary>
    /// 注記位置（インデックス）
    /// </summary>
    [JsonPropertyName("index")]
    public int? Index { get; init; }

    /// <summary>
    /// 表示順序
    /// </summary>
    [JsonPropertyName("order")]
    public int? Order { get; init; }

    /// <summary>
    /// 文字種類
    /// </summary>
    [JsonPropertyName("textType")]
    public TextEncoding? TextType { get; init; }

    /// <summary>
    /// 位置情報
    /// </summary>
    [JsonPropertyName("position")]
    public TextPosition? Position { get; init; }

    /// <summary>
    /// 文字サイズ
    /// </summary>
    [JsonPropertyName("textSize")]
    public short? TextSize { get; init; }

    /// <summary>
    /// 文字色（HEX形式、例："#000000"）
    /// </summary>
    [JsonPropertyName("textColor")]
    public string? TextColor { get; init; }

    /// <summary>
    /// 背景色
    /// </summary>
    [JsonPropertyName("backgroundColor")]
    public EncPaint? BackgroundColor { get; init; }

    /// <summary>
    /// 表示フラグ
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    public override void Execute(IChartContext context)
    {
        // A missing layer and a layer that is not an EncLayer both give null here, so the command
        // then does nothing and raises no error.
        var layer = context.FindLayer(LayerId) as EncLayer;
        if (null != layer)
        {
            // A null or empty TextColor falls back to the default text color; any other string
            // goes through HexToArgb.
            uint textColor = string.IsNullOrEmpty(TextColor) ? ColorConstants.DEFAULT_TEXT_COLOR : ColorUtil.HexToArgb(TextColor);
            // Omitted values default to index 0, order -1, the enums' default members cast to
            // short, size 0 and shown; a null BackgroundColor is passed on as null.
            layer.AddLabel(OwnerId, Label, Index ?? 0, Order ?? -1, (short)(TextType ?? default(TextEncoding)), 
                (short)(Position ?? default(TextPosition)), TextSize ?? 0, textColor, BackgroundColor, IsShow ?? true);
        }
    }
}
