/*
 * Removes a list of objects, by id, from a single layer in one command. The layer is looked up
 * through the context, and objects are removed only when it is an EncLayer.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object.Batch;

/// <summary>
/// オブジェクトバッチ削除コマンド
/// 複数のオブジェクトを一度に削除する
/// </summary>
public record RemoveObjectsBatch : CommandBase
{
    /// <summary>
    /// 対象コマンドのJSONプロパティ名定義
    /// </summary>
    public static class JsonProperty
    {
        /// <summary>
        /// LayerObjectIdsData in the multi-layer batch command reuses these key names, so changing
        /// them changes the JSON of both commands.
        /// </summary>
        public const string Layer = "layerId";
        public const string Objects = "objectIds";
    }

    /// <summary>
    /// レイヤーID
    /// レイヤーからオブジェクトを取得するのに使用する
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Layer)]
    public required uint LayerId { get; init; }

    /// <summary>
    /// オブジェクトリスト
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(JsonProperty.Objects)]
    public required uint[] ObjectIds { get; init; }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="context">作業コンテキスト</param>
    public override void Execute(IChartContext context)
    {
        // レイヤを取得
        if (context.FindLayer(LayerId) is EncLayer layer)
        {
            // オブジェクトを削除
            foreach (uint objId in ObjectIds)
            {
                // Ids are removed one at a time in array order, and a duplicate id calls
                // RemoveObject again. If the layer is not found or is not an EncLayer, this loop
                // never runs and nothing is reported.
                layer.RemoveObject(objId);
            }
        }
    }
}
