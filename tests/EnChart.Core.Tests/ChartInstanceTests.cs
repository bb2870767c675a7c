/*
 * Exercises a chart instance end to end: starting, resizing and disposing it, the command runner's
 * ordering and merging rules, command sources feeding the runner, native error reporting and
 * native library loading. Probe records append their name to a shared list when executed, so each
 * test checks what ran, and in what order, by comparing that list. Marker interfaces mixed into
 * the probes (priority, settings, auto-update) pick the dispatcher path under test. Commands are
 * queued with Dispatch and then run by TestChart.RunAsync before anything is asserted.
 */
using System.Runtime.CompilerServices;
using EnChart.Core.Application;
using EnChart.Core.Application.Commands;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Application.Models;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native;
using Xunit;

namespace EnChart.Core.Tests;

public class ChartInstanceTests
{
    /// <summary>
    /// Executing appends Name to the shared Log; that entry is the only effect the tests observe.
    /// </summary>
    private record Probe(List<string> Log, string Name) : CommandBase
    {
        public override void Execute(IChartContext context) => Log.Add(Name);
    }

    /// <summary>
    /// Adds only the priority marker, so it must run ahead of commands that were queued before it.
    /// </summary>
    private record UrgentProbe(List<string> Log, string Name) : Probe(Log, Name), IPriorityCommand;

    /// <summary>
    /// Every instance shares the key "merge", so queued copies collapse into the latest one; only
    /// merge-2 reaches the log.
    /// </summary>
    private record MergingProbe(List<string> Log, string Name) : Probe(Log, Name)
    {
        public override bool CanCoalesce => true;
        public override string CoalesceKey => "merge";
    }

    /// <summary>
    /// Carries both the settings and the auto-update markers: the test expects one frame after it,
    /// from applying settings, even though auto-update suppresses the chart's own update.
    /// </summary>
    private record SettingsProbe(List<string> Log, string Name) : Probe(Log, Name), ISettingsCommand, IAutoUpdateCommand;

    private record QuietProbe(List<string> Log, string Name) : Probe(Log, Name), IAutoUpdateCommand;

    /// <summary>
    /// Yields the given envelopes in order, yielding the thread before each so delivery is
    /// asynchronous, then ends; every subscription replays the whole array.
    /// </summary>
    private sealed class ListSource(params ICommandEnvelope[] envelopes) : ICommandSource
    {
        public async IAsyncEnumerable<ICommandEnvelope> SubscribeAsync([EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            foreach (var envelope in envelopes)
            {
                await Task.Yield();
                yield return envelope;
            }
        }
    }

    /// <summary>
    /// Delivers one envelope, then fails with an IOException, so the runner's handling of a broken
    /// source can be checked.
    /// </summary>
    private sealed class LostSource(ICommandEnvelope first) : ICommandSource
    {
        public async IAsyncEnumerable<ICommandEnvelope> SubscribeAsync([EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            yield return first;
            await Task.Yield();
            throw new IOException("connection lost");
        }
    }

    [Fact]
    public async Task A_chart_starts_keeps_its_window_and_stops()
    {
        // The runner's loop must end once the chart is disposed, otherwise awaiting run would
        // never finish.
        var running = TestChart.Start();
        var run = running.CommandRunner.RunAsync();
        await Task.Delay(50);
        running.Dispose();
        await run;

        var ctx = TestChart.Start(320, 200);
        Assert.Equal((320, 200), ctx.Settings.GetWindow());

        // Width and Height feed straight into the settings' window size; no command or update is
        // needed before reading it back.
        ctx.Width = 400;
        ctx.Height = 300;
        Assert.Equal((400, 300), ctx.Settings.GetWindow());

        // Shutdown then Startup is allowed and a second Dispose is harmless, but Startup after
        // Dispose throws.
        ctx.Shutdown();
        ctx.Startup();
        ctx.Dispose();
        ctx.Dispose();
        Assert.Throws<ObjectDisposedException>(() => ctx.Startup());

        Assert.Throws<InvalidOperationException>(() => new ChartContext(Path.Combine(Path.GetTempPath(), "no-such-chart.cfg"), 100, 100));
    }

    [Fact]
    public async Task The_runner_runs_priority_commands_first_merges_coalescing_ones_and_updates_the_chart_once()
    {
        using var ctx = TestChart.Start();
        var log = new List<string>();
        var frames = 0;
        // Each frame holds four bytes per pixel: 640 × 480 × 4 = 1,228,800 bytes.
        ctx.BitmapUpdated += (_, e) => { frames++; Assert.Equal(640 * 480 * 4, e.DataLength); };

        // The merging pair is queued behind a normal command and the urgent one after all three;
        // the expected log urgent, normal, merge-2 shows that priority beats queue order and that
        // merge-1 gives way to its later copy.
        await ctx.Dispatch(new Probe(log, "normal"), new MergingProbe(log, "merge-1"), new MergingProbe(log, "merge-2"));
        await ctx.Dispatch(new UrgentProbe(log, "urgent"));
        await TestChart.RunAsync(ctx);

        Assert.Equal(["urgent", "normal", "merge-2"], log);
        // Four commands, one frame: the run renders once rather than once per command.
        Assert.Equal(1, frames);
    }

    [Fact]
    public async Task Settings_commands_apply_the_settings_and_auto_update_commands_render_nothing()
    {
        using var ctx = TestChart.Start();
        var log = new List<string>();
        var frames = 0;
        ctx.BitmapUpdated += (_, _) => frames++;

        // Auto-update only, so the runner does not call UpdateChart and no frame appears.
        await ctx.Dispatch(new QuietProbe(log, "quiet"));
        await TestChart.RunAsync(ctx);
        Assert.Equal(0, frames);

        await ctx.Dispatch(new SettingsProbe(log, "settings"));
        await TestChart.RunAsync(ctx);
        Assert.Equal(1, frames);
        Assert.Equal(["quiet", "settings"], log);
    }

    [Fact]
    public async Task A_command_source_feeds_the_runner_and_the_direct_run()
    {
        var log = new List<string>();
        // One plain envelope, then a batch of two; the log shows the batch members run in their
        // listed order after the first.
        var source = new ListSource(
            CommandEnvelope.Create(new Probe(log, "one")),
            BatchCommandEnvelope.Create([new Probe(log, "two"), new Probe(log, "three")]));

        using (var ctx = TestChart.Start(source: source))
        {
            // The 400 ms token bounds the run in case it keeps waiting on the source after the
            // last envelope.
            using var cts = new CancellationTokenSource(400);
            await ctx.RunAsync(cts.Token);
            Assert.Equal(["one", "two", "three"], log);

            log.Clear();
            // RunDirectAsync subscribes again, and ListSource replays its array, so the same three
            // commands run once more.
            await ctx.RunDirectAsync();
            Assert.Equal(["one", "two", "three"], log);
        }

        using (var lost = TestChart.Start(source: new LostSource(CommandEnvelope.Create(new Probe(log, "four")))))
        {
            using var cts = new CancellationTokenSource(5000);
            // The IOException from the source comes out of RunAsync; the still uncancelled token
            // shows the failure, not the timeout, ended the run.
            await Assert.ThrowsAsync<IOException>(() => lost.RunAsync(cts.Token));
            Assert.False(cts.IsCancellationRequested);
        }

        using var noSource = TestChart.Start();
        // Without a command source both run methods throw instead of idling.
        await Assert.ThrowsAsync<InvalidOperationException>(() => noSource.RunAsync());
        await Assert.ThrowsAsync<InvalidOperationException>(() => noSource.RunDirectAsync());
    }

    [Fact]
    public void A_failed_native_call_is_reported_through_the_callback_and_the_last_error()
    {
        using var ctx = TestChart.Start();
        var logged = new List<string>();
        var reported = new List<NativeErrorEventArgs>();
        // The logger, callback and event are static on PInvokeHelper, so the handler is detached
        // in finally to keep other tests' errors away from it.
        PInvokeHelper.SetLogger(logged.Add);
        PInvokeHelper.RegisterNativeErrorCallback();
        EventHandler<NativeErrorEventArgs> onError = (_, e) => reported.Add(e);
        PInvokeHelper.NativeErrorOccurred += onError;
        try
        {
            PInvokeHelper.ClearNativeError();
            Assert.Null(PInvokeHelper.GetLastNativeError());

            // Layer 4711 was never added, so the native FindLayer call fails; the wrapper returns
            // null and records the failure under the native function's name.
            Assert.Null(ctx.LayerMgr.FindLayer(4711));

            var error = PInvokeHelper.GetLastNativeError();
            Assert.NotNull(error);
            Assert.Equal("IEncLayerMgr_FindLayer", error.FuncName);
            Assert.Contains(reported, e => e.FuncName == "IEncLayerMgr_FindLayer");
            Assert.Contains(logged, l => l.Contains("IEncLayerMgr_FindLayer"));

            PInvokeHelper.ClearNativeError();
            Assert.Null(PInvokeHelper.GetLastNativeError());
        }
        finally
        {
            PInvokeHelper.NativeErrorOccurred -= onError;
        }
    }

    [Fact]
    public void The_native_library_loads_from_its_folder_and_nowhere_else()
    {
        var empty = Directory.CreateTempSubdirectory().FullName;
        // An empty folder holds no native library, so Load throws FileNotFoundException rather
        // than looking anywhere else.
        Assert.Throws<FileNotFoundException>(() => NativeLibraryLoader.Load(empty));

        // The test output folder holds the library, so Load succeeds, and Unload releases it
        // again.
        NativeLibraryLoader.Load(AppContext.BaseDirectory);
        NativeLibraryLoader.Unload();
    }
}
