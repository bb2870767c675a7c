using System.Text.Json.Serialization;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;
using EnChart.Core.Domain.Entities.Layers;

namespace EnChart.Core.Application.Commands.Layer.Shape
{
    /// <summary>
    /// 지정된 이름으로 Shape 객체를 추가하는 명령
    /// </summary>
    public record AddShapeWithName : CommandBase
    {
        /// <summary>
        /// 레이어 ID (null인 경우 사용자 레이어)
        /// </summary>
        [JsonPropertyName("layerId")]
        public uint? LayerId { get; init; }
        
        /// <summary>
        /// Shape 파일 경로
        /// </summary>
        [JsonPropertyName("shapeFile")]
        public required string ShapeFile { get; init; }
        
        /// <summary>
        /// Shape 파일의 EPSG 코드
        /// </summary>
        [JsonPropertyName("epsg")]
        public string? Epsg { get; init; }
        
        /// <summary>
        /// 이름 필드 인덱스
        /// </summary>
        [JsonPropertyName("nameField")]
        public int? NameField { get; init; }
        
        /// <summary>
        /// 텍스트 인코딩 방식
        /// </summary>
        [JsonPropertyName("textType")]
        public TextEncoding? TextType { get; init; }
        
        /// <summary>
        /// 간소화 허용 값 (픽셀 단위)
        /// </summary>
        [JsonPropertyName("simplify")]
        public int? Simplify { get; init; }
        
        /// <summary>
        /// Shape 아이템 ID (기존 객체교체시)
        /// </summary>
        [JsonPropertyName("id")]
        public uint? ID { get; init; }
        
        /// <summary>
        /// 텍스트 크기
        /// </summary>
        [JsonPropertyName("textSize")]
        public short? TextSize { get; init; }
        
        /// <summary>
        /// 텍스트 색상
        /// </summary>
        [JsonPropertyName("textColor")]
        public string? TextColor { get; init; }
        
        /// <summary>
        /// EncPaint 객체
        /// </summary>
        [JsonPropertyName("backgroundColor")]
        public EncPaint? BackgroundColor { get; init; }
        
        /// <summary>
        /// 표시 여부
        /// </summary>
        [JsonPropertyName("isShow")]
        public bool? IsShow { get; init; }

        /// <summary>
        /// 명령 실행
        /// </summary>
        /// <param name="context">ENC 차트 컨텍스트</param>
        public override void Execute(IChartContext context)
        {
            // 대상 레이어 찾기
            var layer = LayerId.HasValue
                ? context.FindLayer(LayerId.Value) as EncShapeLayer
                : context.FindLayerByType(LayerType.Shape) as EncShapeLayer;

            // Without LayerId, the layer from the Shape type lookup is used, and a layer found by
            // ID that is not an EncShapeLayer counts as missing. After this check, omitted options
            // become NameField -1, the TextEncoding zero value, TextSize 0, ID uint.MaxValue and
            // IsShow true. An empty TextColor counts as absent, so HexToArgb only receives
            // non-empty strings.
            if (layer == null)
            {
                // The message includes the requested ID only when one was given.
                throw new InvalidOperationException(
                    LayerId.HasValue
                        ? $"Shape layer not found: {LayerId}"
                        : "No Shape layer found in context");
            }

            // 텍스트 색상 변환
            uint textColorValue = !string.IsNullOrEmpty(TextColor)
                ? ColorUtil.HexToArgb(TextColor)
                : ColorConstants.DEFAULT_TEXT_COLOR; // 기본값: 검정

            // Shape 객체 추가
            layer.AddShapeWithName(
                ShapeFile,
                Epsg,
                NameField ?? -1,
                TextType.GetValueOrDefault(),
                Simplify ?? OverlayConstants.DEFAULT_SIMPLIFY_LEVEL,
                ID ?? uint.MaxValue,
                TextSize ?? 0,
                textColorValue,
                BackgroundColor,
                IsShow ?? true
            );
        }
    }
}
