namespace EnChart.Core.Application.Interfaces;

/// <summary>
/// Marker: this command changes settings; the dispatcher applies the settings after it
/// </summary>
public interface ISettingsCommand : IChartCommand
{
}
