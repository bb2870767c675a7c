/*
 * Tests own-ship, radar and symbol commands on their layer types. The aliases Own, Set and Sym
 * tell apart same-named command classes from three namespaces. Run executes commands at once and
 * asserts that none of them recorded a native error, and Centre reads back an object's ellipse
 * centre. The layer-choice test shows that a command with a LayerId uses that layer, one without
 * it takes the first layer of its type, and a missing or wrong-typed layer makes Execute throw
 * InvalidOperationException. BitmapUpdated handlers count how many redraws a dispatched batch
 * raises.
 */
using EnChart.Core.Application;
using EnChart.Core.Application.Commands;
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native;
using EnChart.Core.Shared.Constants;
using Xunit;
using Own = EnChart.Core.Application.Commands.Layer.Ownship;
using Set = EnChart.Core.Application.Commands.Settings;
using Sym = EnChart.Core.Application.Commands.Layer.Symbol;

namespace EnChart.Core.Tests;

public class OwnshipSymbolTests
{
    /// <summary>
    /// Returns (lon, lat), so expected tuples put longitude first: LatLng(35, 129) reads back as
    /// (129.0, 35.0). The assert fails the test if the object has no ellipse value.
    /// </summary>
    private static (double, double) Centre(ChartContext ctx, uint layer, uint id)
    {
        Assert.True(ctx.FindLayer(layer)!.GetObjectValueEllipse(id, out var lon, out var lat, out _, out _, out _));
        return (lon, lat);
    }

    /// <summary>
    /// Clearing first keeps an earlier failure from being blamed on these commands. The null check
    /// then fails the test whenever a command records a native error, even if it does not throw.
    /// </summary>
    private static void Run(ChartContext ctx, params CommandBase[] commands)
    {
        PInvokeHelper.ClearNativeError();
        foreach (var cmd in commands) cmd.Execute(ctx);
        Assert.Null(PInvokeHelper.GetLastNativeError());
    }

    [Fact]
    public async Task Own_ship_radar_and_their_settings_run_on_the_ownship_layer()
    {
        using var ctx = TestChart.Start();
        // Layer 10 is the only ownship layer, so the commands below without a LayerId run on it.
        ctx.AddLayer(ctx.CreateOwnshipLayer(10, true));
        // AddOwnship runs first so that the radar, cursor and track commands after it have an own
        // ship, and RemoveCurrentTrack names that ship's ID 5.
        Run(ctx,
            new Own.AddOwnship { Symbol = "ship", Position = new LatLng(35, 129), ID = 5, Name = "own" },
            new Own.AddRadar { ID = 6, Range = 6, Unit = UnitType.NM },
            new Own.AddRadarDetectInfo { ID = 6, Bearing = 10, Scan = [1, 2, 3], Sz = 3 },
            new Own.AddBearingCursor { Pivot = new LatLng(35, 129) },
            new Own.ShowBearingCursor { Position = new ScreenPoint(10, 20) },
            new Own.SetTrackInfo { View = TrackViewMode.Line, Color = "#FF0000", IsShow = true },
            new Own.SetVslineInfo { LineType = TrackLineType.Speed, Color = "#00FF00" },
            new Own.SetShowTrack(), new Own.SetShowVsline { Show = false }, new Own.SetShowTopLayer(),
            new Own.SetMinimapColor { Color = 0xFF102030 }, new Own.RemoveCurrentTrack { ID = 5 },
            new Set.SetTrackInfo { LayerId = 10, LineColor = "#FF0000", IsShow = true },
            new Set.SetVslineInfo { LayerId = 10, Color = "#0000FF", IsShow = false });

        // The counter is subscribed only after Run, so the commands run directly above are not
        // counted.
        var frames = 0;
        ctx.BitmapUpdated += (_, _) => frames++;
        await ctx.Dispatch(
            new AddObject { LayerId = 10, ObjectData = new EncOwnship(new LatLng(36, 128), "ship") { ID = 7 } },
            new UpdateObject { LayerId = 10, ObjectId = 7, UpdatedData = new EncOwnship(new LatLng(37, 127), "ship") { ID = 7 } });
        await TestChart.RunAsync(ctx);

        var layer = ctx.FindLayer(10)!;
        // IDs come back in insertion order, with radar 6 between the two own ships.
        Assert.Equal([5u, 6u, 7u], layer.GetObjectIds());
        Assert.Equal([ObjType.Ownship, ObjType.Radar, ObjType.Ownship], layer.GetObjectIds().Select(layer.GetObjectType));
        // The radar was given no position but reports the own ship's centre, (129, 35).
        Assert.Equal((129.0, 35.0), Centre(ctx, 10, 6));
        Assert.Equal((127.0, 37.0), Centre(ctx, 10, 7));
        // This dispatched add and update is expected to raise no BitmapUpdated at all.
        Assert.Equal(0, frames);
    }

    [Fact]
    public void Symbols_and_their_tracks_run_on_the_symbol_layer()
    {
        using var ctx = TestChart.Start();
        ctx.AddLayer(ctx.CreateSymbolLayer(20, true));
        // The first two symbols give no ID and get 1 and 2. The track, style and blink commands
        // target symbol 30 by ObjectId or by TrackType Air.
        Run(ctx,
            new Sym.AddSymbol { SymbolFile = "a.fig", Position = new LatLng(34, 128), ShowTrack = true, MinimapColor = "#00FF00", IsLost = true },
            new Sym.AddSymbol { SymbolFile = "b.fig", Position = new LatLng(33, 127) },
            new Sym.AddSymbol { SymbolFile = "c.fig", Position = new LatLng(32.5, 126.5), TrackType = TrackType.Air, ID = 30 },
            new Sym.SetLostSymbol { ObjectId = 30 }, new Sym.SetMinimapColor { ObjectId = 30, Color = "#123456" },
            new Sym.SetShowTrack { TrackType = TrackType.Air }, new Sym.SetShowTrackById { ObjectId = 30, IsShow = false },
            new Sym.SetShowVsline { TrackType = TrackType.Air },
            new Sym.SetSymbolExt { ObjectId = 30, ExtStyle = SymbolExtStyle.Circle, Paint = new EncPaint { LineColor = "#FF0000" } },
            new Sym.SetSymbolExtVisibility { ObjectId = 30, ExtStyle = (short)SymbolExtStyle.Circle, IsShow = false },
            new Sym.SetSymbolExtBlinkMode { ObjectId = 30, IsBlink = true },
            new Sym.SetTrackInfo { TrackType = TrackType.Air, View = TrackViewMode.PointLine, Color = "#FF0000" },
            new Sym.SetVslineInfo { TrackType = TrackType.Air, Color = "#FF0000" },
            new Set.SetTrackInfo { LayerId = 20, TrackType = TrackType.Air, LineColor = "#FF0000", IsShow = true },
            new Set.SetVslineInfo { LayerId = 20, TrackType = TrackType.Air, Color = "#FF0000" },
            new Sym.RemoveTrack { ObjectId = 30 }, new Sym.RemoveTrack());

        var layer = ctx.FindLayer(20)!;
        // None of the track or style commands, both RemoveTrack calls included, removes a symbol,
        // so all three remain.
        Assert.Equal([1u, 2u, 30u], layer.GetObjectIds());
        Assert.Equal(3u, layer.GetObjectCount((short)ObjType.Symbol));
        Assert.Equal((128.0, 34.0), Centre(ctx, 20, 1));
        // A symbol's centre reads back longitude first: LatLng(32.5, 126.5) gives (126.5, 32.5).
        Assert.Equal((126.5, 32.5), Centre(ctx, 20, 30));
    }

    [Fact]
    public async Task Commands_take_the_layer_by_id_else_the_first_of_its_type()
    {
        using var ctx = TestChart.Start();
        // AddLayer returns the context, so the calls chain. Two layers of each type let the test
        // tell an explicit LayerId from the default choice.
        ctx.AddLayer(ctx.CreateOwnshipLayer(10, true)).AddLayer(ctx.CreateOwnshipLayer(11, true))
            .AddLayer(ctx.CreateSymbolLayer(20, true)).AddLayer(ctx.CreateSymbolLayer(21, true));
        var frames = 0;
        ctx.BitmapUpdated += (_, _) => frames++;

        // Commands without a LayerId go to layers 10 and 20, the first added of each type. The
        // radar on layer 11 takes the centre of own ship 2 at (130, 36).
        await ctx.Dispatch(
            new Own.AddOwnship { Symbol = "ship", Position = new LatLng(35, 129), ID = 1 },
            new Own.AddOwnship { LayerId = 11, Symbol = "ship", Position = new LatLng(36, 130), ID = 2 },
            new Own.AddRadar { LayerId = 11, ID = 3 },
            new Sym.AddSymbol { SymbolFile = "a.fig", Position = new LatLng(34, 128), ID = 4 },
            new Sym.AddSymbol { LayerId = 21, SymbolFile = "a.fig", Position = new LatLng(34, 128), ID = 5 });
        await TestChart.RunAsync(ctx);

        Assert.Equal([1u], ctx.FindLayer(10)!.GetObjectIds());
        Assert.Equal([2u, 3u], ctx.FindLayer(11)!.GetObjectIds());
        Assert.Equal((130.0, 36.0), Centre(ctx, 11, 3));
        Assert.Equal([4u], ctx.FindLayer(20)!.GetObjectIds());
        Assert.Equal([5u], ctx.FindLayer(21)!.GetObjectIds());
        // The whole five-command batch raises one BitmapUpdated.
        Assert.Equal(1, frames);
    }

    [Fact]
    public void Without_a_layer_of_their_type_the_commands_take_the_layer_not_found_path()
    {
        using var ctx = TestChart.Start();
        // There is no ownship layer here: layer 1 is plain and layer 20 is a symbol layer.
        ctx.AddLayer(ctx.CreateLayer(1, true)).AddLayer(ctx.CreateSymbolLayer(20, true));

        // A missing ownship layer, a layer of the wrong type (20 for a radar, 1 for a symbol) or
        // an unknown id 99 each make Execute throw.
        Assert.Throws<InvalidOperationException>(() => new Own.AddOwnship { Symbol = "ship", Position = new LatLng(35, 129), ID = 1 }.Execute(ctx));
        Assert.Throws<InvalidOperationException>(() => new Own.AddRadar { LayerId = 20 }.Execute(ctx));
        Assert.Throws<InvalidOperationException>(() => new Sym.AddSymbol { LayerId = 1, SymbolFile = "a.fig", Position = new LatLng(34, 128) }.Execute(ctx));
        Assert.Throws<InvalidOperationException>(() => new Sym.RemoveTrack { LayerId = 99 }.Execute(ctx));
        Assert.Throws<InvalidOperationException>(() => new Set.SetTrackInfo { LayerId = 99 }.Execute(ctx));
        Assert.Throws<InvalidOperationException>(() => new Set.SetVslineInfo { LayerId = 1 }.Execute(ctx));
        // In the same setup these two commands are expected not to throw.
        new Own.SetTrackInfo().Execute(ctx);
        new Sym.SetVslineInfo { LayerId = 1 }.Execute(ctx);
        // No command above added an object to either layer.
        Assert.Equal(0u, ctx.FindLayer(1)!.GetObjectCount() + ctx.FindLayer(20)!.GetObjectCount());
    }
}
