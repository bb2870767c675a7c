/*
 * Passes a deserialized text-group name and view value straight to the context's settings, with
 * map tracing on unless traceMap is given as false.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// 텍스트 그룹 설정 명령
/// </summary>
public record SetTextGroup : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Being required, groupName and groupView must appear in the JSON or deserialization fails.
    /// </summary>
    [JsonPropertyName("groupName")]
    public required string GroupName { get; init; }

    [JsonPropertyName("groupView")]
    public required short GroupView { get; init; }

    [JsonPropertyName("traceMap")]
    public bool? TraceMap { get; init; }

    public override void Execute(IChartContext context)
    {
        context.Settings.SetTextGroup(
            GroupName,
            GroupView,
            TraceMap ?? true);
    }
}
