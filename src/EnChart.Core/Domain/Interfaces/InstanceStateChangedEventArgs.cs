namespace EnChart.Core.Domain.Interfaces;

/// <summary>
/// Instance state changed event args
/// </summary>
public class InstanceStateChangedEventArgs : EventArgs
{
    /// <summary>
    /// Previous state
    /// </summary>
    public Entities.InstanceState PreviousState { get; }
    
    /// <summary>
    /// Current state
    /// </summary>
    public Entities.InstanceState CurrentState { get; }
    
    /// <summary>
    /// Exception that caused the state change
    /// </summary>
    public Exception? Cause { get; }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="InstanceStateChangedEventArgs"/> class
    /// </summary>
    /// <param name="previousState">Previous state</param>
    /// <param name="currentState">Current state</param>
    /// <param name="cause">Exception that caused the state change</param>
    public InstanceStateChangedEventArgs(
        Entities.InstanceState previousState,
        Entities.InstanceState currentState,
        Exception? cause = null)
    {
        PreviousState = previousState;
        CurrentState = currentState;
        Cause = cause;
    }
}
