/*
 * Moves the current selection by passing a screen point's coordinates to the chart context.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Layer.Selection.Select;

/// <summary>
/// オブジェクトを移動するコマンド。
/// </summary>
public record Move : CommandBase
{
    /// <summary>
    /// 点座標を取得または設定します。
    /// </summary>
    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }
    
    /// <summary>
    /// Marked as coalescible, unlike Begin and End, which keep the base setting.
    /// </summary>
    public override bool CanCoalesce => true;

    public override void Execute(IChartContext context)
    {
        context.SelectMove(Point.X, Point.Y);
    }
}
