/*
 * Four read-only query commands, each deserialized with a layerId and run against the chart
 * context: two count or list object IDs, optionally filtered by a type code, and two count or list
 * the layer's selected objects. Each looks up the layer first and, when FindLayer finds nothing,
 * returns an empty result (0 or an empty array) instead of null, so a missing layer cannot be told
 * apart from an empty one.
 */
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Common;

/// <summary>
/// 指定属性オブジェクト数取得コマンド
/// </summary>
public record GetObjectCount : GetCommandBase<uint>
{
    /// <summary>
    /// 対象レイヤーのID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 対象オブジェクトタイプ（nullの場合は全タイプ）
    /// </summary>
    [JsonPropertyName("objectType")]
    public short? ObjectType { get; init; }

     public override uint ExecuteWithResult(Domain.Interfaces.IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (null == layer)
        {
            return 0;
        }
        // An omitted objectType becomes 0, which the property comment describes as all types; any
        // explicit value is passed through to the layer as given.
        return layer.GetObjectCount(ObjectType ?? 0);
    }
}

/// <summary>
/// 指定属性オブジェクトID取得コマンド
/// </summary>
public record GetObjectIds : GetCommandBase<uint[]>
{
    /// <summary>
    /// 対象レイヤーのID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 対象オブジェクトタイプ（nullの場合は全タイプ）
    /// </summary>
    [JsonPropertyName("objectType")]
    public short? ObjectType { get; init; }

     public override uint[] ExecuteWithResult(Domain.Interfaces.IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (null == layer)
        {
            // Array.Empty returns a shared zero-length array, so an unknown layer costs no
            // allocation.
            return Array.Empty<uint>();
        }
        return layer.GetObjectIds(ObjectType ?? 0);
    }
}

/// <summary>
/// 選択オブジェクト数取得コマンド
/// </summary>
public record GetSelectCount : GetCommandBase<uint>
{
    /// <summary>
    /// 対象レイヤーのID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    public override uint ExecuteWithResult(Domain.Interfaces.IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (null == layer)
        {
            return 0;
        }
        // Unlike the type-filtered commands, selection queries take no object type and report
        // whatever the layer currently marks as selected.
        return layer.GetSelectObjectCount();
    }
}

/// <summary>
/// 選択オブジェクトID取得コマンド
/// </summary>
public record GetSelectIds : GetCommandBase<uint[]>
{
    /// <summary>
    /// 対象レイヤーのID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    public override uint[] ExecuteWithResult(Domain.Interfaces.IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (null == layer)
        {
            return Array.Empty<uint>();
        }
        return layer.GetSelectObjectIds();
    }
}
