using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Selection
{
    /// <summary>
    /// 화면 좌표로 객체 찾기
    /// </summary>
    public record FindByPoint : CommandBase
    {
        /// <summary>
        /// 레이어 ID
        /// </summary>
        [JsonPropertyName("layerId")]
        public required uint LayerId { get; init; }

        /// <summary>
        /// 화면 좌표
        /// </summary>
        [JsonPropertyName("point")]
        public required ScreenPoint Point { get; init; }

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

            // An omitted ObjectFilter is the enum's zero value. The found ID is neither returned
            // nor stored, so success shows only as the absence of an exception.
            uint objectId = layer.FindObjectByPoint(Point.X, Point.Y, ObjectFilter);
            // uint.MaxValue is treated as the not-found result.
            if (objectId == uint.MaxValue)
            {
                throw new InvalidOperationException("Object not found");
            }
        }
    }
}
