/*
 * Abstract base that keeps dispatcher options for subclasses and offers protected classifiers that
 * match the same interfaces and ownship cases as CommandProcessorBase_Helpers.
 */
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Objects.BaseObject;

namespace EnChart.Core.Application.Services;

internal abstract class CommandProcessorBase
{
    protected readonly CommandDispatcherOptions _options;

    protected CommandProcessorBase(CommandDispatcherOptions options)
    {
        _options = options;
    }

    protected static bool IsPriorityCommand(IChartCommand cmd) => cmd is IPriorityCommand;

    protected static bool IsSettingsCommand(IChartCommand cmd) => cmd is ISettingsCommand;

    /// <summary>
    /// True for IAutoUpdateCommand, and for AddObject or UpdateObject that carries EncOwnship data;
    /// every other command gives false.
    /// </summary>
    protected static bool IsAutoUpdateCommand(IChartCommand cmd)
    {
        return cmd is IAutoUpdateCommand or AddObject { ObjectData: EncOwnship } or UpdateObject
            { UpdatedData: EncOwnship };
    }
}
