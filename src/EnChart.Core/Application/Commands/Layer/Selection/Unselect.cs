/*
 * Clears the selection of a single object on one layer, with a flag that also asks the layer to
 * delete it. The layer is resolved first and then UnselectObject is called. Either a missing layer
 * or a false result raises InvalidOperationException naming the offending id.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Selection;

/// <summary>
/// 選択の解除（オブジェクトを削除するか否か）。
/// </summary>
public record Unselect : CommandBase
{
    /// <summary>
    /// レイヤーIDを取得または設定します。
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// オブジェクトIDを取得または設定します。
    /// </summary>
    [JsonPropertyName("id")]
    public required uint Id { get; init; }
        
    /// <summary>
    /// オブジェクトを削除するかを取得または設定します。
    /// </summary>
    [JsonPropertyName("isDelete")]
    public bool IsDelete { get; init; }

    public override void Execute(IChartContext context)
    {
        // レイヤーを取得
        IChartLayer? layer = context.FindLayer(this.LayerId);
        if (layer == null)
        {
            throw new InvalidOperationException($"Layer not found: {this.LayerId}");
        }
            
        // オブジェクトの選択を解除 - ChartLayerを使用
        bool success = layer.UnselectObject(this.Id, this.IsDelete);
        // A false return from the layer is turned into an exception carrying the object id.
        if (!success)
        {
            throw new InvalidOperationException($"Failed to unselect object: {this.Id}");
        }
    }
}
