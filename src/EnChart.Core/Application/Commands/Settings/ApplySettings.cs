/*
 * Executing this command tells the context's settings to apply their current values.
 */
namespace EnChart.Core.Application.Commands.Settings;

using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

public record ApplySettings : CommandBase
{
    public override void Execute(IChartContext context)
    {
        context.Settings.ApplySettings();
    }
}
