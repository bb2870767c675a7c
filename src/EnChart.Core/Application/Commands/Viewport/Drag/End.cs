/*
 * Finishes a drag by calling the context's drag-end method and carries no data.
 */
namespace EnChart.Core.Application.Commands.Viewport.Drag;

using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

public record End : CommandBase
{
    public override void Execute(IChartContext context)
    {
        context.DragEnd();
    }
}
