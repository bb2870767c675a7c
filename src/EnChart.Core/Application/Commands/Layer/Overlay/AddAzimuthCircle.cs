using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Overlay;

/// <summary>
/// AAC 원형 추가 커맨드
/// </summary>
public record AddAzimuthCircle : CommandBase
{
    /// <summary>
    /// 오버레이 레이어 ID (없으면 첫 번째 오버레이 레이어)
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// 방위 원 ID
    /// </summary>
    [JsonPropertyName("id")]
    public uint? ID { get; init; }

    /// <summary>
    /// 방위 값 (AAC)
    /// </summary>
    [JsonPropertyName("aac")]
    public short? AAC { get; init; }

    /// <summary>
    /// 그라디언트 (표시 간격)
    /// </summary>
    [JsonPropertyName("grad")]
    public short? Grad { get; init; }

    /// <summary>
    /// 선박 기준 여부
    /// </summary>
    [JsonPropertyName("fromOwnship")]
    public bool? FromOwnship { get; init; }

    /// <summary>
    /// 텍스트 표시 여부
    /// </summary>
    [JsonPropertyName("showText")]
    public bool? ShowText { get; init; }

    /// <summary>
    /// 텍스트 크기
    /// </summary>
    [JsonPropertyName("textSize")]
    public short? TextSize { get; init; }

    /// <summary>
    /// 표시 여부
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    /// <summary>
    /// 색상
    /// </summary>
    [JsonPropertyName("color")]
    public string? Color { get; init; }

    /// <summary>
    /// 반경
    /// </summary>
    [JsonPropertyName("radius")]
    public float? Radius { get; init; }

    /// <summary>
    /// 반경 단위
    /// </summary>
    [JsonPropertyName("radiusUnit")]
    public UnitType? RadiusUnit { get; init; }

    /// <summary>
    /// 회전 모드
    /// </summary>
    [JsonPropertyName("rotationMode")]
    public short? RotationMode { get; init; }

    // 기본값 상수
    private const short DefaultAAC = 30;          // 기본 30도
    private const short DefaultGrad = 0;          // 기본 0
    private const bool DefaultFromOwnship = true; // 기본 선박 기준
    private const bool DefaultShowText = true;    // 기본 텍스트 표시
    private const short DefaultTextSize = 12;     // 기본 12pt
    private const bool DefaultIsShow = true;      // 기본 표시

    /// <inheritdoc/>
    public override void Execute(IChartContext context)
    {
        // 오버레이 레이어 찾기 (LayerId가 없으면 첫 번째 오버레이 레이어 사용)
        var overlayLayer = LayerId.HasValue
            ? context.FindLayer(LayerId.Value) as EncOverlayLayer
            : context.FindLayerByType(LayerType.Overlay) as EncOverlayLayer;

        // The `as` cast yields null both when no layer matches and when the match is not an
        // EncOverlayLayer, so this one check rejects both cases.
        if (overlayLayer == null)
        {
            // The message says whether an explicit LayerId missed or the fallback search by layer
            // type found nothing.
            throw new InvalidOperationException(LayerId.HasValue
                ? $"Overlay layer not found: {LayerId}"
                : "No Overlay layer found in context");
        }

        // `??` replaces only null, so an explicit 0 for AAC or Grad is kept and only an absent
        // value becomes 30 or 0.
        var aac = AAC ?? DefaultAAC;
        var grad = Grad ?? DefaultGrad;
        var color = Color;
        var showText = ShowText ?? DefaultShowText;

        // Paint 객체 생성 (색상이 지정된 경우)
        EncPaint? paint = null;
        // Both null and "" leave paint null; a non-empty color is used for both line and fill.
        if (!string.IsNullOrEmpty(color))
        {
            paint = new EncPaint
            {
                LineColor = color,
                FillColor = color
            };
        }

        // 원 추가
        var objectId = overlayLayer.AddAzimuthCircle(
            aac,
            grad,
            ID ?? 0,
            showText,
            paint,
            IsShow ?? DefaultIsShow);

        // 확장 스타일 설정 (명시적으로 값이 지정된 경우에만)
        if (FromOwnship.HasValue || Radius.HasValue || RadiusUnit.HasValue || RotationMode.HasValue)
        {
            // Called only when at least one of the four extended fields was sent. Any that are
            // unset then take true, 0, default(UnitType) and 1. Sending only Radius therefore also
            // sets fromOwnship to true and rotation mode to 1.
            overlayLayer.SetAzimuthCircleExtStyle(
                objectId,
                fromOwnship: FromOwnship ?? true,
                radius: Radius ?? 0,
                unit: RadiusUnit ?? default,
                rotationMode: RotationMode ?? 1);
        }
    }
}
