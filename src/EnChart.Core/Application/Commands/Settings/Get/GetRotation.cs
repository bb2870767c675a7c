/*
 * Returns the current rotation from chart settings, wrapped in an anonymous object with one
 * member, rotation.
 */
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings.Get
{
    public record GetRotation : GetCommandBase
    {
        public override object? ExecuteWithResult(IChartContext context)
        {
            return new { rotation = context.Settings.GetRotation() };
        }
    }
}
