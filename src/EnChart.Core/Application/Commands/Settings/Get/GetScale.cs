/*
 * Returns the current scale from chart settings, wrapped in an anonymous object with one member,
 * scale.
 */
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings.Get
{
    public record GetScale : GetCommandBase
    {
        public override object? ExecuteWithResult(IChartContext context)
        {
            return new { scale = context.Settings.GetScale() };
        }
    }
}
