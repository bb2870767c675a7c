/*
 * Finishes the current measurement through the context and throws when the context reports
 * failure.
 */
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Measure
{
    public record End : CommandBase
    {
        public override void Execute(IChartContext context)
        {
            bool success = context.CalEnd();
            if (!success)
                throw new InvalidOperationException("Failed to end measurement");
        }
    }
}
