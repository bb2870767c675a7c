/*
 * Recenters the chart on a required latitude/longitude target by passing it to the context.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Viewport.View;

/// <summary>
/// 指定緯度経度を画面中央に移動するコマンド
/// </summary>
public record MoveLL : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    [JsonPropertyName("target")]
    public required LatLng Target { get; init; }

    public override void Execute(IChartContext context)
    {
        // The context takes longitude first, then latitude.
        context.MoveLL(Target.Lon, Target.Lat);
    }
}
