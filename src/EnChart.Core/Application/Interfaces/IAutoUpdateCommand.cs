namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Marker: the chart updates itself after this command; the dispatcher does not call UpdateChart
/// </summary>
public interface IAutoUpdateCommand : IChartCommand
{
}
