using EnChart.Core.Domain.Interfaces;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Selection
{
    /// <summary>
    /// ID로 객체 선택
    /// </summary>
    public record SelectById : CommandBase
    {
        /// <summary>
        /// 레이어 ID
        /// </summary>
        [JsonPropertyName("layerId")]
        public required uint LayerId { get; init; }

        /// <summary>
        /// 객체 ID
        /// </summary>
        [JsonPropertyName("id")]
        public required uint Id { get; init; }

        /// <summary>
        /// 다중 선택 사용 여부
        /// </summary>
        [JsonPropertyName("useMultiSelect")]
        public bool UseMultiSelect { get; init; } = false;

        /// <summary>
        /// 명령 실행
        /// </summary>
        /// <param name="context">ENC 차트 컨텍스트</param>
        /// <exception cref="InvalidOperationException">레이어가 없거나 객체 선택에 실패한 경우</exception>
        public override void Execute(IChartContext context)
        {
            // An unknown LayerId throws before any selection is tried, and the id is included in
            // the message.
            var layer = context.FindLayer(LayerId);
            if (layer == null)
            {
                throw new InvalidOperationException($"Layer not found: {LayerId}");
            }

            // When the JSON omits useMultiSelect, false is passed. A false result from
            // SelectObjectById becomes an exception because Execute has no return value.
            if (!layer.SelectObjectById(Id, UseMultiSelect))
            {
                throw new InvalidOperationException("Failed to select object");
            }
        }
    }
}
