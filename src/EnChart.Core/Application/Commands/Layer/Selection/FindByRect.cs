using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Selection
{
    /// <summary>
    /// 화면 영역으로 객체들 찾기
    /// </summary>
    public record FindByRect : CommandBase
    {
        /// <summary>
        /// 레이어 ID
        /// </summary>
        [JsonPropertyName("layerId")]
        public required uint LayerId { get; init; }

        /// <summary>
        /// 화면 영역
        /// </summary>
        [JsonPropertyName("rect")]
        public required ScreenRect Rect { get; init; }

        /// <summary>
        /// 객체 필터 유형
        /// </summary>
        [JsonPropertyName("objectFilter")]
        public ObjType ObjectFilter { get; init; }

        /// <summary>
        /// 명령 실행
        /// </summary>
        /// <param name="context">ENC 차트 컨텍스트</param>
        /// <exception cref="InvalidOperationException">레이어가 없거나 객체를 찾을 수 없는 경우</exception>
        public override void Execute(IChartContext context)
        {
            var layer = context.FindLayer(LayerId);
            if (layer == null)
            {
                throw new InvalidOperationException($"Layer not found: {LayerId}");
            }

            // The edges are passed as left, top, right, bottom. The IDs in ids are discarded after
            // the check below.
            uint foundCount = layer.FindObjectsByRect(
                Rect.Left,
                Rect.Top,
                Rect.Right,
                Rect.Bottom,
                ObjectFilter,
                out uint[] ids);

            // Either a zero count or an empty array throws, so a nonzero count with no IDs still
            // fails.
            if (foundCount == 0 || ids.Length == 0)
            {
                throw new InvalidOperationException("No objects found");
            }
        }
    }
}
