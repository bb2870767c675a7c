/*
 * Exercises chart layers and their objects through the command layer: making, finding and removing
 * layers, adding every object kind, reading values back with Get commands, single and multi-layer
 * batches, the ID rules of AddObject and UpdateObject, bearing and offset objects placed relative
 * to an owner, and labels and blinking. Changes go through Run, which dispatches the commands and
 * then runs the queue, while Get commands are executed straight against the context with
 * ExecuteWithResult. Several Get results are only reachable by property name, so R reads them by
 * reflection and casts the value.
 */
using EnChart.Core.Application;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Application.Commands.Layer.Common;
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Application.Commands.Layer.Object.Batch;
using EnChart.Core.Application.Commands.Layer.Object.Get;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.Entities.Objects.Bearing;
using EnChart.Core.Domain.Entities.Objects.Offset;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Shared.Constants;
using Xunit;

namespace EnChart.Core.Tests;

public class LayerObjectTests
{
    /// <summary>
    /// A chart with one empty user layer, ID 1, the default layer for Add and Ids.
    /// </summary>
    private static ChartContext StartWithLayer()
    {
        var ctx = TestChart.Start();
        ctx.AddLayer(ctx.CreateLayer(1, true));
        return ctx;
    }

    private static async Task Run(ChartContext ctx, params IChartCommand[] commands)
    {
        await ctx.Dispatch(commands);
        await TestChart.RunAsync(ctx);
    }

    /// <summary>
    /// Wraps each object in its own AddObject on layer 1 and runs them all in a single dispatch, in
    /// the given order.
    /// </summary>
    private static Task Add(ChartContext ctx, params IChartObject[] objects) =>
        Run(ctx, objects.Select(o => (IChartCommand)new AddObject { LayerId = 1, ObjectData = o }).ToArray());

    /// <summary>
    /// Reads a property by name through reflection and casts it; a missing property name throws
    /// NullReferenceException, so a renamed field fails the test loudly.
    /// </summary>
    private static T R<T>(object? result, string name) => (T)result!.GetType().GetProperty(name)!.GetValue(result)!;

    /// <summary>
    /// All object IDs of a layer, compared by the tests as an ordered array.
    /// </summary>
    private static uint[] Ids(ChartContext ctx, uint layer = 1) => new GetObjectIds { LayerId = layer }.ExecuteWithResult(ctx);

    [Fact]
    public async Task Layers_are_made_added_found_set_through_commands_and_removed()
    {
        using var ctx = TestChart.Start();
        // One layer of each kind, IDs 1 to 5; the shape layer's type is not asserted, only that
        // FindLayer returns that same instance.
        IChartLayer[] layers = [ctx.CreateLayer(1, true), ctx.CreateOverlayLayer(2, true), ctx.CreateOwnshipLayer(3, true), ctx.CreateSymbolLayer(4, true), ctx.CreateShapeLayer(5, true)];
        foreach (var layer in layers)
            ctx.AddLayer(layer);

        Assert.Same(layers[4], ctx.FindLayer(5));
        // The range [..4] takes the first four layers.
        Assert.Equal([LayerType.User, LayerType.Overlay, LayerType.Ownship, LayerType.Symbol], layers[..4].Select(l => l.Type));
        // FindLayerByType returns one ownship layer, while FindLayersByType returns every overlay
        // layer, here only ID 2.
        Assert.Equal(3u, ctx.FindLayerByType(LayerType.Ownship)!.ID);
        Assert.Equal([2u], ctx.FindLayersByType(LayerType.Overlay).Select(l => l.ID));

        // Three setting commands on one layer are read back together through GetLayerInfo: hidden,
        // brightness 0.5, label brightness 0.25 and no objects.
        await Run(ctx, new SetLayerShow { LayerId = 1, IsShow = false }, new SetLayerBrightness { LayerId = 1, Brightness = 0.5f },
            new SetLabelBrightness { LayerId = 1, Brightness = 0.25f });
        var info = new GetLayerInfo { LayerId = 1 }.ExecuteWithResult(ctx)!;
        Assert.Equal((1u, LayerType.User, false, 0.5f, 0.25f, 0u), (info.Id, info.Type, info.IsShow, info.Brightness, info.LabelBrightness, info.ObjectCount));

        // After RemoveLayer both the direct lookup and the layer-info command return null.
        ctx.RemoveLayer(layers[0]);
        Assert.Null(ctx.FindLayer(1));
        Assert.Null(new GetLayerInfo { LayerId = 1 }.ExecuteWithResult(ctx));
    }

    [Fact]
    public async Task Every_object_kind_is_added_through_AddObject_with_its_type()
    {
        using var ctx = StartWithLayer();
        LatLng[] pts = [new(35, 129), new(35.1, 129.1), new(35, 129.2)];
        // Bearing and distance pairs for the bearing polygon and polyline, at bearings 0, 90 and
        // 180.
        BearingDistance[] bds = [new(0, 1), new(90, 1), new(180, 1)];
        (IChartObject Obj, ObjType Type)[] kinds =
        [
            (new EncPoint(129, 35) { ID = 1 }, ObjType.Point),
            (new EncLine(129, 35, 130, 36) { ID = 2 }, ObjType.Line),
            (new EncCircle(129, 35, 100) { ID = 3 }, ObjType.Circle),
            (new EncRectangle(129, 36, 130, 35) { ID = 4 }, ObjType.Rect),
            (new EncEllipse(129, 35, 100, 50) { ID = 5 }, ObjType.Ellipse),
            (new EncArc(129, 35, 100, 50, 0, 90) { ID = 6 }, ObjType.Arc),
            (new EncSector(129, 35, 100, 0, 90) { ID = 7 }, ObjType.Sector),
            (new EncRingSector(129, 35, 50, 100, 0, 90) { ID = 8 }, ObjType.Sector2),
            (new EncDonut(129, 35, 50, 100) { ID = 9 }, ObjType.Donus),
            (new EncText("text", 129, 35) { ID = 10 }, ObjType.Text),
            (new EncPolygon(pts) { ID = 11 }, ObjType.Polygon),
            (new EncPolyline(pts) { ID = 12 }, ObjType.Polyline),
            (new EncLabel("label", 129, 35) { ID = 13, Owner = 1 }, ObjType.Label),
            (new EncCurve(pts.Select(p => (PointD)p).ToArray()) { ID = 14 }, ObjType.Curve),
            (new EncImage("image.png", 129, 35) { ID = 15 }, ObjType.Image),
            (new EncOwnship(129, 35, "OWNSHIP") { ID = 16 }, ObjType.Ownship),
            (new EncSymbol("SYMBOL", 129, 35) { ID = 17 }, ObjType.Symbol),
            (new EncTrack([(129, 35), (129.1, 35.1)]) { ID = 18 }, ObjType.Track),
            (new EncStream([1, 2, 3, 4], 1, 1, 129, 35) { ID = 19 }, ObjType.Stream),
            (new EncPath { ID = 20, Edges = pts }, ObjType.Polyline),
            (new EncPairingLine { ID = 21, Target1 = 1, Target2 = 2 }, ObjType.Line),
            (new EncBearingSector(90, 1, 100, 0, 90) { ID = 22 }, ObjType.Sector),
            (new EncBearingEllipse(90, 1, 100, 50) { ID = 23 }, ObjType.Ellipse),
            (new EncBearingDonut(90, 1, 100, 50) { ID = 24 }, ObjType.Donus),
            (new EncBearingArc(90, 1, 100, 50, 0, 90) { ID = 25 }, ObjType.Arc),
            (new EncBearingRectangle { ID = 26 }, ObjType.Rect),
            (new EncBearingText(90, 1, "text") { ID = 27 }, ObjType.Text),
            (new EncBearingImage("image.png", 90, 1) { ID = 28 }, ObjType.Image),
            (new EncBearingPoint(90, 1) { ID = 29 }, ObjType.Point),
            (new EncBearingLine(0, 1, 90, 1) { ID = 30 }, ObjType.Line),
            (new EncBearingPolygon(bds) { ID = 31 }, ObjType.Polygon),
            (new EncBearingPolyline(bds) { ID = 32 }, ObjType.Polyline),
            (new EncBearingSymbol { ID = 33, Symbol = "SYMBOL", Bearing = 90 }, ObjType.BearingSymbol),
            (new EncBearingTrack(129, 35) { ID = 34, Bearing = 90 }, ObjType.BearingTrack),
            (new EncOffsetLine { ID = 35, EndX = 1 }, ObjType.Line),
            (new EncOffsetText("text", 1, 1) { ID = 36 }, ObjType.Text),
        ];

        // All 36 objects go in one dispatch. Derived kinds are stored under a base native type:
        // EncPath as Polyline, the pairing and offset lines as Line, and most bearing shapes as
        // their plain shape, while the bearing symbol and bearing track keep types of their own.
        await Add(ctx, kinds.Select(k => k.Obj).ToArray());

        Assert.Equal((uint)kinds.Length, new GetObjectCount { LayerId = 1 }.ExecuteWithResult(ctx));
        // The type of each ID is compared as sorted lists, so only the multiset of types has to
        // match, not which ID has which type.
        Assert.Equal(kinds.Select(k => k.Type).Order(), Ids(ctx).Select(id => R<ObjType>(new GetObjectType { LayerId = 1, Id = id }.ExecuteWithResult(ctx), "objectType")).Order());
        // ObjectType filters the count: four objects report Line, namely EncLine, EncPairingLine,
        // EncBearingLine and EncOffsetLine.
        Assert.Equal(4u, new GetObjectCount { LayerId = 1, ObjectType = (short)ObjType.Line }.ExecuteWithResult(ctx));
    }

    [Fact]
    public async Task Get_commands_read_back_colour_topology_and_centred_values()
    {
        using var ctx = StartWithLayer();
        // The ellipse has semi-axes 300 and 200 rotated by 15°, and the arc shares its centre and
        // axes with start 30° and sweep 90°; the polyline takes its longitudes and latitudes as
        // two separate arrays.
        await Add(ctx,
            new EncEllipse(129.5, 35.25, 300, 200, 15) { ID = 1, Paint = new EncPaint { LineColor = "#FF112233", LineWidth = 2, IsFill = true, FillColor = "#80445566" } },
            new EncArc(129.5, 35.25, 300, 200, 30, 90, 15) { ID = 2 },
            new EncDonut(129.5, 35.25, 100, 400) { ID = 3 },
            new EncPolyline([129, 129.5, 130], [35, 35.5, 36]) { ID = 4 });

        // GetColor returns the paint as hex strings plus the line width.
        var color = new GetColor { LayerId = 1, Id = 1 }.ExecuteWithResult(ctx);
        Assert.Equal(("#FF112233", 2f, "#80445566"), (R<string>(color, "lineColor"), R<float>(color, "lineWidth"), R<string>(color, "fillColor")));

        var ellipse = new GetValueEllipse { LayerId = 1, Id = 1 }.ExecuteWithResult(ctx);
        // Centres come back as latitude, longitude, 35.25 and 129.5, though the constructors took
        // longitude first.
        Assert.Equal((35.25, 129.5, 300f, 200f, 15f), (R<double>(ellipse, "p0Latitude"), R<double>(ellipse, "p0Longitude"), R<float>(ellipse, "a"), R<float>(ellipse, "b"), R<float>(ellipse, "angle")));
        var arc = new GetValueArc { LayerId = 1, Id = 2 }.ExecuteWithResult(ctx);
        Assert.Equal((35.25, 129.5, 30f, 90f, 15f), (R<double>(arc, "p0Latitude"), R<double>(arc, "p0Longitude"), R<float>(arc, "startAngle"), R<float>(arc, "sweepAngle"), R<float>(arc, "angle")));
        // The arc is also readable as sector data, where its a and b appear as horizontal and
        // vertical radius.
        Assert.True(ctx.FindLayer(1)!.GetSectorData(2, out var sector));
        Assert.Equal((300f, 200f), (sector.HorizontalRadius, sector.VerticalRadius));
        var donut = new GetValueDonut { LayerId = 1, Id = 3 }.ExecuteWithResult(ctx);
        // Donut radii come back as given, inner 100 and outer 400.
        Assert.Equal((35.25, 129.5, 100f, 400f), (R<double>(donut, "p0Latitude"), R<double>(donut, "p0Longitude"), R<float>(donut, "innerA"), R<float>(donut, "outerA")));

        // The topology size is the polyline's vertex count, 3, and GetTopo returns those vertices
        // with X as longitude and Y as latitude.
        Assert.Equal(3u, R<uint>(new GetTopoSize { LayerId = 1, Id = 4 }.ExecuteWithResult(ctx), "size"));
        var topo = R<PointD[]>(new GetTopo { LayerId = 1, Id = 4 }.ExecuteWithResult(ctx), "topo");
        Assert.Equal([(129.0, 35.0), (129.5, 35.5), (130.0, 36.0)], topo.Select(p => (p.X, p.Y)));
    }

    [Fact]
    public async Task Batches_remove_all_object_properties_and_selection_queries_follow_the_layers()
    {
        using var ctx = StartWithLayer();
        ctx.AddLayer(ctx.CreateLayer(2, true));
        // Points at one place that differ only by ID, so only the IDs tell them apart.
        static IChartObject P(uint id) => new EncPoint(129, 35) { ID = id };

        // A single-layer batch and a multi-layer batch in one run; IDs come back per layer, 1 to 4
        // on layer 1 and 5 and 6 on layer 2.
        await Run(ctx, new AddObjectsBatch { LayerId = 1, Objects = [P(1), P(2), P(3)] },
            new AddObjectsMultiLayerBatch { Layers = [new() { LayerId = 1, Objects = [P(4)] }, new() { LayerId = 2, Objects = [P(5), P(6)] }] });
        Assert.Equal([1u, 2, 3, 4], Ids(ctx));
        Assert.Equal([5u, 6], Ids(ctx, 2));

        // Both kinds of remove batch leave objects 4 and 5, and SetObjectProperties hides 5, which
        // GetShowObject then reports as Hidden.
        await Run(ctx, new RemoveObjectsBatch { LayerId = 1, ObjectIds = [1, 2] },
            new RemoveObjectsMultiLayerBatch { Layers = [new() { LayerId = 1, ObjectIds = [3] }, new() { LayerId = 2, ObjectIds = [6] }] },
            new SetObjectProperties { LayerId = 2, ObjectId = 5, IsShow = false, Alpha = 0.5, Brightness = 0.5 });
        Assert.Equal([4u], Ids(ctx));
        Assert.Equal([5u], Ids(ctx, 2));
        Assert.Equal(ObjectStatus.Hidden, ctx.FindLayer(2)!.GetShowObject(5));

        // Selection is made straight on the layer and read back through the Get commands.
        Assert.True(ctx.FindLayer(1)!.SelectObjectById(4));
        Assert.Equal(1u, new GetSelectCount { LayerId = 1 }.ExecuteWithResult(ctx));
        Assert.Equal([4u], new GetSelectIds { LayerId = 1 }.ExecuteWithResult(ctx));

        // RemoveAllObjects also clears the layer's selection and leaves layer 2 untouched.
        await Run(ctx, new RemoveAllObjects { LayerId = 1 });
        Assert.Empty(Ids(ctx));
        Assert.Equal(0u, new GetSelectCount { LayerId = 1 }.ExecuteWithResult(ctx));
        Assert.Equal([5u], Ids(ctx, 2));
    }

    [Fact]
    public async Task AddObject_refuses_an_object_without_an_id_and_UpdateObject_replaces_the_one_with_the_same_id()
    {
        using var ctx = StartWithLayer();
        // uint.MaxValue counts as no ID: that point is refused while the ellipse with ID 7 is
        // added.
        await Add(ctx, new EncPoint(129, 35) { ID = uint.MaxValue }, new EncEllipse(129, 35, 100, 50) { ID = 7 });
        Assert.Equal([7u], Ids(ctx));

        // UpdateObject replaces object 7 in place, so the layer still holds a single ID with the
        // new centre and axis.
        await Run(ctx, new UpdateObject { LayerId = 1, ObjectId = 7, UpdatedData = new EncEllipse(130, 36, 200, 100) { ID = 7 } });
        Assert.Equal([7u], Ids(ctx));
        var ellipse = new GetValueEllipse { LayerId = 1, Id = 7 }.ExecuteWithResult(ctx);
        Assert.Equal((36.0, 130.0, 200f), (R<double>(ellipse, "p0Latitude"), R<double>(ellipse, "p0Longitude"), R<float>(ellipse, "a")));

        // Data without an ID still updates ObjectId 7, as the new semi-axis of 300 shows.
        await Run(ctx, new UpdateObject { LayerId = 1, ObjectId = 7, UpdatedData = new EncEllipse(131, 37, 300, 150) { ID = uint.MaxValue } });
        Assert.Equal([7u], Ids(ctx));
        Assert.Equal(300f, R<float>(new GetValueEllipse { LayerId = 1, Id = 7 }.ExecuteWithResult(ctx), "a"));
    }

    [Fact]
    public void An_image_stream_and_its_copy_each_free_their_own_pixels()
    {
        var image = new EncImageStreamRect { ID = 1 };
        // A 2 × 2 BGRA buffer, four bytes per pixel; the with-copy differs only in L, and the test
        // passes if disposing the original and then the copy raises nothing.
        Assert.True(image.SetImage(new byte[2 * 2 * 4], 2, 2, ImageType.bgra));
        var copy = image with { L = 129 };
        image.Dispose();
        copy.Dispose();
    }

    [Fact]
    public async Task Bearing_and_offset_kinds_are_placed_from_their_owner()
    {
        using var ctx = StartWithLayer();
        // Point 1 at longitude 129, latitude 35 is the owner; the other three are placed from it
        // by bearing and distance or by offset.
        await Add(ctx, new EncPoint(129, 35) { ID = 1 },
            new EncBearingEllipse(90, 1, 100, 50, UnitType.Km) { ID = 2, Owner = 1 },
            new EncBearingDonut(0, 2, 400, 100, UnitType.Km) { ID = 3, Owner = 1 },
            new EncOffsetText("east", 1000, 0) { ID = 4, Owner = 1 });

        // Bearing 90 over 1 km moves east: latitude stays 35 and longitude grows by about 1 /
        // (111.32 × cos 35°) ≈ 0.011°.
        var east = new GetValueEllipse { LayerId = 1, Id = 2 }.ExecuteWithResult(ctx);
        Assert.Equal(35, R<double>(east, "p0Latitude"), 6);
        Assert.Equal(129.011, R<double>(east, "p0Longitude"), 3);
        // Bearing 0 over 2 km moves north by about 2 / 111 ≈ 0.018°, with longitude unchanged.
        var north = new GetValueDonut { LayerId = 1, Id = 3 }.ExecuteWithResult(ctx);
        Assert.Equal((35.018, 129.0, 100f, 400f), (Math.Round(R<double>(north, "p0Latitude"), 3), R<double>(north, "p0Longitude"), R<float>(north, "innerA"), R<float>(north, "outerA")));
        // An offset of 1000 east and 0 north lands on the same longitude as 1 km east, so the
        // offset is in metres.
        var text = R<PointD[]>(new GetTopo { LayerId = 1, Id = 4 }.ExecuteWithResult(ctx), "topo").Single();
        Assert.Equal((129.011, 35.0), (Math.Round(text.X, 3), Math.Round(text.Y, 6)));
    }

    [Fact]
    public async Task Removing_or_reading_an_unknown_id_leaves_the_layer_as_it_was()
    {
        using var ctx = StartWithLayer();
        await Add(ctx, new EncEllipse(129, 35, 100, 50) { ID = 1 });
        // Cleared first so the error read next can only come from the remove below.
        PInvokeHelper.ClearNativeError();

        // Execute runs the command directly, bypassing the queue; removing an ID the layer lacks
        // records a native error against IEncLayer_RemoveObject.
        new RemoveObject { LayerId = 1, ObjectId = 99 }.Execute(ctx);
        Assert.Equal("IEncLayer_RemoveObject", PInvokeHelper.GetLastNativeError()!.FuncName);
        // Layer 2 does not exist, so this remove changes nothing and object 1 stays on layer 1.
        new RemoveObject { LayerId = 2, ObjectId = 1 }.Execute(ctx);
        Assert.Equal([1u], Ids(ctx));
        // An unknown ID reads back as null for values and as ObjType.None for the type.
        Assert.Null(new GetValueEllipse { LayerId = 1, Id = 99 }.ExecuteWithResult(ctx));
        Assert.Equal(ObjType.None, R<ObjType>(new GetObjectType { LayerId = 1, Id = 99 }.ExecuteWithResult(ctx), "objectType"));
    }

    [Fact]
    public async Task Labels_and_blinking_follow_their_commands()
    {
        using var ctx = StartWithLayer();
        await Add(ctx, new EncPoint(129, 35) { ID = 1 }, new EncPoint(130, 36) { ID = 2 }, new EncPoint(131, 37) { ID = 3 });
        var layer = ctx.FindLayer(1)!;

        // Labels A and B go on object 1 at indexes 0 and 1, B is hidden and A removed; blinking is
        // set on objects 1, 2 and 3 and then switched off for 1.
        await Run(ctx, new AddLabel { LayerId = 1, OwnerId = 1, Label = "A", Index = 0, Order = 0 }, new AddLabel { LayerId = 1, OwnerId = 1, Label = "B", Index = 1, Order = 0 },
            new SetLabelShow { LayerId = 1, OwnerId = 1, Index = 1, IsShow = false }, new RemoveLabel { LayerId = 1, OwnerId = 1, Index = 0 },
            new SetObjectBlink { LayerId = 1, ObjectId = 1, DueTime = 500, Alpha = 0.5 }, new SetObjectBlink { LayerId = 1, ObjectId = 2 },
            new SetObjectBlink { LayerId = 1, ObjectId = 3 }, new SetObjectBlink { LayerId = 1, ObjectId = 1, IsEnabled = false });
        // The call ending in 0 fails and the one ending in 1 succeeds, consistent with label A at
        // index 0 being removed while B at index 1 remains.
        Assert.False(layer.SetShowLabel(1, -1, 0));
        Assert.True(layer.SetShowLabel(1, -1, 1));
        // Object 1 no longer blinks, so unsetting it fails, while object 2 still blinks, so
        // unsetting it succeeds.
        Assert.False(layer.UnsetObjectBlink(1));
        Assert.True(layer.UnsetObjectBlink(2));

        // RemoveAllBlink clears object 3's blink too, while all three objects stay on the layer.
        await Run(ctx, new RemoveAllBlink { LayerId = 1 });
        Assert.False(layer.UnsetObjectBlink(3));
        Assert.Equal(3u, new GetObjectCount { LayerId = 1 }.ExecuteWithResult(ctx));
    }
}
