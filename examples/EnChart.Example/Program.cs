// EnChart.Core as a host uses it: start a chart, add a layer, send commands, read back what came of them.
using EnChart.Core.Application;
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Application.Commands.Settings;
using EnChart.Core.Application.Commands.Viewport.View;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Frame;
using EnChart.Core.Shared.Constants;

// Drives the chart core end to end: it opens a context from a config file beside the executable,
// adds layer 1, starts a pipeline feeding the frame dispatcher, queues a scale, a move and a
// circle, gives the command runner 500 ms, then prints the position, scale, object count and
// latest frame.
using var ctx = new ChartContext(Path.Combine(AppContext.BaseDirectory, "chart.cfg"), 800, 600);
ctx.Startup();

var layer = ctx.CreateLayer(1, true);
ctx.AddLayer(layer);

using var pipeline = ctx.CreatePipelineBuilder().SendToDispatcher(ctx.FrameDispatcher).BuildAndStart();

// LayerId 1 matches the id given to CreateLayer, so the circle belongs to the layer counted below.
await ctx.Dispatch(
    new SetScale { Scale = 20000 },
    new MoveLL { Target = new LatLng(35.10, 129.04) },
    new AddObject { LayerId = 1, ObjectData = new EncCircle(new LatLng(35.10, 129.04), 1, UnitType.NM) { ID = 1 } });

using (var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(500)))
    await ctx.CommandRunner.RunAsync(cts.Token);

// GetPosition returns longitude first, and the output swaps the order to latitude, longitude.
var (lon, lat) = ctx.Settings.GetPosition();
var frame = ((IFrameReader)ctx.FrameDispatcher).GetLatestFrame();
Console.WriteLine($"centre: {lat:F4}, {lon:F4}");
Console.WriteLine($"scale: 1:{ctx.Settings.GetScale()}");
Console.WriteLine($"objects in layer 1: {layer.GetObjectCount()}");
Console.WriteLine(frame is null ? "no frame yet" : $"latest frame: {frame.Width} x {frame.Height} {frame.Format}");
