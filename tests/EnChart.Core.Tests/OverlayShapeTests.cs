/*
 * Tests that overlay and shape commands put their objects on the right layer, with the expected
 * centre, angles and paint, by reading them back through the layer's arc and paint getters. Each
 * test starts a chart with TestChart.Start and adds the layers it needs. Commands sent with
 * Execute take effect at once, while Dispatch only queues them, so those tests await
 * TestChart.RunAsync before asserting. The helpers share the point Pos and overlay layer id 1. The
 * shape test writes a header-only shape file to a temporary directory and checks the native error
 * that PInvokeHelper records.
 */
using EnChart.Core.Application;
using EnChart.Core.Application.Commands.Layer.Common;
using EnChart.Core.Application.Commands.Layer.Overlay;
using EnChart.Core.Application.Commands.Layer.Ownship;
using EnChart.Core.Application.Commands.Layer.Shape;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native;
using EnChart.Core.Shared.Constants;
using Xunit;

namespace EnChart.Core.Tests;

public class OverlayShapeTests
{
    /// <summary>
    /// Every overlay here is centred on this point. LatLng takes latitude first, so the arc getter
    /// reports Lon 129.05 and Lat 35.1.
    /// </summary>
    private static readonly LatLng Pos = new(35.1, 129.05);

    /// <summary>
    /// The overlay gets id 1, and Only and the commands that name LayerId 1 rely on that id. The
    /// caller disposes the returned context through using.
    /// </summary>
    private static ChartContext StartWithOverlay(out IChartLayer overlay)
    {
        var ctx = TestChart.Start();
        overlay = ctx.CreateOverlayLayer(1, true);
        ctx.AddLayer(overlay);
        return ctx;
    }

    /// <summary>
    /// Asserts that layer 1 holds exactly one object of the type and returns its id, so the test
    /// fails on zero matches or on several.
    /// </summary>
    private static uint Only(ChartContext ctx, ObjType type)
        => Assert.Single(new GetObjectIds { LayerId = 1, ObjectType = (short)type }.ExecuteWithResult(ctx));

    /// <summary>
    /// Asserts that the arc getter succeeded and keeps only the centre and the two angles, dropping
    /// its other outputs.
    /// </summary>
    private static (double Lon, double Lat, float Start, float Sweep) Arc(IChartLayer layer, uint id)
    {
        Assert.True(layer.GetObjectValueArc(id, out var lon, out var lat, out _, out _, out var start, out var sweep, out _));
        return (lon, lat, start, sweep);
    }

    [Fact]
    public async Task Overlays_are_added_to_the_overlay_layer_at_their_position()
    {
        using var ctx = StartWithOverlay(out var overlay);
        // The three overlay commands without a LayerId still land on layer 1, the only overlay
        // layer. Nothing is applied until RunAsync is awaited.
        await ctx.Dispatch(
            new AddRangeCircle { Center = Pos, Count = 3, Distance = 1, Unit = UnitType.NM, Color = "#FF00FF00" },
            new AddRangeSector { Center = Pos, StartAngle = 30, SweepAngle = 60, Color = "#FFFF0000" },
            new AddAzimuthCircle { AAC = 36 },
            new AddGrid { LayerId = 1, ID = 7, LineColor = "#FF0000FF" });
        await TestChart.RunAsync(ctx);

        Assert.Equal(4u, new GetObjectCount { LayerId = 1 }.ExecuteWithResult(ctx));
        var circle = Only(ctx, ObjType.Rangecircle);
        // A range circle with no extended fields reads back a start and sweep of 0.
        Assert.Equal((Pos.Lon, Pos.Lat, 0f, 0f), Arc(overlay, circle));
        Assert.True(overlay.GetObjectPaint(circle, out var paint));
        Assert.Equal("#FF00FF00", paint.LineColor);
        Assert.Equal((Pos.Lon, Pos.Lat, 30f, 60f), Arc(overlay, Only(ctx, ObjType.RangeSector)));
        Only(ctx, ObjType.Azimuthcircle);
        // The grid keeps the ID it was given, so its paint can be read by id 7.
        Assert.Equal(7u, Only(ctx, ObjType.Grid));
        Assert.True(overlay.GetObjectPaint(7, out paint));
        Assert.Equal("#FF0000FF", paint.LineColor);
    }

    [Fact]
    public void Extended_styles_are_set_only_when_their_fields_are_given()
    {
        using var ctx = StartWithOverlay(out var overlay);
        // Executed directly, so each object exists as soon as its line returns and no RunAsync is
        // needed before the asserts.
        new AddRangeCircle { Center = Pos, ID = 1 }.Execute(ctx);
        new AddRangeCircle { Center = Pos, ID = 2, Start = 45, Sweep = 90, ExtLineColor = "#FF123456" }.Execute(ctx);
        new AddRangeSector { Center = Pos, ID = 3, StartAngle = 10, SweepAngle = 20, Color = "#FFFF0000" }.Execute(ctx);
        new AddRangeSector { Center = Pos, ID = 4, StartAngle = 10, SweepAngle = 20, Color = "#FFFF0000", ExtLineColor = "#FF123456" }.Execute(ctx);

        // Circle 1 gives no Start or Sweep and keeps a sweep of 0. Circle 2 gets 45 and 90 and
        // takes ExtLineColor as its line colour.
        Assert.Equal(0f, Arc(overlay, 1).Sweep);
        Assert.Equal((45f, 90f), (Arc(overlay, 2).Start, Arc(overlay, 2).Sweep));
        Assert.True(overlay.GetObjectPaint(2, out var paint));
        Assert.Equal("#FF123456", paint.LineColor);
        // Sector 3 has no ExtLineColor and keeps Color as its line colour, while sector 4's
        // ExtLineColor replaces that colour.
        Assert.True(overlay.GetObjectPaint(3, out paint));
        Assert.Equal("#FFFF0000", paint.LineColor);
        Assert.Equal((10f, 20f), (Arc(overlay, 4).Start, Arc(overlay, 4).Sweep));
        Assert.True(overlay.GetObjectPaint(4, out paint));
        Assert.Equal("#FF123456", paint.LineColor);
    }

    [Fact]
    public async Task An_azimuth_circle_is_centred_on_the_own_ship_only_when_its_extended_style_asks()
    {
        using var ctx = StartWithOverlay(out var overlay);
        // Layer 2 holds the own ship whose position the centred azimuth circles take.
        ctx.AddLayer(ctx.CreateOwnshipLayer(2, true));
        await ctx.Dispatch(
            new AddOwnship { Symbol = "OWNSHP", Position = Pos },
            new AddAzimuthCircle { ID = 1 },
            new AddAzimuthCircle { ID = 2, Radius = 2, RadiusUnit = UnitType.NM },
            new AddAzimuthCircle { ID = 3, Radius = 2, FromOwnship = false },
            new AddAzimuthCircle { ID = 4, FromOwnship = true });
        await TestChart.RunAsync(ctx);

        // Circles 1 and 3 stay off the own ship: 1 sets no extended fields and 3 sets FromOwnship
        // false. Circle 2 sets only a radius yet is centred on Pos, as is 4, which asks for it
        // directly.
        Assert.NotEqual((Pos.Lon, Pos.Lat), (Arc(overlay, 1).Lon, Arc(overlay, 1).Lat));
        Assert.Equal((Pos.Lon, Pos.Lat), (Arc(overlay, 2).Lon, Arc(overlay, 2).Lat));
        Assert.NotEqual((Pos.Lon, Pos.Lat), (Arc(overlay, 3).Lon, Arc(overlay, 3).Lat));
        Assert.Equal((Pos.Lon, Pos.Lat), (Arc(overlay, 4).Lon, Arc(overlay, 4).Lat));
    }

    [Fact]
    public async Task Shape_files_are_loaded_into_the_shape_layer_and_an_unreadable_one_fails()
    {
        // A new temporary subdirectory gives each run its own file.
        var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "coast.shp");
        var header = new byte[100];
        header[2] = 0x27; header[3] = 0x0A;   // file code 9994, big-endian
        header[27] = 50;                      // file length in 16-bit words
        header[28] = 0xE8; header[29] = 0x03; // version 1000, little-endian
        header[32] = 5;                       // polygon
        File.WriteAllBytes(file, header);

        using var ctx = TestChart.Start();
        var shapes = ctx.CreateShapeLayer(3, true);
        // Plain layer 4 is added before shape layer 3, yet AddShape without a LayerId must still
        // land in layer 3.
        ctx.AddLayer(ctx.CreateLayer(4, true)).AddLayer(shapes);
        await ctx.Dispatch(
            new AddShape { ShapeFile = file, ID = 10 },
            new AddShapeWithName { LayerId = 3, ShapeFile = file, NameField = 1, TextColor = "#FFFFFFFF" });
        await TestChart.RunAsync(ctx);

        // Both commands load the same file, giving two shape objects. The one from AddShape keeps
        // ID 10 and is listed first.
        var ids = shapes.GetObjectIds((short)ObjType.Shape);
        Assert.Equal(2, ids.Length);
        Assert.Equal(10u, ids[0]);

        // Clears any earlier native error so the check below sees only the failure to load the
        // missing file.
        PInvokeHelper.ClearNativeError();
        new AddShape { LayerId = 3, ShapeFile = file + ".missing" }.Execute(ctx);
        // The failed load throws nothing and leaves the count at 2. The failure shows only as the
        // recorded error naming the native function.
        Assert.Equal(2u, shapes.GetObjectCount());
        Assert.Equal("IEncShapeLayer_AddShape", PInvokeHelper.GetLastNativeError()?.FuncName);
    }
}
