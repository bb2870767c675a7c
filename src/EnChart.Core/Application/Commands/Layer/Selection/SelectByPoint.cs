/*
 * Selects an object at a screen point on one layer, passing an object-type filter and a
 * multi-select flag. The layer is looked up first and then asked to select. A missing layer or a
 * failed pick both surface as InvalidOperationException, and the id of a successful pick is not
 * kept.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Selection;

/// <summary>
/// 点选に基づきオブジェクトの選択処理を行うコマンド。
/// </summary>
public record SelectByPoint : CommandBase
{
    /// <summary>
    /// レイヤーIDを取得または設定します。
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 点座標を取得または設定します。
    /// </summary>
    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }
        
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
        // The layer must exist before SelectObjectByPoint can be called on it, so a missing id
        // stops here.
        if (layer == null)
        {
            throw new InvalidOperationException($"Layer not found: {this.LayerId}");
        }
            
            
        // オブジェクトを選択 - ChartLayerを使用
        uint objectId = layer.SelectObjectByPoint(
            this.Point.X, 
            this.Point.Y, 
            this.ObjectFilter, 
            this.UseMultiSelect
        );
            
        // uint.MaxValue serves as the no-object result; any other value, including 0, counts as
        // success.
        if (objectId == uint.MaxValue)
        {
            throw new InvalidOperationException("Failed to select object");
        }
    }
}
