/*
 * Sets the chart window size by passing width and height straight to the settings. The values are
 * not checked here. Both properties are required, so deserializing JSON that lacks either one
 * fails.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings
{
    public record SetWindow : CommandBase, ISettingsCommand
    {
        [JsonPropertyName("width")]
        public required int Width { get; init; }
        
        [JsonPropertyName("height")]
        public required int Height { get; init; }
        
        public override void Execute(IChartContext context)
        {
            context.Settings.SetWindow(Width, Height);
        }
    }
}
