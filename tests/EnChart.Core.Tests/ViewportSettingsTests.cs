/*
 * Checks that viewport, display-setting and resource commands change the chart instance as
 * expected. Most commands are queued with Dispatch and executed by running the command runner;
 * some are executed directly on the context. Results are read back in three ways: through Get
 * commands serialized to JSON, through ctx.Settings, or through the LL2XY and XY2LL coordinate
 * conversions. Screen positions are compared within half a pixel.
 */
using System.Text.Json;
using EnChart.Core.Application;
using EnChart.Core.Application.Commands;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Application.Commands.Layer.Manager;
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Application.Commands.Settings;
using EnChart.Core.Application.Commands.Settings.Get;
using EnChart.Core.Application.Commands.Viewport.View;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native;
using EnChart.Core.Shared.Constants;
using Xunit;
using Drag = EnChart.Core.Application.Commands.Viewport.Drag;

namespace EnChart.Core.Tests;

public class ViewportSettingsTests
{
    /// <summary>
    /// Serializing to JsonElement lets result properties such as "x" or "scale" be read by name,
    /// whatever object type the Get command returns.
    /// </summary>
    private static JsonElement Read(GetCommandBase get, ChartContext ctx) => JsonSerializer.SerializeToElement(get.ExecuteWithResult(ctx));

    /// <summary>
    /// GetCenter reports longitude as "x" and latitude as "y". The tuple is (lon, lat), the reverse
    /// of the LatLng constructor's (lat, lon) order.
    /// </summary>
    private static (double Lon, double Lat) Center(ChartContext ctx)
    {
        var c = Read(new GetCenter(), ctx);
        return (c.GetProperty("x").GetDouble(), c.GetProperty("y").GetDouble());
    }

    private static double Scale(ChartContext ctx) => Read(new GetScale(), ctx).GetProperty("scale").GetDouble();

    /// <summary>
    /// Queues every command in order, then runs the runner until its timeout so the whole queue
    /// executes.
    /// </summary>
    private static async Task Run(ChartContext ctx, params IChartCommand[] commands)
    {
        await ctx.Dispatch(commands);
        await TestChart.RunAsync(ctx);
    }

    /// <summary>
    /// The conversion must succeed, and the pixel must land within 0.5 of the expected x and y.
    /// </summary>
    private static void AssertAt(ChartContext ctx, double lon, double lat, float x, float y)
    {
        Assert.True(ctx.LL2XY(lon, lat, out var px, out var py));
        Assert.Equal(x, px, 0.5f);
        Assert.Equal(y, py, 0.5f);
    }

    [Fact]
    public async Task Viewport_commands_move_zoom_turn_and_drag_the_view()
    {
        using var ctx = TestChart.Start();
        // In the 1000×500 window the centre (129, 35) sits at pixel (500, 250).
        await Run(ctx, new SetWindow { Width = 1000, Height = 500 }, new SetCenter { Center = new LatLng(35, 129) }, new SetScale { Scale = 10000 });
        var window = Read(new GetWindow(), ctx);
        Assert.Equal((1000, 500), (window.GetProperty("width").GetInt32(), window.GetProperty("height").GetInt32()));
        Assert.Equal((129, 35), Center(ctx));
        Assert.Equal(10000, Scale(ctx));

        // The old centre is expected at x 500 − 100 = 400, with y unchanged at 250.
        await Run(ctx, new MoveScreen { Delta = new ScreenPoint(100, 0) });
        AssertAt(ctx, 129, 35, 400, 250);

        await Run(ctx, new MoveLL { Target = new LatLng(36, 130) }, new MoveBearingDistance { Target = new BearingDistance(0, 1), DistanceUnit = UnitType.NM });
        var (lon, lat) = Center(ctx);
        Assert.Equal(130, lon, 1e-9);
        // One nautical mile due north adds 1852 m / 110,950 m per degree ≈ 0.0167° of latitude,
        // within a tolerance of 1e-4; longitude stays at 130.
        Assert.Equal(36 + 1852 / 110_950.0, lat, 1e-4);

        // Zooming in halves the scale: 10000 → 5000.
        await Run(ctx, new Zoom { IsZoomIn = true });
        Assert.Equal(5000, Scale(ctx));
        Assert.True(ctx.XY2LL(10, 20, out var atLon, out var atLat));
        // A wheel delta of −240 at (10, 20) quadruples the scale, 5000 → 20000. The position that
        // was under that pixel before the zoom must still be there after it.
        await Run(ctx, new ZoomAt { Center = new ScreenPoint(10, 20), Delta = -240 });
        Assert.Equal(20000, Scale(ctx));
        AssertAt(ctx, atLon, atLat, 10, 20);

        // The position under the pointer at Begin must be under the pointer at Move's (300, 200)
        // once End runs, so the view follows the drag. Each drag step runs separately.
        Assert.True(ctx.XY2LL(100, 100, out var gripLon, out var gripLat));
        await Run(ctx, new Drag.Begin { Point = new ScreenPoint(100, 100) });
        await Run(ctx, new Drag.Move { Point = new ScreenPoint(300, 200) });
        await Run(ctx, new Drag.End());
        AssertAt(ctx, gripLon, gripLat, 300, 200);

        // LatLng(10, 20) reads back as the centre (20, 10) because of the lon/lat order.
        await Run(ctx, new SetPosition { Position = new LatLng(10, 20) }, new SetRotation { Rotation = 30 });
        Assert.Equal((20, 10), Center(ctx));
        Assert.Equal(30, Read(new GetRotation(), ctx).GetProperty("rotation").GetDouble());

        // Rotation returns to 0 first so the pixel check is axis-aligned. After the centre offset
        // of (100, 50), position (20, 10) is expected at (400, 300) instead of the window middle
        // (500, 250).
        await Run(ctx, new SetRotation { Rotation = 0 });
        await Run(ctx, new SetMoveCenter { Delta = new ScreenDelta(100, 50) });
        AssertAt(ctx, 20, 10, 400, 300);
    }

    [Fact]
    public async Task Display_settings_commands_are_kept_and_applied()
    {
        using var ctx = TestChart.Start();
        // Counts BitmapUpdated events, one per rendered frame.
        var frames = 0;
        ctx.BitmapUpdated += (_, _) => frames++;
        await Run(ctx,
            new SetBrightness { Brightness = 0.5f },
            new SetColors { BackgroundColor = "#FF102030", LandColor = "#FF405060", CoastLineColor = "#FF708090" },
            new SetContours { SafetyDepth = 12, ShallowDepth = 4, DeepDepth = 40 },
            new SetContextParameters { ShowSoundings = false, ShowLights = false, ShowShallowPattern = true, UseNationalLanguage = true, TextCode = 21, ShowText = false, GraphicsStyle = ChartGraphicsStyle.PaperChart, BoundaryStyle = ChartBoundariesStyle.Symbolized },
            new SetDisplaySettings { ShowMap = false, ShowChart = false, ChartMode = ChartDisplayMode.Night, ChartMapMode = ChartMapMode.Tile },
            new SetSymbolVisibility { Name = "BOYLAT", Show = false },
            new SetSymbolVisibility { Code = 77, Show = false },
            new SetViewingGroup { GroupName = "26010", GroupView = 0 },
            new SetTextGroup { GroupName = "11", GroupView = 2 },
            new SetTextSize { TextSize = 14 },
            new SetViewMode { Mode = ViewMode.Track, TargetId = 7 },
            new SetHeadupDisplay { Show = true, UseHeading = false },
            new SetScaleBar { Position = ScreenPosition.LeftTop, Color = "#FFAABBCC", Margin = 5, ShowNauticalMiles = true, Lineup = false },
            new SetCompass { Radius = 40, Position = ScreenPosition.RightBottom, Show = true });
        // The counter is reset after the queued commands, so only frames from ApplySettings are
        // counted; exactly one is expected.
        frames = 0;
        new ApplySettings().Execute(ctx);
        Assert.Equal(1, frames);

        var s = ctx.Settings;
        Assert.Equal(0.5f, s.GetBrightness());
        Assert.Equal(("#FF102030", "#FF405060", "#FF708090"), (s.Colors.BackgroundColor, s.Colors.LandColor, s.Colors.CoastLineColor));
        Assert.Equal((12f, 4f, 40f), (s.GetSafetyContour(), s.GetShallowContour(), s.GetDeepContour()));
        // TextCode 21 with ShowText false hides text group 21, while group 22 stays visible.
        Assert.False(s.AreSoundingsVisible() || s.AreLightsVisible() || s.IsTextVisible(21));
        Assert.True(s.IsShallowPatternVisible() && s.IsNationalLanguageUsed() && s.IsTextVisible(22));
        // PaperChart and Symbolized read back as the raw numbers 4 and 2.
        Assert.Equal((4, 2), (s.GetGraphicsStyle(), s.GetBoundaryStyle()));
        Assert.False(s.IsMapVisible() || s.IsChartVisible());
        Assert.Equal((ChartDisplayMode.Night, ChartMapMode.Tile), (s.GetChartMode(), s.GetChartMapMode()));
        // One symbol is hidden by name and another by code; an untouched symbol such as BOYCAR
        // stays visible.
        Assert.False(s.IsSymbolVisible("BOYLAT") || s.IsSymbolVisible(77u));
        Assert.True(s.IsSymbolVisible("BOYCAR"));
        Assert.Equal((0, 2, 14), (s.GetViewingGroup("26010"), s.GetTextGroup("11"), s.GetTextSize()));
        Assert.Equal((ViewMode.Track, 7u), (s.GetViewMode(out var tid), tid));
        Assert.True(s.GetHeadupDisplay(out var heading));
        Assert.False(heading);
        Assert.Equal((ScreenPosition.LeftTop, "#FFAABBCC", 5f, true, false), s.GetScaleBar());
    }

    [Fact]
    public async Task Resource_commands_reach_the_layer_manager_and_unreadable_files_fail_quietly()
    {
        using var ctx = TestChart.Start();
        // The file holds one byte, yet LoadSymbol accepts it, as checked further down.
        var folder = Directory.CreateTempSubdirectory().FullName;
        var file = Path.Combine(folder, "symbols.dat");
        File.WriteAllText(file, "x");
        var layer = ctx.CreateLayer(9, true);
        ctx.AddLayer(layer);
        new AddObject { LayerId = 9, ObjectData = new EncCircle(new LatLng(35, 129), 2, UnitType.NM) { ID = 5 } }.Execute(ctx);
        // Object 5 is selected first so SelectAllClear can be seen to clear the selection (0
        // selected) while keeping the object (count 1).
        Assert.True(layer.SelectObjectById(5));

        await Run(ctx, new SetImageFolder { Folder = folder }, new LoadSymbol { SymbolFile = file }, new AddLinePattern { Intervals = [4, 2] },
            new AddFillPattern { FileName = file }, new SetSelectColor { Color = "#FFFF0000", Width = 3 }, new SelectAllClear());
        Assert.Equal(folder, new GetImageFolder().ExecuteWithResult(ctx));
        Assert.Equal((0u, 1u), (layer.GetSelectObjectCount(), layer.GetObjectCount()));
        Assert.True(ctx.LoadSymbol(file));

        var missing = Path.Combine(folder, "missing.dat");
        // The last native error is process-wide, so it is cleared first. Each failing command then
        // leaves the name of its own native function.
        PInvokeHelper.ClearNativeError();
        (CommandBase, string)[] failing = [(new LoadSymbol { SymbolFile = missing }, "IEncLayerMgr_LoadSymbol"),
            (new AddFillPattern { FileName = missing }, "IEncLayerMgr_AddFillPattern"), (new SetImageFolder { Folder = missing }, "IEncLayerMgr_SetImageFolder")];
        // Each command runs directly, and the error it records names the native function that
        // failed.
        foreach (var (cmd, func) in failing)
        {
            cmd.Execute(ctx);
            Assert.Equal(func, PInvokeHelper.GetLastNativeError()?.FuncName);
        }
        Assert.False(ctx.LoadSymbol(missing));
        // The failed SetImageFolder leaves the earlier folder in place.
        Assert.Equal(folder, new GetImageFolder().ExecuteWithResult(ctx));

        // With Delete set, SelectAllClear removes the selected objects instead of only deselecting
        // them, so the count drops to 0.
        Assert.True(layer.SelectObjectById(5));
        new SelectAllClear { Delete = true }.Execute(ctx);
        Assert.Equal(0u, layer.GetObjectCount());
    }

    [Fact]
    public async Task Partial_settings_updates_keep_the_fields_not_given()
    {
        using var ctx = TestChart.Start();
        // Every field gets a full value first; the next batch then sets one field per command.
        await Run(ctx,
            new SetColors { BackgroundColor = "#FF010203", LandColor = "#FF040506", CoastLineColor = "#FF070809" },
            new SetContours { SafetyDepth = 12, SafetyColor = "#FF0A0B0C", ShallowDepth = 4, ShallowColor = "#FF0D0E0F", DeepDepth = 40, DeepColor = "#FF101112" },
            new SetCompass { Radius = 44, Position = ScreenPosition.RightTop, CircleColor = "#FF202122", NorthColor = "#FF232425", SouthColor = "#FF262728" },
            new SetScaleBar { Position = ScreenPosition.RightTop, Color = "#FF111111", Margin = 6, ShowNauticalMiles = true, Lineup = true, Show = false },
            new SetHeadupDisplay { Show = true, UseHeading = false });
        await Run(ctx, new SetColors { LandColor = "#FFAAAAAA" }, new SetContours { ShallowDepth = 3 }, new SetCompass { Radius = 52 }, new SetScaleBar { Margin = 9 }, new SetHeadupDisplay { Show = false });

        var s = ctx.Settings;
        // Fields left out of the second batch keep the values from the first, e.g. background and
        // coast line colours; only land colour changes.
        Assert.Equal(("#FF010203", "#FFAAAAAA", "#FF070809"), (s.Colors.BackgroundColor, s.Colors.LandColor, s.Colors.CoastLineColor));
        Assert.Equal((12f, 3f, 40f), (s.GetSafetyContour(), s.GetShallowContour(), s.GetDeepContour()));
        Assert.Equal(("#FF0A0B0C", "#FF0D0E0F", "#FF101112"), (s.Contours.SafetyColor, s.Contours.ShallowColor, s.Contours.DeepColor));
        var compass = s.Compass;
        Assert.Equal((52f, ScreenPosition.RightTop, "#FF202122", "#FF232425", "#FF262728"), (compass.Radius, compass.Position, compass.CircleColor, compass.NorthColor, compass.SouthColor));
        // The GetScaleBar tuple has no Show member, so Show is checked on the next line.
        Assert.Equal((ScreenPosition.RightTop, "#FF111111", 9f, true, true), s.GetScaleBar());
        Assert.False(s.ScaleBar.Show);
        // Show and UseHeading both read back false after the partial update.
        Assert.False(s.GetHeadupDisplay(out var heading) || heading);
    }

    [Fact]
    public async Task SetScaleAdvanced_takes_the_first_mode_given()
    {
        // The size is given explicitly because the expected scales depend on the 640-pixel width
        // and the pixel radius.
        using var ctx = TestChart.Start(640, 480);
        var radius = new ScaleByRadiusParams { Center = new LatLng(10, 20), Radius = 1, Unit = UnitType.NM, MoveCenter = true };
        // Radius mode wins over ScaleInMeters: 1852 m over 240 px at 0.00028 m per pixel gives a
        // scale of about 27,559.5, and MoveCenter moves the centre to (20, 10).
        await Run(ctx, new SetScaleAdvanced { ScaleByRadius = radius, ScaleInMeters = 2.8 });
        Assert.Equal((20, 10), Center(ctx));
        Assert.Equal(1852 / 240.0 / 0.00028, Scale(ctx), 1e-6);

        // With Unit null, 240 is taken as metres: 240 / 240 / 0.00028 ≈ 3571.4. MoveCenter null
        // leaves the centre at (20, 10).
        await Run(ctx, new SetScaleAdvanced { ScaleByRadius = radius with { Center = new LatLng(0, 0), Radius = 240, Unit = null, MoveCenter = null } });
        Assert.Equal((20, 10), Center(ctx));
        Assert.Equal(1 / 0.00028, Scale(ctx), 1e-6);

        // Bounds mode wins over ScaleByWindowWidth and centres on (1.5, 1.5). One degree across
        // 100 px should span about 111 km, hence the range check on metres per 100 px.
        await Run(ctx, new SetScaleAdvanced { ScaleByBounds = new ScaleByBoundsParams { Bounds = new LatLngBounds(1, 2, 2, 1), Width = 100, Height = 100, MoveCenter = true }, ScaleByWindowWidth = 1 });
        Assert.Equal((1.5, 1.5), Center(ctx));
        Assert.InRange(Scale(ctx) * 0.00028 * 100, 110_000, 112_000);

        // ScaleInMeters wins over ScaleByWindowWidth: 2.8 / 0.00028 = 10000.
        await Run(ctx, new SetScaleAdvanced { ScaleInMeters = 2.8, ScaleByWindowWidth = 1 });
        Assert.Equal(10000, Scale(ctx), 1e-6);
        // 6400 m across the 640-pixel width is 10 m per pixel, giving 10 / 0.00028 ≈ 35,714. The
        // centre stays where the bounds mode put it.
        await Run(ctx, new SetScaleAdvanced { ScaleByWindowWidth = 6400 });
        Assert.Equal(6400 / 640 / 0.00028, Scale(ctx), 1e-6);
        Assert.Equal((1.5, 1.5), Center(ctx));
    }
}
