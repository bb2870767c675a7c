using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Overlay;

/// <summary>
/// 그리드 추가 커맨드
/// </summary>
public record AddGrid : CommandBase
{
    /// <summary>
    /// 오버레이 레이어 ID
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// 그리드 ID
    /// </summary>
    [JsonPropertyName("id")]
    public required uint ID { get; init; }

    /// <summary>
    /// 텍스트 크기
    /// </summary>
    [JsonPropertyName("textSize")]
    public short TextSize { get; init; } = 12;

    /// <summary>
    /// 전체 표시 여부
    /// </summary>
    [JsonPropertyName("isFull")]
    public bool IsFull { get; init; } = true;

    /// <summary>
    /// 텍스트 표시 여부
    /// </summary>
    [JsonPropertyName("isText")]
    public bool IsText { get; init; } = true;

    /// <summary>
    /// DMS 표시 여부
    /// </summary>
    [JsonPropertyName("isDMS")]
    public bool IsDMS { get; init; } = true;

    /// <summary>
    /// 표시 여부
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool IsShow { get; init; } = true;

    /// <summary>
    /// 선 색상
    /// </summary>
    [JsonPropertyName("lcolor")]
    public string LineColor { get; init; } = "#808080"; // 기본값: gray

    /// <summary>
    /// 텍스트 색상
    /// </summary>
    [JsonPropertyName("tcolor")]
    public string LabelColor { get; init; } = "#808080"; // 기본값: gray

    /// <summary>
    /// 좌표 타입
    /// </summary>
    [JsonPropertyName("coordType")]
    public int? CoordType { get; init; }

    /// <summary>
    /// 소수점 표시
    /// </summary>
    [JsonPropertyName("showDecimal")]
    public bool? ShowDecimal { get; init; }

    /// <summary>
    /// 존 표시
    /// </summary>
    [JsonPropertyName("showZone")]
    public bool? ShowZone { get; init; }

    /// <summary>
    /// 블록 표시
    /// </summary>
    [JsonPropertyName("showBlock")]
    public bool? ShowBlock { get; init; }

    /// <summary>
    /// 정밀도
    /// </summary>
    [JsonPropertyName("precision")]
    public short? Precision { get; init; }

    /// <summary>
    /// 그라디언트 표시
    /// </summary>
    [JsonPropertyName("showGradiate")]
    public bool? ShowGradiate { get; init; }

    /// <summary>
    /// 그라디언트 간격
    /// </summary>
    [JsonPropertyName("gradiateCount")]
    public short? GradiateCount { get; init; }

    /// <summary>
    /// 그라디언트 크기
    /// </summary>
    [JsonPropertyName("gradiateSize")]
    public short? GradiateSize { get; init; }

    /// <inheritdoc/>
    public override void Execute(IChartContext context)
    {
        // 오버레이 레이어 찾기
        var overlayLayer = context.FindLayer(LayerId) as EncOverlayLayer;

        // The same `as` cast means a layer that exists but is not an EncOverlayLayer also ends up
        // here.
        if (overlayLayer == null)
        {
            throw new InvalidOperationException(
                $"Overlay layer not found: {LayerId}");
        }

        // 그리드 추가
        var paint = new EncPaint
        {
            LineColor = LineColor,
            FillColor = LabelColor  // 텍스트 색상도 FillColor로 설정
        };

        // Unlike AddAzimuthCircle, a paint is always built here. The label color travels in
        // FillColor, and both colors default to "#808080".
        var gridId = overlayLayer.AddGrid(
            id: ID,
            isFull: IsFull,
            isText: IsText,
            isDMS: IsDMS,
            textSize: TextSize,
            color: paint,
            isShow: IsShow);

        // 확장 필드 설정
        if (gridId != uint.MaxValue)
        {
            // Reached only when AddGrid did not return uint.MaxValue, which this code treats as a
            // failed add; the style goes to the returned gridId, not to ID. Unlike the azimuth
            // circle, it runs even when no extended field was sent, so unset ones always get true
            // or the OverlayConstants defaults. Without a checked context, the (short) cast wraps
            // large CoordType values, e.g. 70000 becomes 70000 - 65536 = 4464.
            overlayLayer.SetGridExtStyle(
                id: gridId,
                coordType: (short)(CoordType ?? 0),
                showDecimal: ShowDecimal ?? true,
                showZone: ShowZone ?? true,
                precision: Precision ?? OverlayConstants.DEFAULT_PRECISION,
                showBlock: ShowBlock ?? true,
                showGradiation: ShowGradiate ?? true,
                gradiationCount: GradiateCount ?? OverlayConstants.DEFAULT_GRADUATION_COUNT,
                gradiationSize: GradiateSize ?? OverlayConstants.DEFAULT_GRADUATION_SIZE);
        }
    }
}
