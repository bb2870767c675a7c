/*
 * Selects objects within a screen rectangle on one layer, passing the rectangle's four edges, an
 * object-type filter and a multi-select flag. The layer must be found first. The returned count
 * and id array are only checked for emptiness and then discarded, so callers learn of failure only
 * by exception.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Selection;

/// <summary>
/// 指定した範囲に基づき、複数のオブジェクトの選択処理を行うコマンド。
/// </summary>
public record SelectByRect : CommandBase
{
    /// <summary>
    /// レイヤーIDを取得または設定します。
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 矩形範囲を取得または設定します。
    /// </summary>
    [JsonPropertyName("rect")]
    public required ScreenRect Rect { get; init; }
        
    /// <summary>
    /// フィルタリングするオブジェクト型を取得または設定します。
    /// </summary>
    [JsonPropertyName("objectFilter")]
    public ObjType ObjectFilter { get; init; }
        
    /// <summary>
    /// 複数選択を行うかどうかを取得または設定します。
    /// </summary>
    [JsonPropertyName("useMultiSelect")]
    public bool UseMultiSelect { get; init; }

    public override void Execute(IChartContext context)
    {
        // レイヤーを取得
        IChartLayer? layer = context.FindLayer(this.LayerId);
        // An unknown layer id ends the command before any selection is attempted.
        if (layer == null)
        {
            throw new InvalidOperationException($"Layer not found: {this.LayerId}");
        }
            
            
        // オブジェクトを矩形領域で選択 - ChartLayerを使用
        var selectedCount = layer.SelectObjectsByRect(
            this.Rect.Left,
            this.Rect.Top,
            this.Rect.Right,
            this.Rect.Bottom,
            this.ObjectFilter,
            this.UseMultiSelect,
            out uint[] selectedObjectIds
        );

        // Either signal of nothing selected is enough to fail: a count of 3 with an empty id array
        // still throws, as does a count of 0.
        if (selectedCount == 0 || selectedObjectIds.Length == 0)
        {
            throw new InvalidOperationException("Failed to select objects");
        }
    }
}
