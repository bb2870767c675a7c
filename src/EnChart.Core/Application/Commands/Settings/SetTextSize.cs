/*
 * Forwards a deserialized text size to the context's settings; as a byte, textSize in JSON must
 * fit 0 to 255 or deserialization fails.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// 텍스트 크기 설정 명령
/// </summary>
public record SetTextSize : CommandBase, ISettingsCommand
{
    [JsonPropertyName("textSize")]
    public required byte TextSize { get; init; }

    public override void Execute(IChartContext context)
    {
        context.Settings.SetTextSize(TextSize);
    }
}
