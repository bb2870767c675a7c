/*
 * Removes objects from several layers in one command. The JSON "layers" array holds
 * LayerObjectIdsData entries, each pairing a layer id with the object ids to remove from it.
 * Execute walks the entries in order and does the same per-layer removal as RemoveObjectsBatch,
 * whose key names each entry reuses.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object.Batch;

/// <summary>
/// 複数レイヤー向けオブジェクトバッチ削除コマンド
/// レイヤーのオブジェクトを一度に削除する。
/// </summary>
public record RemoveObjectsMultiLayerBatch : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        /// <summary>
        /// Each element under this key is deserialized as a LayerObjectIdsData entry.
        /// </summary>
        public const string Layers = "layers";
    }

    /// <summary>
    /// レイヤ別オブジェクトID リスト
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Layers)]
    public required LayerObjectIdsData[] Layers { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // オブジェクトを削除する
        foreach (LayerObjectIdsData layerObjects in Layers)
        {
            // An entry whose layer is missing or is not an EncLayer is skipped, and processing
            // goes on with the next entry.
            if (context.FindLayer(layerObjects.LayerId) is EncLayer layer)
            {
                // ObjectIds defaults to an empty array, so an entry without "objectIds" removes
                // nothing.
                foreach (uint objectId in layerObjects.ObjectIds)
                {
                    // If two entries name the same layer, both of their id sets are removed from
                    // it, one after the other.
                    layer.RemoveObject(objectId);
                }
            }
        }
    }
}

/// <summary>
/// レイヤー指定のオブジェクト 削除リクエスト情報
/// </summary>
public class LayerObjectIdsData
{
    /// <summary>
    /// レイヤーID
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(RemoveObjectsBatch.JsonProperty.Layer)]
    public required uint LayerId { get; init; }

    /// <summary>
    /// オブジェクトIDリスト
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(RemoveObjectsBatch.JsonProperty.Objects)]
    public uint[] ObjectIds { get; init; } = [];
}
