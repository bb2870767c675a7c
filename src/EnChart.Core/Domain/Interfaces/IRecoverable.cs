/*
 * Exposes an instance's state and validity, a recovery attempt, and state-change notifications.
 */
using EnChart.Core.Domain.Entities;

namespace EnChart.Core.Domain.Interfaces;

public interface IRecoverable
{
    InstanceState State { get; }
    bool IsValid { get; }
    bool TryRecover();
    event EventHandler<InstanceStateChangedEventArgs>? StateChanged;
}
