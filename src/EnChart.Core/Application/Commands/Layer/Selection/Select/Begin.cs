/*
 * Starts a selection at a screen point by handing its coordinates and a paint to the chart
 * context.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Layer.Selection.Select;

/// <summary>
/// 特定の点に基づくオブジェクト選択処理のコマンド。
/// </summary>
public record Begin : CommandBase
{
    /// <summary>
    /// 点座標を取得または設定します。
    /// </summary>
    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }
    
    /// <summary>
    /// 色設定を取得または設定します。
    /// </summary>
    [JsonPropertyName("color")]
    public EncPaint Color { get; init; }

    public override void Execute(IChartContext context)
    {
        // When no color is supplied, a freshly constructed default EncPaint is passed instead of
        // null.
        context.SelectBegin(this.Point.X, this.Point.Y, this.Color ?? new EncPaint());
    }
}
