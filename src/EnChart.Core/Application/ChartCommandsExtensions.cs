/*
 * Wraps chart commands in an envelope for the context's dispatcher: exactly one command gets a
 * single envelope, and any other count, including zero, gets a batch envelope.
 */
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Application.Models;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application;

/// <summary>
/// 命令批处理扩展方法
/// </summary>
public static class ChartCommandsExtensions
{
    public static ValueTask Dispatch(this IChartContext context, params IChartCommand[] commands)
    {
        if (commands.Length == 1) return context.CommandDispatcher.EnqueueAsync(CommandEnvelope.Create(commands[0]));
        return context.CommandDispatcher.EnqueueAsync(BatchCommandEnvelope.Create(commands));
    }
}
