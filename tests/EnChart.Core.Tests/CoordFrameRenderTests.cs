/*
 * Checks the coordinate and frame side of a chart: conversions between screen and chart under
 * scale and rotation, the static EncCoord geodetic conversions against reference values, how
 * updates carry frames through synchronous and asynchronous pipelines to frame dispatchers, and
 * that each rendered primitive shows in exactly one frame. Frames hooks a pipeline onto the
 * chart's own dispatcher and hands that dispatcher back as an IFrameReader. Shows samples the 3 ×
 * 3 pixels around a point, so rounding of projected points cannot fail a check, while GateHandler
 * and WaitFor let a test hold frames inside the async pipeline and poll its counters.
 */
using System.Runtime.InteropServices;
using EnChart.Core.Application;
using EnChart.Core.Application.Commands.Coord;
using EnChart.Core.Application.Commands.Settings;
using EnChart.Core.Application.Commands.Viewport.View;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Application.Services;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Services;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Frame;
using EnChart.Core.Infrastructure.Frame.Handlers;
using Xunit;

namespace EnChart.Core.Tests;

public class CoordFrameRenderTests
{
    /// <summary>
    /// Latitude 35, longitude 129: LatLng takes latitude first.
    /// </summary>
    private static readonly LatLng Centre = new(35, 129);

    private static IFramePipeline Frames(ChartContext ctx, out IFrameReader reader)
    {
        // The chart's own frame dispatcher doubles as the reader the tests poll; the cast throws
        // if it does not implement IFrameReader.
        reader = (IFrameReader)ctx.FrameDispatcher;
        // The pipeline is built and started at once, so each UpdateChart puts a frame in the
        // dispatcher before it returns, as the tests assert right after the call.
        return ctx.CreatePipelineBuilder().SendToDispatcher(ctx.FrameDispatcher).BuildAndStart();
    }

    /// <summary>True if the frame has the colour (0xAARRGGBB) within a pixel of (x, y).</summary>
    private static bool Shows(EncodedFrame frame, float x, float y, uint argb)
    {
        var data = frame.Data.Span;
        // Scans from one pixel before to one after the rounded point on each axis and skips pixels
        // outside the frame; each pixel is four bytes at py × Stride + px × 4, read as a uint, so
        // on a little-endian machine the BGRA bytes come out as 0xAARRGGBB. Example: (10.4, 5.6)
        // checks x 9–11 and y 5–7.
        for (var py = (int)Math.Round(y) - 1; py <= (int)Math.Round(y) + 1; py++)
        for (var px = (int)Math.Round(x) - 1; px <= (int)Math.Round(x) + 1; px++)
            if (px >= 0 && py >= 0 && px < frame.Width && py < frame.Height
                && BitConverter.ToUInt32(data.Slice(py * frame.Stride + px * 4, 4)) == argb)
                return true;
        return false;
    }

    /// <summary>Holds each frame until the test lets it through.</summary>
    private sealed class GateHandler : IFrameHandler
    {
        /// <summary>
        /// Starts with no permits, so every frame blocks in HandleAsync until the test releases
        /// one.
        /// </summary>
        public readonly SemaphoreSlim Gate = new(0);
        /// <summary>
        /// Incremented before waiting, so a test can see that a frame has reached the handler and
        /// is being held.
        /// </summary>
        public int Entered;
        public IFrameHandler? Next { get; set; }

        /// <summary>
        /// Does not call Next, so the gate is the last stop for each frame.
        /// </summary>
        public async ValueTask HandleAsync(FrameContext context, CancellationToken ct = default)
        {
            Interlocked.Increment(ref Entered);
            await Gate.WaitAsync(ct);
        }

        public void Dispose() { }
    }

    private static async Task WaitFor(Func<bool> done)
    {
        // Polls every 10 ms, at most 200 times (about two seconds), then asserts once more so that
        // a timeout fails the test.
        for (var i = 0; i < 200 && !done(); i++) await Task.Delay(10);
        Assert.True(done());
    }

    [Fact]
    public async Task Screen_and_chart_coordinates_follow_the_view()
    {
        using var ctx = TestChart.Start(640, 480);
        // Scale, centre and a 30° rotation are queued as commands and applied by the run before
        // any conversion is checked.
        await ctx.Dispatch(new SetScale { Scale = 20000 }, new MoveLL { Target = Centre }, new SetRotation { Rotation = 30 });
        await TestChart.RunAsync(ctx);

        // The view centre projects to the middle of the 640 × 480 window, (320, 240).
        Assert.Equal(new ScreenPoint(320, 240), new LLToScreen { Location = Centre }.ExecuteWithResult(ctx));
        // Screen to chart and back to screen must land on the same pixel within 0.01.
        var ll = new ScreenToLL { Point = new ScreenPoint(400, 100) }.ExecuteWithResult(ctx)!.Value;
        Assert.True(ctx.LL2XY(ll.Lon, ll.Lat, out var x, out var y));
        Assert.Equal(400, x, 0.01);
        Assert.Equal(100, y, 0.01);

        // up the screen is the rotation's bearing; 100 px at 1:20000 is 560 m
        Assert.True(ctx.XY2BD(320, 240, 320, 140, out var bearing, out var distance));
        Assert.Equal(30, bearing, 0.5);
        Assert.Equal(560, distance, 560 * 0.01);

        // Set directly, with no command or run, yet it takes effect at once: at 1:40000 the same
        // 100 px cover twice the ground, 1120 m, now checked with the geodetic LL2BD instead of
        // XY2BD.
        ctx.Settings.SetScale(40000);
        Assert.True(ctx.XY2LL(320, 140, out var lon, out var lat));
        Assert.True(EncCoord.LL2BD(Centre.Lon, Centre.Lat, lon, lat, out _, out distance));
        Assert.Equal(1120, distance, 1120 * 0.01);
    }

    [Fact]
    public void Geodetic_conversions_give_published_values()
    {
        // CN Tower: UTM 17T 630084 m E, 4833438 m N
        const double lon = -79.387139, lat = 43.642567;
        // Longitude -79.39 falls in zone floor((-79.39 + 180) / 6) + 1 = 17.
        Assert.Equal(17, EncCoord.GetUTMZone(lon, lat));
        Assert.True(EncCoord.LL2UTM(lon, lat, out var zone, out var north, out var e, out var n));
        Assert.Equal((17, true), (zone, north));
        Assert.Equal(630084, e, 1.0);
        Assert.Equal(4833438, n, 1.0);
        Assert.True(EncCoord.UTM2LL(17, true, e, n, out var lon2, out var lat2));
        Assert.Equal(lon, lon2, 1e-7);
        Assert.Equal(lat, lat2, 1e-7);

        // Precision 5 gives five digits per axis inside the 100 km square: 30084 and 33438 are the
        // easting 630084 and northing 4833438 with their leading 100 km digits replaced by the
        // square letters P and J.
        Assert.True(EncCoord.LL2MGRS(lon, lat, 5, out var mgrs));
        Assert.Equal("17TPJ3008433438", mgrs);
        Assert.True(EncCoord.MGRS2LL(mgrs, out lon2, out lat2));
        Assert.Equal(lon, lon2, 1e-4);
        Assert.Equal(lat, lat2, 1e-4);
        Assert.True(EncCoord.MgrsDecode(mgrs, out zone, out north, out var be, out var bn, out var blockE, out var blockN));
        Assert.Equal((17, true, 30084L, 33438L, 'P', 'J'), (zone, north, be, bn, blockE, blockN));
        // Precision 3 keeps three digits per axis by truncation: 30084.7 gives 300 and 33438.2
        // gives 334.
        Assert.True(EncCoord.UTM2MGRS(17, true, 630084.7, 4833438.2, 3, out mgrs));
        Assert.Equal("17TPJ300334", mgrs);
        // Decoding a 1 m square returns its centre, hence the .5 on both axes.
        Assert.True(EncCoord.MGRS2UTM("17TPJ3008433438", out zone, out north, out e, out n));
        Assert.Equal((17, true), (zone, north));
        Assert.Equal(630084.5, e, 0.01);
        Assert.Equal(4833438.5, n, 0.01);

        // Skagen: GEOREF NKLN2438, GARS 381NH45
        Assert.True(EncCoord.LL2Georef(10.40744, 57.64911, 2, out var georef));
        Assert.Equal("NKLN2438", georef);
        // Decoding returns the centre of the two-digit minute cell: 10.40833 is 10° 24.5′ and
        // 57.64167 is 57° 38.5′.
        Assert.True(EncCoord.Georef2LL(georef, out lon2, out lat2, out var precision));
        Assert.Equal((10.40833, 57.64167, 2), (Math.Round(lon2, 5), Math.Round(lat2, 5), precision));
        Assert.True(EncCoord.LL2GARS(10.40744, 57.64911, 2, out var gars));
        Assert.Equal("381NH45", gars);
        // GARS decodes to the centre of the five-minute cell that holds the input, 10.375 and
        // 57.625, not to the input point itself.
        Assert.True(EncCoord.GARS2LL(gars, out lon2, out lat2, out precision));
        Assert.Equal((10.375, 57.625, 2), (Math.Round(lon2, 5), Math.Round(lat2, 5), precision));

        // A point 100 m straight above the local origin has east and north 0 and up 100.
        Assert.True(EncCoord.LL2CCG(129, 35, 10, 129, 35, 110, out var east, out var northM, out var up));
        Assert.Equal((0, 0, 100), (Math.Round(east, 6), Math.Round(northM, 6), Math.Round(up, 6)));
        // CCG2LL then LL2CCG must give back the local offset (1000, -2000, 5) to six decimals.
        Assert.True(EncCoord.CCG2LL(129, 35, 10, 1000, -2000, 5, out lon2, out lat2, out var h));
        Assert.True(EncCoord.LL2CCG(129, 35, 10, lon2, lat2, h, out east, out northM, out up));
        Assert.Equal((1000, -2000, 5), (Math.Round(east, 6), Math.Round(northM, 6), Math.Round(up, 6)));

        // one degree along the equator: 111319.491 m due east
        Assert.True(EncCoord.LL2BD(0, 0, 1, 0, out var bearing, out var distance));
        Assert.Equal(90, bearing, 1e-9);
        Assert.Equal(111319.491, distance, 1e-3);
        // The inverse: 111319.4908 m on bearing 90 from the origin lands on longitude 1, latitude
        // 0.
        Assert.True(EncCoord.BD2LL(0, 0, 90, 111319.4908, out lon2, out lat2));
        Assert.Equal(1, lon2, 1e-8);
        Assert.Equal(0, lat2, 1e-8);

        // 85.0511287798° is the latitude where Web Mercator's y extent equals its x extent, so
        // both are 20037508.34 m at longitude 180.
        Assert.True(EncCoord.LL2WebMercator(180, 85.0511287798, out var wx, out var wy));
        Assert.Equal(20037508.34, wx, 0.01);
        Assert.Equal(20037508.34, wy, 0.01);
        // Half the x extent to the west is longitude -90.
        Assert.True(EncCoord.WebMercator2LL(-20037508.34 / 2, 0, out lon2, out lat2));
        Assert.Equal(-90, lon2, 1e-6);
        Assert.Equal(0, lat2, 1e-9);
    }

    [Fact]
    public async Task Updates_and_the_auto_update_cycle_carry_frames_to_the_dispatchers()
    {
        using var ctx = TestChart.Start(320, 200);
        using var pipeline = Frames(ctx, out var reader);
        // A second, asynchronous pipeline feeds its own dispatcher, so one UpdateChart reaches
        // both; the async side is polled with WaitFor rather than asserted at once.
        using var asyncDispatcher = new FrameDispatcher(ctx);
        using var asyncPipeline = new AsyncFramePipeline(ctx);
        asyncPipeline.AddHandler(new FrameDispatcherHandler(asyncDispatcher));
        asyncPipeline.Start();

        Assert.True(ctx.UpdateChart());
        Assert.Equal(1, reader.FramesReceived);
        var frame = reader.GetLatestFrame()!;
        // 320 px at four bytes each gives a stride of 1280, and 320 × 200 × 4 = 256000 bytes.
        Assert.Equal((320, 200, 320 * 4, "bgra", 320 * 200 * 4), (frame.Width, frame.Height, frame.Stride, frame.Format, frame.Data.Length));
        await WaitFor(() => asyncDispatcher.FramesReceived == 1);
        Assert.Equal(320, asyncDispatcher.GetLatestFrame()!.Width);

        ctx.Width = 100;
        await ctx.Dispatch(new SetRotation { Rotation = 10 });
        await TestChart.RunAsync(ctx);   // the settings' update and the chart's update: a frame each
        // One frame from the earlier update plus two from this run makes three, and the width
        // change already applies to them.
        Assert.Equal(3, reader.FramesReceived);
        Assert.Equal(100, reader.GetLatestFrame()!.Width);

        // The 10 ms cycle must add at least two frames within WaitFor's limit; it is switched off
        // before the flip check.
        ctx.SetAutoUpdate(true, 10);
        await WaitFor(() => reader.FramesReceived >= 5);
        ctx.SetAutoUpdate(false);

        // Three rows of one four-byte pixel each; flipping Y swaps the first and last rows and
        // leaves the middle one in place.
        var rows = new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3 };
        // Pinned so the native call gets a fixed address, and freed in finally even if the assert
        // fails.
        var pin = GCHandle.Alloc(rows, GCHandleType.Pinned);
        try { Assert.True(ctx.FlipBitmapY(pin.AddrOfPinnedObject(), 1, 3, 4)); }
        finally { pin.Free(); }
        Assert.Equal(new byte[] { 3, 3, 3, 3, 2, 2, 2, 2, 1, 1, 1, 1 }, rows);
    }

    [Fact]
    public void The_dispatcher_keeps_only_the_latest_frame_until_it_is_taken()
    {
        using var ctx = TestChart.Start(50, 40);
        using var pipeline = Frames(ctx, out var reader);
        // Nothing has been rendered yet, so the reader holds no frame.
        Assert.Null(reader.GetLatestFrame());

        ctx.UpdateChart();
        var first = reader.GetLatestFrame()!;
        ctx.Width = 60;
        ctx.UpdateChart();
        Assert.Equal(2, reader.FramesReceived);
        // A new update replaces the held frame with another object instead of writing into the old
        // one.
        Assert.NotSame(first, reader.GetLatestFrame());
        Assert.Equal(60, reader.GetLatestFrame()!.Width);

        // Take hands the frame over and clears it, so both Get and a second Take then return null.
        Assert.Equal(60, reader.TakeLatestFrame()!.Width);
        Assert.Null(reader.GetLatestFrame());
        Assert.Null(reader.TakeLatestFrame());

        // The first pixel of each frame carries the background colour, so a frame kept after the
        // first colour must still read 0xFF000001 after two later updates, proving later frames do
        // not write into a frame already handed out.
        ctx.Settings.SetBackgroundColor("#FF000001");
        ctx.UpdateChart();
        var held = reader.GetLatestFrame()!;
        foreach (var colour in new[] { "#FF000002", "#FF000003" })
        {
            ctx.Settings.SetBackgroundColor(colour);
            ctx.UpdateChart();
        }
        Assert.Equal(0xFF000001u, BitConverter.ToUInt32(held.Data.Span));
    }

    [Fact]
    public async Task The_async_pipeline_drops_the_oldest_frames_when_full_and_runs_again_after_a_restart()
    {
        using var ctx = TestChart.Start(40, 30);
        var gate = new GateHandler();
        // Capacity 2 bounds the channel between UpdateChart and the handlers.
        using var pipeline = new AsyncFramePipeline(ctx, capacity: 2);
        pipeline.AddHandler(gate).Start();

        ctx.UpdateChart();
        // The first frame is now held inside the gate and no longer occupies the channel.
        await WaitFor(() => gate.Entered == 1);
        for (var i = 0; i < 4; i++) ctx.UpdateChart();   // two wait in the channel, the two oldest of them are pushed out
        // One held frame plus four queued makes 5 enqueued; four queued minus capacity 2 makes 2
        // dropped.
        Assert.Equal((5, 2), (pipeline.FramesEnqueued, pipeline.FramesDropped));
        // Three releases let the held frame and the two remaining queued ones through: 5 - 2 = 3
        // processed.
        gate.Gate.Release(3);
        await WaitFor(() => pipeline.FramesProcessed == 3);

        // Stop then Start must resume processing; the counter carries on from 3 to 4 instead of
        // being reset.
        pipeline.Stop();
        pipeline.Start();
        ctx.UpdateChart();
        gate.Gate.Release();
        await WaitFor(() => pipeline.FramesProcessed == 4);
    }

    [Fact]
    public void Rendered_primitives_show_in_the_next_frame_at_their_projected_points()
    {
        using var ctx = TestChart.Start(400, 400);
        using var pipeline = Frames(ctx, out var reader);
        // Direct calls rather than commands, so the view is already set when the expected points
        // are projected below.
        ctx.MoveLL(Centre.Lon, Centre.Lat);
        ctx.Settings.SetScale(20000);
        ctx.Settings.SetRotation(20);

        const double d = 1 / 256.0;   // exact in float
        // Three points 1/256° from the centre: a to the north-west, b to the south-east, c to the
        // north-east.
        LatLng a = new(35 + d, 129 - d), b = new(35 - d, 129 + d), c = new(35 + d, 129 + d);
        var red = new EncPaint { LineColor = "#FF0000" };
        (float X, float Y) At(LatLng p) { ctx.LL2XY(p.Lon, p.Lat, out var x, out var y); return (x, y); }
        (float X, float Y) Mid(LatLng p, LatLng q) { var (px, py) = At(p); var (qx, qy) = At(q); return ((px + qx) / 2, (py + qy) / 2); }
        (float X, float Y) Off(LatLng p, float dx, float dy) { var (px, py) = At(p); return (px + dx, py + dy); }
        // Expected colours are in 0xAARRGGBB, the form Shows compares against.
        const uint black = 0xFF000000, cyan = 0xFF00FFFF, redArgb = 0xFFFF0000;
        // Sixteen bytes, 2 × 2 pixels at four bytes each, passed to RenderImage and RenderStream
        // and freed in finally.
        var image = Marshal.AllocHGlobal(16);

        // Each case pairs a render call with screen points that must show its colour: ends and
        // midpoints of lines, the midpoint of the closing edge c–a for the polygon, the corner
        // (b.X, a.Y) for the rectangle, radius offsets along the screen axes for round shapes, and
        // the anchor point for image, stream and text.
        var cases = new (Func<bool> Render, (float X, float Y)[] Marks, uint Colour)[]
        {
            (() => ctx.RenderLine(a, b, red), [At(a), At(b), Mid(a, b)], redArgb),
            (() => ctx.RenderLines([a, b, c], red), [Mid(a, b), Mid(b, c)], redArgb),
            (() => ctx.RenderCurve([a, c], red), [At(a), At(c)], redArgb),
            (() => ctx.RenderPolygon([a, b, c], red), [Mid(c, a)], redArgb),
            (() => ctx.RenderRectangle(a, b, red), [At(a), At(b), (At(b).X, At(a).Y)], redArgb),
            (() => ctx.RenderEllipse(c, 20, 10, red), [Off(c, 20, 0), Off(c, 0, 10)], redArgb),
            (() => ctx.RenderArc(b, 15, 0, 90, red), [Off(b, 15, 0), Off(b, 0, 15)], redArgb),
            (() => ctx.RenderSector(a, 15, 0, 90, red), [At(a), Off(a, 15, 0)], redArgb),
            (() => ctx.RenderSector2(c, 5, 15, 0, 90, red), [Off(c, 5, 0), Off(c, 15, 0)], redArgb),
            (() => ctx.RenderImage(image, b), [At(b)], black),
            (() => ctx.RenderStream(image, 2, 2, c), [At(c)], black),
            (() => ctx.RenderText("T", a, cyan, 12), [At(a)], cyan),
        };
        try
        {
            foreach (var (render, marks, colour) in cases)
            {
                // The first update after a render must show it and the second must not, at least
                // at the first mark, so each case starts from a frame without the previous
                // primitive.
                Assert.True(render());
                ctx.UpdateChart();
                var frame = reader.GetLatestFrame()!;
                Assert.All(marks, m => Assert.True(Shows(frame, m.X, m.Y, colour), $"{colour:X8} at {m}"));
                ctx.UpdateChart();   // kept for one frame only
                Assert.False(Shows(reader.GetLatestFrame()!, marks[0].X, marks[0].Y, colour));
            }
        }
        finally { Marshal.FreeHGlobal(image); }
    }

    [Fact]
    public void Bad_input_is_refused()
    {
        Assert.False(EncCoord.MGRS2LL("17TPJ300843343", out _, out _));   // odd number of digits
        // Zone 99 lies outside UTM's 1–60 range.
        Assert.False(EncCoord.MGRS2UTM("99ZZZ", out _, out _, out _, out _));
        Assert.False(EncCoord.MgrsDecode("not mgrs", out _, out _, out _, out _, out _, out _));

        using var ctx = TestChart.Start(100, 100);
        using var pipeline = Frames(ctx, out var reader);
        var red = new EncPaint { LineColor = "#FF0000" };
        // One point is refused for lines and curves, two for a polygon, and empty text for
        // RenderText; each refusal returns false.
        Assert.False(ctx.RenderLines([Centre], red));
        Assert.False(ctx.RenderCurve([Centre], red));
        Assert.False(ctx.RenderPolygon([Centre, Centre.MoveLat(0.001)], red));
        Assert.False(ctx.RenderText("", Centre, 0xFFFF0000, 12));
        ctx.UpdateChart();
        // Byte 2 of each BGRA pixel is red; no red byte of 0xFF shows that none of the refused
        // calls drew anything, the red text included.
        Assert.DoesNotContain(reader.GetLatestFrame()!.Data.ToArray().Chunk(4), p => p[2] == 0xFF);
    }
}
