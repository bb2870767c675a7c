namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Marker: the dispatcher runs this command before normal commands
/// </summary>
public interface IPriorityCommand : IChartCommand
{
}
