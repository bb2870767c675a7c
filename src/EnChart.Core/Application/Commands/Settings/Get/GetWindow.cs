/*
 * Reads the window size from settings and returns it as an anonymous object whose members are
 * named width and height.
 */
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings.Get
{
    public record GetWindow : GetCommandBase
    {
        public override object? ExecuteWithResult(IChartContext context)
        {
            var (width, height) = context.Settings.GetWindow();
            return new { width, height };
        }
    }
}
