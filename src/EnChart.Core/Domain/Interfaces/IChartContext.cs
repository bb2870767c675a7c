using EnChart.Core.Domain.Events;

namespace EnChart.Core.Domain.Interfaces;

/// <summary>
/// Chart context abstraction - wraps native chart context library (C++)
/// </summary>
public interface IChartContext : IDisposable
{
	/// <summary>
	/// Gets or sets the width of the chart in pixels
	/// </summary>
	int Width { get; set; }

	/// <summary>
	/// Gets or sets the height of the chart in pixels
	/// </summary>
	int Height { get; set; }

	/// <summary>
	/// Gets the layer manager
	/// </summary>
	IEncLayerMgr LayerMgr { get; }

	/// <summary>
	/// Gets the settings
	/// </summary>
	IEncSettings Settings { get; }

	/// <summary>
	/// Event fired when a new bitmap is available
	/// </summary>
	event EventHandler<BitmapEventArgs>? BitmapUpdated;

	/// <summary>
	/// Initialize and start the chart context
	/// </summary>
	void Startup();

	/// <summary>
	/// Shutdown the chart context and release resources
	/// </summary>
	void Shutdown();

	/// <summary>
	/// Update the chart rendering
	/// </summary>
	bool UpdateChart();

	/// <summary>
	/// Enable or disable auto update
	/// </summary>
	bool SetAutoUpdate(bool isEnabled, ulong cycleMillis = Shared.Constants.TimeConstants.DEFAULT_RENDER_CYCLE_MS);

	/// <summary>
	/// Set the rendering cycle in milliseconds
	/// </summary>
	void SetRenderingCycle(uint cycleMillis);

	/// <summary>
	/// Set whether to automatically render when auto update is enabled
	/// </summary>
	void SetAutoRender(bool isEnabled);

	/// <summary>
	/// Create an overlay layer
	/// </summary>
	IChartLayer CreateOverlayLayer(ulong id, bool isShow);

	/// <summary>
	/// Create an ownship layer
	/// </summary>
	IChartLayer CreateOwnshipLayer(ulong id, bool isShow);

	/// <summary>
	/// Create a symbol layer
	/// </summary>
	IChartLayer CreateSymbolLayer(ulong id, bool isShow);

	/// <summary>
	/// Create a shape layer
	/// </summary>
	IChartLayer CreateShapeLayer(ulong id, bool isShow);

	/// <summary>
	/// Create a generic layer (native code auto-detects type based on ID)
	/// </summary>
	IChartLayer CreateLayer(ulong id, bool isShow);

	/// <summary>
	/// Add a layer to the chart context
	/// </summary>
	IChartContext AddLayer(IChartLayer layer);

	/// <summary>
	/// Remove a layer from the chart context
	/// </summary>
	IChartContext RemoveLayer(IChartLayer layer);

	/// <summary>
	/// Find a layer by ID
	/// </summary>
	IChartLayer? FindLayer(ulong id);

	/// <summary>
	/// Find a layer by type
	/// </summary>
	IChartLayer? FindLayerByType(Shared.Constants.LayerType type);

	/// <summary>
	/// Find all layers of a specific type
	/// </summary>
	IEnumerable<IChartLayer> FindLayersByType(Shared.Constants.LayerType type);

	/// <summary>
	/// Load a symbol file
	/// </summary>
	bool LoadSymbol(string symbolPath);

	/// <summary>
	/// Add a line pattern
	/// </summary>
	bool AddLinePattern(short count, params float[] intervals);

	/// <summary>
	/// Add a fill pattern
	/// </summary>
	bool AddFillPattern(string path);

	/// <summary>
	/// Set selection color and width
	/// </summary>
	bool SetSelectColorWidth(string color, float strokeWidth);

	/// <summary>
	/// Update settings
	/// </summary>
	bool UpdateSetting();

	/// <summary>
	/// Convert lon/lat to screen coordinates
	/// </summary>
	bool LL2XY(double lon, double lat, out float x, out float y);

	/// <summary>
	/// Convert screen coordinates to lon/lat
	/// </summary>
	bool XY2LL(float x, float y, out double lon, out double lat);

	/// <summary>
	/// Convert screen coords to bearing and distance
	/// </summary>
	bool XY2BD(int x1, int y1, int x2, int y2, out double bearing, out double distance);

	/// <summary>
	/// Flip BGRA image vertically (in-place)
	/// </summary>
	bool FlipBitmapY(nint buffer, uint width, uint height, uint stride);

	/// <summary>
	/// Move screen by x, y (screen coordinates)
	/// </summary>
	bool MoveScreen(int x, int y);

	/// <summary>
	/// Move to lon/lat
	/// </summary>
	bool MoveLL(double lon, double lat);

	/// <summary>
	/// Move by bearing and distance
	/// </summary>
	bool MoveBearingDistance(double bearing, double distance, Shared.Constants.UnitType unit);

	/// <summary>
	/// Zoom in
	/// </summary>
	bool ZoomIn();

	/// <summary>
	/// Zoom out
	/// </summary>
	bool ZoomOut();

	/// <summary>
	/// Zoom in with flag
	/// </summary>
	bool ZoomIn(short flag);

	/// <summary>
	/// Zoom out with flag
	/// </summary>
	bool ZoomOut(short flag);

	/// <summary>
	/// Zoom in at a screen point with flag
	/// </summary>
	bool ZoomInAt(int x, int y, short flag);

	/// <summary>
	/// Zoom out at a screen point with flag
	/// </summary>
	bool ZoomOutAt(int x, int y, short flag);

	/// <summary>
	/// Begin selector
	/// </summary>
	bool SelectBegin(int x, int y, Domain.ValueObjects.EncPaint color);

	/// <summary>
	/// Move selector
	/// </summary>
	bool SelectMove(int x, int y);

	/// <summary>
	/// End selector
	/// </summary>
	short SelectEnd(IChartLayer? layer = null, short objType = 0, bool isFind = false);

	/// <summary>
	/// Begin drag
	/// </summary>
	bool DragBegin(int x, int y, bool showObject);

	/// <summary>
	/// Move drag
	/// </summary>
	bool DragMove(int x, int y);

	/// <summary>
	/// End drag
	/// </summary>
	bool DragEnd();

	/// <summary>
	/// Begin calculator
	/// </summary>
	bool CalBegin(int x, int y, Domain.ValueObjects.EncPaint color, Shared.Constants.UnitType unit, 
		short textSize, string textColor, Shared.Constants.CalcType calcType, bool showRect);

	/// <summary>
	/// Move calculator
	/// </summary>
	bool CalMove(int x, int y);

	/// <summary>
	/// Add location
	/// </summary>
	bool CalAddLoc(int x, int y);

	/// <summary>
	/// End calculation
	/// </summary>
	bool CalEnd();

	/// <summary>
	/// Remove calculator
	/// </summary>
	bool CalRemove();

	/// <summary>
	/// Create an editor for layer drawing and editing operations
	/// </summary>
	IChartLayerEditor CreateEditor(uint layerId);

	/// <summary>
	/// Get an existing editor for a specific layer
	/// </summary>
	IChartLayerEditor? GetEditor(uint layerId);

	/// <summary>
	/// Release a layer's editor and update resource manager
	/// </summary>
	void ReleaseEditor(uint layerId);

	/// <summary>
	/// Gets the command source for accessing the command queue
	/// </summary>
	Application.Interfaces.ICommandSource CommandSource { get; }

	/// <summary>
	/// Gets the command dispatcher for this instance
	/// </summary>
	Application.Interfaces.ICommandDispatcher CommandDispatcher { get; }

	/// <summary>
	/// Gets the command runner for this instance
	/// </summary>
	Application.Interfaces.ICommandRunner CommandRunner { get; }

	/// <summary>
	/// Gets the frame dispatcher for this instance
	/// </summary>
	Application.Interfaces.IFrameDispatcher FrameDispatcher { get; }

	/// <summary>
	/// Run the async command processing loop
	/// Reads commands from the channel and dispatches them
	/// </summary>
	/// <param name="cancellationToken">Cancellation token to stop the loop</param>
	/// <returns>Task representing the running loop</returns>
	Task RunAsync(CancellationToken cancellationToken = default);

	/// <summary>
	/// Render a line (write directly to context handler, NOT a chart object)
	/// </summary>
	bool RenderLine(Domain.ValueObjects.LatLng start, Domain.ValueObjects.LatLng end, Domain.ValueObjects.EncPaint color, float brightness = 1.0f);

	/// <summary>
	/// Render multiple lines (connect multiple points sequentially)
	/// Each line segment is rendered directly to native context
	/// </summary>
	bool RenderLines(Domain.ValueObjects.LatLng[] points, Domain.ValueObjects.EncPaint color, float brightness = 1.0f);

	/// <summary>
	/// Render a smooth curve (B-spline interpolation through points)
	/// </summary>
	bool RenderCurve(Domain.ValueObjects.LatLng[] points, Domain.ValueObjects.EncPaint color, float brightness = 1.0f);

	/// <summary>
	/// Render a filled polygon
	/// </summary>
	bool RenderPolygon(Domain.ValueObjects.LatLng[] points, Domain.ValueObjects.EncPaint color, float brightness = 1.0f);

	/// <summary>
	/// Render a rectangle (supports rotation)
	/// </summary>
	bool RenderRectangle(Domain.ValueObjects.LatLng topLeft, Domain.ValueObjects.LatLng bottomRight, Domain.ValueObjects.EncPaint color, float rotation = 0f, float brightness = 1.0f);

	/// <summary>
	/// Render an ellipse/circle (supports rotation)
	/// </summary>
	bool RenderEllipse(Domain.ValueObjects.LatLng center, float radiusX, float radiusY, Domain.ValueObjects.EncPaint color, float rotation = 0f, float brightness = 1.0f);

	/// <summary>
	/// Render an arc (unfilled)
	/// </summary>
	bool RenderArc(Domain.ValueObjects.LatLng center, float radius, float startAngle, float sweepAngle, Domain.ValueObjects.EncPaint color, float brightness = 1.0f);

	/// <summary>
	/// Render a sector (filled pie slice)
	/// </summary>
	bool RenderSector(Domain.ValueObjects.LatLng center, float radius, float startAngle, float sweepAngle, Domain.ValueObjects.EncPaint color, float brightness = 1.0f);

	/// <summary>
	/// Render a sector2 (filled pie slice with inner radius - donut style)
	/// </summary>
	bool RenderSector2(Domain.ValueObjects.LatLng center, float innerRadius, float outerRadius, float startAngle, float sweepAngle, Domain.ValueObjects.EncPaint color, float brightness = 1.0f);

	/// <summary>
	/// Render an image (BGRA format) - temporary render (static, one-time)
	/// </summary>
	/// <param name="image">Image data pointer</param>
	/// <param name="position">Position in lat/lon</param>
	/// <param name="rotation">Rotation angle in degrees</param>
	/// <param name="scaleX">Horizontal scale factor</param>
	/// <param name="scaleY">Vertical scale factor</param>
	bool RenderImage(nint image, Domain.ValueObjects.LatLng position, float rotation = 0f, float scaleX = 1.0f, float scaleY = 1.0f);

	/// <summary>
	/// Render an image from memory with full control
	/// </summary>
	/// <param name="imageBuffer">Image data pointer</param>
	/// <param name="width">Image width in pixels</param>
	/// <param name="height">Image height in pixels</param>
	/// <param name="position">Position in lat/lon</param>
	/// <param name="imageType">Image type (see ImageType constants)</param>
	/// <param name="rotation">Rotation angle in degrees</param>
	/// <param name="scaleX">Horizontal scale factor</param>
	/// <param name="scaleY">Vertical scale factor</param>
	bool RenderStream(nint imageBuffer, int width, int height, Domain.ValueObjects.LatLng position, short imageType = 0, float rotation = 0f, float scaleX = 1.0f, float scaleY = 1.0f);

	/// <summary>
	/// Render text
	/// </summary>
	/// <param name="text">Text to render</param>
	/// <param name="position">Position in lat/lon</param>
	/// <param name="textColor">Text color (ARGB)</param>
	/// <param name="textSize">Text size in points</param>
	/// <param name="textType">Text type (1=single, 2=double)</param>
	/// <param name="textPosition">Text position (1=middle, 2=left, 3=right)</param>
	/// <param name="brightness">Brightness multiplier</param>
	bool RenderText(string text, Domain.ValueObjects.LatLng position, uint textColor, float textSize, short textType = 0, short textPosition = 0, float brightness = 1.0f);

	/// <summary>
	/// Get the native context handler for rendering operations
	/// </summary>
	/// <returns>Context handler pointer</returns>
	nint GetContextHandler();
}
