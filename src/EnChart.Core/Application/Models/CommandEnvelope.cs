/*
 * Immutable envelope holding one command and its creation time in UTC Unix milliseconds; IsBatch
 * false tells the dispatcher to cast it to the single-command interface.
 */
using EnChart.Core.Application.Interfaces;

namespace EnChart.Core.Application.Models;

public readonly record struct CommandEnvelope(
    IChartCommand Command,
    long Timestamp) : ISingleCommandEnvelope, ICommandEnvelope
{
    public bool IsBatch => false;

    public static CommandEnvelope Create(IChartCommand command) =>
        new(command, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
}
