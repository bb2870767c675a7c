/*
 * Tests the selection, find, rubber-band, editor and measurement commands on a chart whose objects
 * are placed by screen pixel. WithObjects turns pixel positions into coordinates with XY2LL, so
 * screen-point hit tests land on known objects, and Pixels maps vertices back with LL2XY and
 * rounds them. Fails asserts that every given command throws InvalidOperationException. An editor
 * session runs a Begin command, then point commands, then End or Remove, after which the layer has
 * no editor.
 */
using EnChart.Core.Application;
using EnChart.Core.Application.Commands;
using EnChart.Core.Application.Commands.Layer.Common;
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Application.Commands.Layer.Selection;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using Xunit;
using Ed = EnChart.Core.Application.Commands.Layer.Editor;
using Measure = EnChart.Core.Application.Commands.Measure;
using Sel = EnChart.Core.Application.Commands.Layer.Selection.Select;

namespace EnChart.Core.Tests;

public class SelectionEditorTests
{
    /// <summary>
    /// XY2LL returns longitude first while LatLng takes latitude first, so the two values swap
    /// here.
    /// </summary>
    private static LatLng At(ChartContext ctx, int x, int y)
    {
        ctx.XY2LL(x, y, out var lon, out var lat);
        return new LatLng(lat, lon);
    }

    private static ScreenPoint P(int x, int y) => new(x, y);

    /// <summary>Layer 1: point 1 at (100,100), line 2 from (300,300) to (400,300), point 3 at (500,400) (pixels).</summary>
    private static async Task<ChartContext> WithObjects()
    {
        var ctx = TestChart.Start();
        ctx.AddLayer(ctx.CreateLayer(1, true));
        // The line's ends are worked out before dispatch because EncLine takes separate lon and
        // lat values, not LatLng points.
        LatLng a = At(ctx, 300, 300), b = At(ctx, 400, 300);
        await ctx.Dispatch(
            new AddObject { LayerId = 1, ObjectData = new EncPoint(At(ctx, 100, 100)) { ID = 1 } },
            new AddObject { LayerId = 1, ObjectData = new EncLine(a.Lon, a.Lat, b.Lon, b.Lat) { ID = 2 } },
            new AddObject { LayerId = 1, ObjectData = new EncPoint(At(ctx, 500, 400)) { ID = 3 } });
        await TestChart.RunAsync(ctx);
        return ctx;
    }

    private static uint[] Selected(ChartContext ctx, uint layer = 1) => new GetSelectIds { LayerId = layer }.ExecuteWithResult(ctx);

    private static void Fails(ChartContext ctx, params CommandBase[] commands)
    {
        foreach (var command in commands) Assert.Throws<InvalidOperationException>(() => command.Execute(ctx));
    }

    private static uint Count(ChartContext ctx) => new GetObjectCount { LayerId = 1 }.ExecuteWithResult(ctx);

    /// <summary>
    /// Rounding to whole pixels lets a vertex that LL2XY maps a fraction off, for example to just
    /// under 300, still compare equal to the pixel it was placed at.
    /// </summary>
    private static (int, int)[] Pixels(ChartContext ctx, uint id) =>
        ctx.FindLayer(1)!.GetObjectTopo(id)!.Select(p => { ctx.LL2XY(p.X, p.Y, out var x, out var y); return ((int)Math.Round(x), (int)Math.Round(y)); }).ToArray();

    [Fact]
    public async Task Selection_commands_select_by_id_point_and_rect_and_unselect()
    {
        using var ctx = await WithObjects();
        await ctx.Dispatch(new SelectById { LayerId = 1, Id = 2 }, new SelectByPoint { LayerId = 1, Point = P(102, 98), UseMultiSelect = true });
        await TestChart.RunAsync(ctx);
        Assert.Equal([2u, 1u], Selected(ctx));

        await ctx.Dispatch(new Unselect { LayerId = 1, Id = 2 });
        await TestChart.RunAsync(ctx);
        Assert.Equal([1u], Selected(ctx));

        await ctx.Dispatch(new SelectByRect { LayerId = 1, Rect = new ScreenRect(250, 250, 600, 450) }, new Unselect { LayerId = 1, Id = 3, IsDelete = true });
        await TestChart.RunAsync(ctx);
        Assert.Equal([2u], Selected(ctx));
        Assert.Equal(2u, Count(ctx));

        await ctx.Dispatch(new UnselectAll { LayerId = 1 });
        await TestChart.RunAsync(ctx);
        Assert.Equal(0u, new GetSelectCount { LayerId = 1 }.ExecuteWithResult(ctx));
    }

    [Fact]
    public async Task Find_commands_find_hits_and_select_and_find_misses_are_errors()
    {
        using var ctx = await WithObjects();
        new FindById { LayerId = 1, Id = 3 }.Execute(ctx);
        new FindByPoint { LayerId = 1, Point = P(350, 303) }.Execute(ctx);
        new FindByRect { LayerId = 1, Rect = new ScreenRect(0, 0, 200, 200) }.Execute(ctx);

        // Each of these misses throws: id 9 does not exist, (100, 400) is empty, the Line filter
        // skips point 1 at (100, 100), and the rect (0, 300)-(50, 450) holds nothing.
        Fails(ctx,
            new FindById { LayerId = 1, Id = 9 },
            new FindByPoint { LayerId = 1, Point = P(100, 400) },
            new FindByPoint { LayerId = 1, Point = P(100, 100), ObjectFilter = ObjType.Line },
            new FindByRect { LayerId = 1, Rect = new ScreenRect(0, 300, 50, 450) },
            new SelectById { LayerId = 1, Id = 9 },
            new SelectByPoint { LayerId = 1, Point = P(100, 400) },
            new SelectByRect { LayerId = 1, Rect = new ScreenRect(0, 300, 50, 450) },
            new Unselect { LayerId = 1, Id = 9 });
        // None of the finds above, hits included, leaves anything in layer 1's selection.
        Assert.Empty(Selected(ctx));
    }

    [Fact]
    public async Task The_rubber_band_selects_in_the_layer_given_or_in_every_layer_and_only_finds_in_find_mode()
    {
        using var ctx = await WithObjects();
        // Point 7 at (200, 200) on layer 2 lies inside every band below.
        ctx.AddLayer(ctx.CreateLayer(2, true));
        await ctx.Dispatch(new AddObject { LayerId = 2, ObjectData = new EncPoint(At(ctx, 200, 200)) { ID = 7 } });
        await ctx.Dispatch(new Sel.Begin { Point = P(50, 50) }, new Sel.Move { Point = P(420, 320) }, new Sel.End { LayerId = 1 });
        await TestChart.RunAsync(ctx);
        Assert.Equal([1u, 2u], Selected(ctx));
        Assert.Empty(Selected(ctx, 2));

        // With IsFind set, the band covers every object yet the selection stays [1, 2].
        await ctx.Dispatch(new Sel.Begin { Point = P(0, 0) }, new Sel.Move { Point = P(640, 480) }, new Sel.End { LayerId = 1, IsFind = true });
        await TestChart.RunAsync(ctx);
        Assert.Equal([1u, 2u], Selected(ctx));

        await ctx.Dispatch(new Sel.Begin { Point = P(640, 480) }, new Sel.Move { Point = P(0, 0) }, new Sel.End { ObjType = (short)ObjType.Point });
        await TestChart.RunAsync(ctx);
        Assert.Equal([1u, 3u], Selected(ctx));
        Assert.Equal([7u], Selected(ctx, 2));
    }

    [Fact]
    public async Task The_editor_draws_a_new_object_and_edits_and_removes_existing_ones()
    {
        using var ctx = await WithObjects();
        // The Move between the AddPoints leaves no vertex behind, so the polyline keeps only the
        // three added points.
        await ctx.Dispatch(
            new Ed.BeginNew { LayerId = 1, ID = 10, ObjectType = ObjType.Polyline, Point = P(100, 200) },
            new Ed.AddPoint { LayerId = 1, Point = P(200, 200) },
            new Ed.Move { LayerId = 1, Point = P(250, 250) },
            new Ed.AddPoint { LayerId = 1, Point = P(300, 210) },
            new Ed.End { LayerId = 1 });
        await TestChart.RunAsync(ctx);
        Assert.Equal([(100, 200), (200, 200), (300, 210)], Pixels(ctx, 10));
        Assert.Equal(ObjType.Polyline, ctx.FindLayer(1)!.GetObjectType(10));

        await ctx.Dispatch(
            new Ed.BeginEdit { LayerId = 1, ObjectId = 2, Point = P(301, 300) },
            new Ed.Move { LayerId = 1, Point = P(310, 320) },
            new Ed.InsertPoint { LayerId = 1, Point = P(350, 330) },
            new Ed.Select { LayerId = 1, Point = P(399, 301) },
            new Ed.RemovePoint { LayerId = 1 },
            new Ed.End { LayerId = 1 });
        await TestChart.RunAsync(ctx);
        Assert.Equal([(310, 320), (350, 330)], Pixels(ctx, 2));
        // End releases the layer's editor.
        Assert.Null(ctx.GetEditor(1));

        // Remove deletes point 3, the object picked at its own pixel (500, 400).
        await ctx.Dispatch(new Ed.BeginEdit { LayerId = 1, ObjectId = 3, Point = P(500, 400) }, new Ed.Remove { LayerId = 1 });
        await TestChart.RunAsync(ctx);
        Assert.Equal([1u, 2u, 10u], new GetObjectIds { LayerId = 1 }.ExecuteWithResult(ctx));

        // An editor made directly, not by commands, is the one GetEditor returns until
        // ReleaseEditor.
        var editor = ctx.CreateEditor(1)!;
        Assert.Same(editor, ctx.GetEditor(1));
        // Begin returns 1 here. End returns the new object's id, and that object has the single
        // vertex (20, 30), which brings the count to 4.
        Assert.Equal(1, editor.Begin(P(20, 30)));
        var id = editor.End();
        ctx.ReleaseEditor(1);
        Assert.Null(ctx.GetEditor(1));
        Assert.Equal([(20, 30)], Pixels(ctx, (uint)id));
        Assert.Equal(4u, Count(ctx));
    }

    [Fact]
    public async Task Editor_commands_need_an_editor_a_picked_vertex_and_an_object_to_edit()
    {
        using var ctx = await WithObjects();
        // With no editor these four throw, yet AddPoint, RemovePoint and End below run without
        // error.
        Fails(ctx,
            new Ed.Move { LayerId = 1, Point = P(1, 1) },
            new Ed.Select { LayerId = 1, Point = P(1, 1) },
            new Ed.InsertPoint { LayerId = 1, Point = P(1, 1) },
            new Ed.Remove { LayerId = 1 });
        new Ed.AddPoint { LayerId = 1, Point = P(1, 1) }.Execute(ctx);
        new Ed.RemovePoint { LayerId = 1 }.Execute(ctx);
        new Ed.End { LayerId = 1 }.Execute(ctx);

        // BeginEdit on missing object 9 and BeginNew on layer 5, which was never added, throw
        // nothing and leave no editor.
        new Ed.BeginEdit { LayerId = 1, ObjectId = 9, Point = P(1, 1) }.Execute(ctx);
        new Ed.BeginNew { LayerId = 5, Point = P(1, 1) }.Execute(ctx);
        Assert.Null(ctx.GetEditor(1));
        Assert.Null(ctx.GetEditor(5));

        new Ed.BeginEdit { LayerId = 1, ObjectId = 2, Point = P(200, 100) }.Execute(ctx);
        Fails(ctx,
            new Ed.InsertPoint { LayerId = 1, Point = P(350, 330) },
            new Ed.Select { LayerId = 1, Point = P(350, 300) });
        new Ed.End { LayerId = 1 }.Execute(ctx);
        Assert.Equal([(300, 300), (400, 300)], Pixels(ctx, 2));
        Assert.Equal(3u, Count(ctx));
    }

    [Fact]
    public void A_measurement_runs_begin_to_end_for_each_calc_type_and_is_removed_once()
    {
        using var ctx = TestChart.Start();
        // End before any Begin throws.
        Fails(ctx, new Measure.End());
        // Each CalcType runs a full cycle, and ShowRect is set only for RectArea.
        foreach (var type in Enum.GetValues<CalcType>())
        {
            new Measure.Begin { Point = P(10, 10), CalcType = type, ShowRect = type == CalcType.RectArea }.Execute(ctx);
            new Measure.AddLoc { Point = P(100, 10) }.Execute(ctx);
            new Measure.Move { Point = P(100, 100) }.Execute(ctx);
            new Measure.End().Execute(ctx);
            // After End, AddLoc and End throw until the next Begin. Remove succeeds once and a
            // second Remove throws, so each loop pass starts with no measurement.
            Fails(ctx,
                new Measure.AddLoc { Point = P(50, 50) },
                new Measure.End());
            new Measure.Remove().Execute(ctx);
            Fails(ctx, new Measure.Remove());
        }
    }
}
