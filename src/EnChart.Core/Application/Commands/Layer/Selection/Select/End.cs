/*
 * Finishes a selection by handing an optional layer, an object type and a find flag to the chart
 * context.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Selection.Select;

/// <summary>
/// オブジェクトの選択終了処理のコマンド。
/// </summary>
public record End : CommandBase
{
    /// <summary>
    /// レイヤーIDを取得または設定します。
    /// </summary>
    [JsonPropertyName("layerId")]
    public int? LayerId { get; init; }
    
    /// <summary>
    /// オブジェクト種別を取得または設定します。
    /// </summary>
    [JsonPropertyName("objType")]
    public short ObjType { get; init; }
    
    /// <summary>
    /// 探索するかを取得または設定します。
    /// </summary>
    [JsonPropertyName("isFind")]
    public bool IsFind { get; init; }

    public override void Execute(IChartContext context)
    {
        // Without a LayerId no lookup happens and a null layer is passed on; with one, the int is
        // cast to ulong for FindLayer.
        var layer = LayerId.HasValue ? context.FindLayer((ulong)LayerId.Value) : null;
        context.SelectEnd(layer, ObjType, IsFind);
    }
}
