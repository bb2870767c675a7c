/*
 * Checks that a chart snapshot captures the view, window size, display settings, colours, contours
 * and layer objects, and that restoring it puts all of them back. Restoring is done either
 * directly or through TryRecover after a crashing command. ViewAndLayerSnapshot sets a known
 * state, takes the snapshot, then changes every captured value, so AssertRestored can only pass if
 * the restore overwrote the live state. The crash tests dispatch a command that throws
 * NativeInstanceCrashException, run the command runner, and then check the instance state and the
 * recovery.
 */
using EnChart.Core.Application;
using EnChart.Core.Application.Commands;
using EnChart.Core.Application.Commands.Layer.Common;
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Application.Commands.Settings;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Exceptions;
using Xunit;

namespace EnChart.Core.Tests;

public class SnapshotRecoveryTests
{
    /// <summary>
    /// Throws the native-crash exception from Execute, so the crashed state is reached through the
    /// normal dispatch path.
    /// </summary>
    private record CrashingCommand : CommandBase
    {
        public override void Execute(IChartContext context) => throw new NativeInstanceCrashException("native crash");
    }

    /// <summary>
    /// The circles differ only by ID, so layer checks compare object IDs alone.
    /// </summary>
    private static EncCircle Circle(uint id) => new(new LatLng(35, 129), 1, UnitType.NM) { ID = id };

    private static (IChartLayer layer, ChartSnapshot snapshot) ViewAndLayerSnapshot(ChartContext ctx)
    {
        var layer = ctx.CreateLayer(1, true);
        ctx.AddLayer(layer);
        new AddObject { LayerId = 1, ObjectData = Circle(5) }.Execute(ctx);
        ctx.Settings.SetPosition(129.5, 35.25);
        ctx.Settings.SetScale(25000);
        ctx.Settings.SetRotation(30);
        ctx.Settings.SetBrightness(0.5f);
        new SetDisplaySettings { ChartMode = ChartDisplayMode.Night, ShowMap = false, DisplayCategory = ChartDisplayCategory.All }.Execute(ctx);
        new SetColors { LandColor = "#FF7A6A4F", CoastLineColor = "#FF102030" }.Execute(ctx);
        new SetContours { ShallowDepth = 4, ShallowColor = "#FF0D0E0F", DeepDepth = 40, DeepColor = "#FF101112" }.Execute(ctx);

        var snapshot = ctx.CreateSnapshot();
        // Objects enter the snapshot per layer id, so the snapshot records layer 1 holding only
        // circle 5.
        ctx.AddLayerObjectsToSnapshot(snapshot, 1, [Circle(5)]);

        // Each value captured above is changed here, including width 300 and the layer contents,
        // so restored values cannot come from the live state.
        ctx.Settings.SetPosition(10, 10);
        ctx.Settings.SetScale(90000);
        ctx.Settings.SetRotation(0);
        ctx.Settings.SetBrightness(1f);
        ctx.Settings.SetChartMode(ChartDisplayMode.Day);
        new SetDisplaySettings { ShowMap = true, ShowChart = false, DisplayCategory = ChartDisplayCategory.Base }.Execute(ctx);
        new SetColors { LandColor = "#FFCCCCCC", CoastLineColor = "#FF000000" }.Execute(ctx);
        new SetContours { ShallowDepth = 10, ShallowColor = "#FF000000", DeepDepth = 100, DeepColor = "#FF000000" }.Execute(ctx);
        ctx.Width = 300;
        new RemoveAllObjects { LayerId = 1 }.Execute(ctx);
        new AddObject { LayerId = 1, ObjectData = Circle(6) }.Execute(ctx);
        return (layer, snapshot);
    }

    private static void AssertRestored(ChartContext ctx, IChartLayer layer)
    {
        Assert.Equal((129.5, 35.25), ctx.Settings.GetPosition());
        Assert.Equal(25000, ctx.Settings.GetScale());
        Assert.Equal(30, ctx.Settings.GetRotation());
        Assert.Equal(0.5f, ctx.Settings.GetBrightness());
        Assert.Equal(ChartDisplayMode.Night, ctx.Settings.GetChartMode());
        // 640×480 is the size TestChart.Start opened with, not the width of 300 set after the
        // snapshot, so the window size is restored too.
        Assert.Equal((640, 480), ctx.Settings.GetWindow());
        Assert.Equal((640, 480), (ctx.Width, ctx.Height));
        Assert.Equal((false, true), (ctx.Settings.IsMapVisible(), ctx.Settings.IsChartVisible()));
        Assert.Equal(ChartDisplayCategory.All, ctx.Settings.GetDisplayCategory());
        Assert.Equal(("#FF7A6A4F", "#FF102030"), (ctx.Settings.Colors.LandColor, ctx.Settings.Colors.CoastLineColor));
        var contours = ctx.Settings.Contours;
        Assert.Equal((4f, "#FF0D0E0F", 40f, "#FF101112"), (contours.ShallowDepth, contours.ShallowColor, contours.DeepDepth, contours.DeepColor));
        // Circle 6, added after the snapshot, must be gone.
        Assert.Equal([5u], layer.GetObjectIds());
    }

    [Fact]
    public void A_snapshot_brings_back_the_view_the_chart_mode_and_the_layer_objects()
    {
        using var ctx = TestChart.Start();
        var (layer, snapshot) = ViewAndLayerSnapshot(ctx);
        Assert.Same(snapshot, ctx.GetLastSnapshot());

        ctx.RestoreFromSnapshot(ctx.GetLastSnapshot()!);

        AssertRestored(ctx, layer);

        // A default snapshot's colour strings parse through HexToArgb to these ARGB values, e.g.
        // the coast line colour to 0xFF000000.
        var defaults = new ChartSnapshot();
        Assert.Equal([0xFF000000u, 0xFFFF0000u, 0xFFFF0000u, 0xFF0000FFu],
            new[] { defaults.CoastLineColor, defaults.DeepContourColor, defaults.CompassNorthColor, defaults.CompassSouthColor }.Select(ChartSnapshot.HexToArgb));
    }

    [Fact]
    public async Task A_native_crash_in_a_command_marks_the_chart_crashed_until_it_recovers_from_the_last_snapshot()
    {
        using var ctx = TestChart.Start();
        var (layer, _) = ViewAndLayerSnapshot(ctx);
        var states = new List<InstanceState>();
        // Distinct collapses repeated events, so only the order in which each state first appears
        // is checked.
        ctx.StateChanged += (_, e) => states.Add(e.CurrentState);

        await ctx.Dispatch(new CrashingCommand());
        // Dispatch only queues the command; it runs inside RunAsync, which stops when its 300 ms
        // token cancels.
        await TestChart.RunAsync(ctx);

        Assert.Equal(InstanceState.Crashed, ctx.State);
        Assert.False(ctx.IsValid);
        // Recovery uses the snapshot taken in ViewAndLayerSnapshot.
        Assert.True(ctx.TryRecover());
        Assert.Equal(InstanceState.Normal, ctx.State);
        Assert.Equal([InstanceState.Crashed, InstanceState.Recovering, InstanceState.Normal], states.Distinct());
        AssertRestored(ctx, layer);
    }

    [Fact]
    public async Task TryRecover_needs_a_crash_and_a_snapshot()
    {
        using var ctx = TestChart.Start();
        // With no crash, TryRecover reports success and the state stays Normal. After a crash with
        // no snapshot taken, it fails and the state stays Crashed.
        Assert.True(ctx.TryRecover());
        Assert.Equal(InstanceState.Normal, ctx.State);

        await ctx.Dispatch(new CrashingCommand());
        await TestChart.RunAsync(ctx);

        Assert.False(ctx.TryRecover());
        Assert.Equal(InstanceState.Crashed, ctx.State);
    }
}
