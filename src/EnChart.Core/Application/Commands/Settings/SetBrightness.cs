/*
 * Deserialized brightness command that forwards its value to the chart settings on execution.
 */
namespace EnChart.Core.Application.Commands.Settings;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

public record SetBrightness : CommandBase, ISettingsCommand
{
    [JsonPropertyName("brightness")]
    public required float Brightness { get; init; }

    public override void Execute(IChartContext context)
    {
        // The second argument is always the literal true here.
        context.Settings.SetBrightness(this.Brightness, true);
    }
}
