/*
 * Adds one point to the measurement in progress by passing the screen coordinates to the chart
 * context. A false result from the context becomes an exception instead of being ignored.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Measure
{
    public record AddLoc : CommandBase
    {
        [JsonPropertyName("point")]
        public required ScreenPoint Point { get; init; }
        
        public override void Execute(IChartContext context)
        {
            bool success = context.CalAddLoc(Point.X, Point.Y);
            if (!success)
                throw new InvalidOperationException("Failed to add measurement point");
        }
    }
}
