/*
 * Recenters the chart on the point at a given bearing and distance by handing both values to the
 * context. The target and its distance unit are required members, read from JSON "target" and
 * "unit".
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Viewport.View;

/// <summary>
/// 指定方位・距離の地点を画面中央に移動するコマンド
/// </summary>
public record MoveBearingDistance : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    [JsonPropertyName("target")]
    public required BearingDistance Target { get; init; }

    [JsonPropertyName("unit")]
    public required UnitType DistanceUnit { get; init; }

    public override void Execute(IChartContext context)
    {
        // The distance is interpreted in DistanceUnit, not in a fixed unit.
        context.MoveBearingDistance(Target.Bearing, Target.Distance, DistanceUnit);
    }
}
