/*
 * Clears every selection on one layer: the layer is found by id, then UnselectAll is called on it,
 * and a missing layer or a false result throws InvalidOperationException.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Selection;

/// <summary>
/// 全ての選択を解除するコマンド。
/// </summary>
public record UnselectAll : CommandBase
{
    /// <summary>
    /// レイヤーIDを取得または設定します。
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    public override void Execute(IChartContext context)
    {
        // レイヤーを取得
        IChartLayer? layer = context.FindLayer(this.LayerId);
        if (layer == null)
        {
            throw new InvalidOperationException($"Layer not found: {this.LayerId}");
        }
            
        // すべてのオブジェクトの選択を解除 - ChartLayerを使用
        bool success = layer.UnselectAll();
        // Failure gives no detail beyond the fixed message, since the layer returns only a
        // boolean.
        if (!success)
        {
            throw new InvalidOperationException("Failed to unselect all objects");
        }
    }
}
