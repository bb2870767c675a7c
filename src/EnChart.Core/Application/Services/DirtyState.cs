/*
 * A mutable pair of flags that records whether executed commands need a chart update or a settings
 * apply. MarkDirty applies the same rules as the dispatcher's execution step, and Reset clears
 * both flags.
 */
using EnChart.Core.Application.Interfaces;

namespace EnChart.Core.Application.Services;

internal sealed class DirtyState
{
    public bool IsDirty { get; set; }
    public bool IsSettingsDirty { get; set; }

    public void MarkDirty(IChartCommand cmd)
    {
        if (CommandProcessorBase_Helpers.IsAutoUpdateCommand(cmd) is false)
            IsDirty = true;

        if (CommandProcessorBase_Helpers.IsSettingsCommand(cmd))
            IsSettingsDirty = true;
    }

    public void Reset()
    {
        IsDirty = false;
        IsSettingsDirty = false;
    }
}
