/*
 * Looks up one layer by LayerId in the chart context and copies its ID, type, visibility,
 * brightness values and object count into a serializable LayerInfoResult, or returns null when no
 * layer has that ID.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Common;

/// <summary>
/// 指定レイヤー情報取得コマンド
/// </summary>
public record GetLayerInfo : GetCommandBase<LayerInfoResult>
{
    /// <summary>
    /// 情報を取得するレイヤーのID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    public override LayerInfoResult? ExecuteWithResult(Domain.Interfaces.IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (null == layer)
        {
            // A missing layer yields null rather than an exception, so callers of
            // ExecuteWithResult must treat null as "no such layer".
            return null;
        }

        // ObjectCount passes type code 0, the same value the object-count commands use when their
        // ObjectType is omitted, so it matches their unfiltered count.
        return new LayerInfoResult
        {
            Id = layer.ID,
            Type = layer.Type,
            IsShow = layer.IsShow,
            Brightness = layer.Brightness,
            LabelBrightness = layer.LabelBrightness,
            ObjectCount = layer.GetObjectCount(0)
        };
    }
}

/// <summary>
/// レイヤー情報結果
/// </summary>
public record LayerInfoResult
{
    /// <summary>
    /// レイヤーID
    /// </summary>
    [JsonPropertyName("id")]
    public uint Id { get; init; }

    /// <summary>
    /// レイヤー種別
    /// </summary>
    [JsonPropertyName("type")]
    public LayerType Type { get; init; }

    /// <summary>
    /// 表示フラグ
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool IsShow { get; init; }

    /// <summary>
    /// レイヤー輝度
    /// </summary>
    [JsonPropertyName("brightness")]
    public float Brightness { get; init; }

    /// <summary>
    /// 文字輝度
    /// </summary>
    [JsonPropertyName("labelBrightness")]
    public float LabelBrightness { get; init; }

    /// <summary>
    /// オブジェクト数
    /// </summary>
    [JsonPropertyName("objectCount")]
    public uint ObjectCount { get; init; }
}
