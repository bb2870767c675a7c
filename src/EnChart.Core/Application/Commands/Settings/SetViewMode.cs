/*
 * Forwards a deserialized view mode and target id to the context's settings in one call.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// 뷰 모드 설정 명령
/// </summary>
public record SetViewMode : CommandBase, ISettingsCommand
{
    [JsonPropertyName("mode")]
    public required ViewMode Mode { get; init; }

    /// <summary>
    /// TargetId is required and unsigned, so a missing or negative JSON value fails
    /// deserialization.
    /// </summary>
    [JsonPropertyName("targetId")]
    public required uint TargetId { get; init; }

    public override void Execute(IChartContext context)
    {
        context.Settings.SetViewMode(Mode, TargetId);
    }
}
