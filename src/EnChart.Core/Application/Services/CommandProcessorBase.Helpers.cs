/*
 * Sorts commands into priority, settings and auto-update groups by the marker interfaces they
 * implement, for routing and dirty tracking.
 */
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Objects.BaseObject;

namespace EnChart.Core.Application.Services;

internal static class CommandProcessorBase_Helpers
{
    public static bool IsPriorityCommand(IChartCommand cmd)
        => cmd is IPriorityCommand;

    public static bool IsSettingsCommand(IChartCommand cmd)
        => cmd is ISettingsCommand;

    /// <summary>
    /// Ownship add and update commands count as auto-update, so the dispatcher does not mark the
    /// chart dirty for them.
    /// </summary>
    public static bool IsAutoUpdateCommand(IChartCommand cmd)
    {
        return cmd is IAutoUpdateCommand or AddObject { ObjectData: EncOwnship }
            or UpdateObject { UpdatedData: EncOwnship };
    }
}
