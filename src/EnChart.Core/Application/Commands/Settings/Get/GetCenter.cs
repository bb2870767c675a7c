/*
 * Reads the chart position from settings and returns it as an anonymous object whose members are
 * named x and y.
 */
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings.Get
{
    public record GetCenter : GetCommandBase
    {
        public override object? ExecuteWithResult(IChartContext context)
        {
            var (centerX, centerY) = context.Settings.GetPosition();
            return new { x = centerX, y = centerY };
        }
    }
}
