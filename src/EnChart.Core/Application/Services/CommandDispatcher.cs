/*
 * Queues chart commands and runs them one at a time on the loop started by RunAsync. EnqueueAsync
 * sends each command to either a priority channel or a normal channel. Successful executions set
 * dirty flags, and when the normal queue runs dry FlushAndUpdateAsync turns those flags into one
 * settings apply and one chart update. Stop or Dispose cancels the loop, which then flushes one
 * final time.
 */
using System.Threading.Channels;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.Interfaces.Internals;
using EnChart.Core.Shared.Exceptions;

namespace EnChart.Core.Application.Services;

public sealed class CommandDispatcher : ICommandDispatcher, IDisposable, ICommandRunner
{
    private readonly IChartContext _context;
    private readonly CommandDispatcherOptions _options;

    private readonly Channel<IChartCommand> _priorityChannel;
    private readonly Channel<IChartCommand> _normalChannel;

    /// <summary>
    /// Holds pending coalescable commands by CoalesceKey; a later command with the same key
    /// replaces the earlier one, so only the last one runs.
    /// </summary>
    private readonly Dictionary<string, IChartCommand> _coalescedCommands = new();
    private bool _isDirty;
    private bool _isSettingsDirty;
    private CancellationTokenSource? _cts;

    private bool _disposed;

    public CommandDispatcher(
        IChartContext context,
        CommandDispatcherOptions? options = null)
    {
        _context = context;
        _options = options ?? new();

        _priorityChannel = Channel.CreateUnbounded<IChartCommand>(new UnboundedChannelOptions
        {
            SingleReader = true
        });

        _normalChannel = Channel.CreateUnbounded<IChartCommand>(new UnboundedChannelOptions
        {
            SingleReader = true
        });
    }

    public async ValueTask EnqueueAsync(ICommandEnvelope envelope, CancellationToken ct = default)
    {
        if (envelope.IsBatch)
        {
            var batch = (IBatchCommandEnvelope)envelope;
            foreach (var command in batch.Commands)
            {
                await EnqueueCommandAsync(command, ct);
            }
        }
        else
        {
            var single = (ISingleCommandEnvelope)envelope;
            await EnqueueCommandAsync(single.Command, ct);
        }
    }

    private ValueTask EnqueueCommandAsync(IChartCommand command, CancellationToken ct)
    {
        var channel = CommandProcessorBase_Helpers.IsPriorityCommand(command)
            ? _priorityChannel
            : _normalChannel;

        return channel.Writer.WriteAsync(command, ct);
    }

    /// <summary>
    /// Order example: with priority P1 and normal N1 and N2 queued, the loop runs P1, then N1, then
    /// any newly arrived priority commands, then N2, then a flush and update once the normal
    /// channel is empty.
    /// </summary>
    public async Task RunAsync(CancellationToken ct = default)
    {
        _cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
        var token = _cts.Token;

        try
        {
            while (!token.IsCancellationRequested)
            {
                while (_priorityChannel.Reader.TryRead(out var pCmd))
                {
                    await ExecuteAsync(pCmd);
                }

                if (_normalChannel.Reader.TryRead(out var nCmd))
                {
                    await ProcessNormalCommandAsync(nCmd);
                    // Restarts the loop so that priority commands run before the next normal one.
                    continue;
                }

                await FlushAndUpdateAsync();

                // Waits a fixed 16 ms instead of awaiting the channels, and the token is checked
                // only at the top of the loop.
                await WaitForAnyChannelAsync(token);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            // Runs on every exit path, so parked coalesced commands and pending settings or chart
            // updates are applied; commands still in the channels are not executed.
            await FlushAndUpdateAsync();
        }
    }

    public void Stop()
    {
        _cts?.Cancel();
    }

    private async ValueTask ProcessNormalCommandAsync(IChartCommand command)
    {
        // Example: A and B share key k, and C cannot coalesce. A is replaced by B, and flushing
        // before C makes B run just ahead of C.
        if (_options.EnableCoalescing && command.CanCoalesce)
        {
            _coalescedCommands[command.CoalesceKey] = command;
            return;
        }

        await FlushCoalescedCommandsAsync();

        await ExecuteAsync(command);
    }

    private async ValueTask ExecuteAsync(IChartCommand command)
    {
        try
        {
            await command.ExecuteAsync(_context);

            // Flags are set only after the command succeeds; auto-update commands and ownship add
            // or update commands do not mark the chart dirty.
            if (CommandProcessorBase_Helpers.IsAutoUpdateCommand(command) is false)
                _isDirty = true;

            if (CommandProcessorBase_Helpers.IsSettingsCommand(command))
                _isSettingsDirty = true;
        }
        catch (NativeInstanceCrashException ex) when (_context is IChartContext_Internal chart)
        {
            // Native crashes go to the context's internal handler; if the context lacks that
            // interface, the filter fails and the general catch below logs the error.
            chart.HandleNativeCrash(ex);
        }
        catch (Exception ex)
        {
            // Logs and swallows other failures, so one failing command does not stop the loop or
            // the commands after it.
            Console.Error.WriteLine($"[CommandDispatcher] {command.GetType().Name} failed: {ex.Message}");
        }
    }

    private async ValueTask FlushCoalescedCommandsAsync()
    {
        if (_coalescedCommands.Count == 0) return;

        foreach (var command in _coalescedCommands.Values)
        {
            await ExecuteAsync(command);
        }

        _coalescedCommands.Clear();
    }

    private async ValueTask FlushAndUpdateAsync()
    {
        await FlushCoalescedCommandsAsync();

        // Settings are applied before the chart update, and each flag is cleared only when its
        // option is enabled, so with the option off the flag stays set.
        if (_isSettingsDirty &&
            _options.EnableAutoApplySettings)
        {
            _context.Settings.ApplySettings();
            _isSettingsDirty = false;
        }

        if (_isDirty && _options.EnableAutoUpdate)
        {
            _context.UpdateChart();
            _isDirty = false;
        }
    }

    private async Task WaitForAnyChannelAsync(CancellationToken ct)
    {
        await Task.Delay(16);
    }

    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;

        _cts?.Cancel();
        _cts?.Dispose();

        _priorityChannel.Writer.Complete();
        _normalChannel.Writer.Complete();
    }
}

public record CommandDispatcherOptions
{
    /// <summary>
    /// 启用命令合并（仅对 CanCoalesce=true 的命令）
    /// </summary>
    public bool EnableCoalescing { get; init; } = true;

    /// <summary>
    /// 启用自动图表刷新
    /// </summary>
    public bool EnableAutoUpdate { get; init; } = true;

    /// <summary>
    /// 启用自动应用设置
    /// </summary>
    public bool EnableAutoApplySettings { get; init; } = true;

    /// <summary>
    /// Worker 数量（auto = ProcessorCount）
    /// </summary>
    public int PartitionCount { get; init; } = Environment.ProcessorCount;
}
