namespace EnChart.Core.Application.Commands.Measure;

/// <summary>
/// Remove the last measurement result.
///
/// Empty payload.
/// </summary>
public record Remove : CommandBase
{
    public override void Execute(Domain.Interfaces.IChartContext context)
    {
        // A false result becomes an exception so the failure reaches the caller.
        if (!context.CalRemove())
        {
            throw new System.InvalidOperationException("Failed to remove measurement");
        }
    }
}
