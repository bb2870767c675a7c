/*
 * Wraps a native chart engine, loaded from one shared library through P/Invoke, behind a
 * disposable managed object. The constructor creates the native instance as a safe handle and
 * registers a managed bitmap callback, which the engine uses to push frames that are re-raised as
 * the BitmapUpdated event. Each public method first checks that the object has not been disposed,
 * then passes the stored handle to one native export through PInvokeHelper.ExecuteSafe.
 * Status-style calls turn negative result codes into exceptions, drawing calls report success as a
 * result greater than zero, and Dispose shuts the engine down before releasing the handle and the
 * pinned callback.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Domain.Events;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Wrapper;

/// <summary>
/// IEnChart native interface wrapper (internal implementation)
/// </summary>
internal class NativeEnChart : IDisposable
{
    /// <summary>
    /// Every DllImport in the class resolves against this one library name, so renaming the native
    /// binary means changing only this constant.
    /// </summary>
    private const string EnChartLibrary = "EnChart.Native";

    /// <summary>
    /// Created once in the constructor and passed as the first argument to every native call;
    /// Dispose shuts it down and releases it, after which ThrowIfDisposed blocks further use.
    /// </summary>
    private EnChartSafeHandle _handle;
    /// <summary>
    /// Holds the bitmap callback delegate reachable for as long as native code may call it; it is
    /// allocated in SetupCallbacks and freed only in Dispose, after the native handle has been shut
    /// down.
    /// </summary>
    private GCHandle _bitmapCallbackHandle;
    /// <summary>
    /// Set only at the end of Dispose; ThrowIfDisposed reads it at the start of each public method,
    /// and Dispose reads it to make repeated calls do nothing.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Bitmap callback delegate
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void BitmapCallback(IntPtr buffer, int width, int height, short bit);

    /// <summary>
    /// Bitmap updated event
    /// </summary>
    public event EventHandler<BitmapEventArgs>? BitmapUpdated;


    /// <summary>
    /// Returns a short status code; the Startup wrapper treats any negative value as failure, and
    /// f_render is passed as 1 or 0.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_Startup(EnChartSafeHandle handle, short f_render);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_Shutdown(EnChartSafeHandle handle);

    /// <summary>
    /// Returns a raw interface pointer that GetSettings checks for zero and wraps in its own safe
    /// handle.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr IEnChart_Settings(EnChartSafeHandle handle);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr IEnChart_LayerMgr(EnChartSafeHandle handle);

    /// <summary>
    /// The delegate argument is marshalled to an unmanaged function pointer; the native side keeps
    /// only that pointer, which is why the delegate is also pinned through a GCHandle.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_SetCallBackFunc(EnChartSafeHandle handle, BitmapCallback bitmapCallback);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_SetAutoUpdate(EnChartSafeHandle handle, uint cycle);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_Update(EnChartSafeHandle handle);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_Render(EnChartSafeHandle handle, int width, int height);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_ZoomIn(EnChartSafeHandle handle, short f_sync);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_ZoomInAt(EnChartSafeHandle handle, int x, int y, short f_sync);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_ZoomOut(EnChartSafeHandle handle, short f_sync);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_ZoomOutAt(EnChartSafeHandle handle, int x, int y, short f_sync);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_MovePixel(EnChartSafeHandle handle, int x, int y);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_MoveGeo(EnChartSafeHandle handle, double lon, double lat);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_MoveBearing(EnChartSafeHandle handle, double bearing, double dist, short unit);

    /// <summary>
    /// Width, height and bit are passed by reference, so the native call can both read them and
    /// write back the actual bitmap dimensions and pixel depth.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern uint IEnChart_GetBitmap(EnChartSafeHandle handle, IntPtr buffer, ref int width, ref int height, ref short bit, short f_lock);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_SetImageType(EnChartSafeHandle handle, short type);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_SetStatusBar(EnChartSafeHandle handle, uint oc, short pos, uint tcolor, short tsz, short f_ll, short f_xy);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_ShowStatusBarByPos(EnChartSafeHandle handle, int x, int y, short f_show);

    /// <summary>
    /// The MarshalAs attribute on the parameter makes the string go out as UTF-8, taking precedence
    /// over the Ansi CharSet named on the import.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern short IEnChart_ShowStatusBarByStr(EnChartSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string str, short type, short f_show);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern IntPtr IEnChart_LoadImageFile(EnChartSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string fname);

    /// <summary>
    /// Returns a pointer rather than a status; ReleaseImageFile writes that return value back into
    /// the caller's image variable.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr IEnChart_ReleaseImageFile(EnChartSafeHandle handle, IntPtr image);

    /// <summary>
    /// The oc argument is the address of a ColorInfo value, produced in the Render methods by
    /// taking the address of their color parameter.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderLine(EnChartSafeHandle handle, float x1, float y1, float x2, float y2, IntPtr oc, float bright);

    /// <summary>
    /// Points are a flat array of interleaved x,y floats and npt is the number of pairs, not the
    /// array length; the same layout is used by RenderCurve and RenderPolygon.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderLines(EnChartSafeHandle handle, [In] float[] points, int npt, IntPtr oc, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderCurve(EnChartSafeHandle handle, [In] float[] points, int npt, IntPtr oc, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderPolygon(EnChartSafeHandle handle, [In] float[] points, int npt, IntPtr oc, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderRectangle(EnChartSafeHandle handle, float l, float t, float r, float b, IntPtr oc, float rot, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderEllipse(EnChartSafeHandle handle, float x, float y, float rx, float ry, IntPtr oc, float rot, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderArc(EnChartSafeHandle handle, float x, float y, float r, float start, float sweep, IntPtr oc, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderSector(EnChartSafeHandle handle, float x, float y, float r, float start, float sweep, IntPtr oc, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderSector2(EnChartSafeHandle handle, float x, float y, float ri, float ro, float start, float sweep, IntPtr oc, float bright);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderImage(EnChartSafeHandle handle, IntPtr image, 
        float x, float y, float rot, float scaleX, float scaleY);

    /// <summary>
    /// Draws from a raw pixel buffer supplied by the caller, with its width, height and image type
    /// given explicitly, unlike RenderImage which takes a handle from LoadImageFile.
    /// </summary>
    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEnChart_RenderStream(EnChartSafeHandle handle, IntPtr image, 
        int width, int height, float x, float y, short imgType, float rot, float scaleX, float scaleY);

    [DllImport(EnChartLibrary, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern short IEnChart_RenderText(EnChartSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string str, 
        float x, float y, uint tcolor, float tsz, short type, short pos, float bright);

    /// <summary>
    /// Constructor - creates IEnChart instance
    /// </summary>
    /// <param name="configFile">Configuration file path</param>
    /// <param name="width">Rendering width</param>
    /// <param name="height">Rendering height</param>
    public NativeEnChart(string configFile, int width, int height)
    {
        // The native instance is created from the configuration file and the initial size, with
        // width and height cast to uint before they are passed.
        _handle = EnChartSafeHandle.Create(configFile, (uint)width, (uint)height);
        // Registration happens straight after the handle exists, so BitmapUpdated can fire any
        // time after construction, even before Startup is called.
        SetupCallbacks();
    }

    private void SetupCallbacks()
    {
        // Bitmap callback
        var bitmapCallback = new BitmapCallback(OnBitmapCallback);
        // A normal GCHandle keeps the delegate reachable; without it the garbage collector could
        // collect the delegate while native code still holds its function pointer.
        _bitmapCallbackHandle = GCHandle.Alloc(bitmapCallback);

        // The result of registration is not checked here, so a failed registration does not stop
        // construction.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_SetCallBackFunc(_handle, bitmapCallback),
            nameof(SetupCallbacks));
    }

    /// <summary>
    /// Called from native code with a pointer to the engine's pixel data plus its dimensions; it
    /// adapts that frame into BitmapEventArgs for managed subscribers.
    /// </summary>
    private void OnBitmapCallback(IntPtr buffer, int width, int height, short bit)
    {
        // Frames with no buffer or a non-positive size are dropped without raising the event.
        if (buffer == IntPtr.Zero || width <= 0 || height <= 0)
            return;

        // Copying the event into a local means a subscriber that unsubscribes between the null
        // check and the call cannot cause a null invocation.
        var handler = BitmapUpdated;
        if (handler == null)
            return;

        BitmapEventArgs? args = null;
        try
        {
            // Size and stride are derived by multiplying by bit; for example a 800 by 600 frame
            // with bit 4 gives a size of 800 * 600 * 4 = 1,920,000 and a stride of 800 * 4 =
            // 3,200.
            args = new BitmapEventArgs(width, height, bit, buffer, height * width * bit, width * bit);
            handler(this, args);
            // Once the handler has run, the args belong to the subscribers, so clearing the local
            // means the catch block disposes args only when the handler itself threw.
            args = null; // Prevent double disposal
        }
        catch (Exception ex)
        {
            // Log exception but don't crash on main thread
            Console.Error.WriteLine($"Error in bitmap callback: {ex.Message}");
            // The exception is swallowed after its message goes to standard error, so no managed
            // exception propagates back into the native caller.
            args?.Dispose();
        }
    }

    /// <summary>
    /// Gives other wrapper types inside the assembly the raw safe handle, still refusing access
    /// once this object is disposed.
    /// </summary>
    internal EnChartSafeHandle GetHandle()
    {
        ThrowIfDisposed();
        return _handle;
    }

    #region Interface Methods

    /// <summary>
    /// Gets Settings interface for configuration access
    /// </summary>
    public EncSettingsSafeHandle GetSettings()
    {
        ThrowIfDisposed();
        // Asks the engine for its settings interface; a zero pointer means the interface is
        // unavailable and is turned into an exception below.
        IntPtr settingsPtr = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_Settings(_handle),
            nameof(GetSettings));

        if (settingsPtr == IntPtr.Zero)
            throw new InvalidOperationException("Failed to get Settings interface");

        // Each call wraps the pointer in a fresh EncSettingsSafeHandle, so repeated calls return
        // separate wrapper objects around what the engine returns.
        return new EncSettingsSafeHandle(settingsPtr);
    }

    /// <summary>
    /// Gets LayerMgr interface for chart layer management
    /// </summary>
    public EncLayerMgrSafeHandle GetLayerMgr()
    {
        ThrowIfDisposed();
        // Works the same way as GetSettings, but for the layer manager interface, and throws when
        // the engine returns zero.
        IntPtr layerMgrPtr = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_LayerMgr(_handle),
            nameof(GetLayerMgr));

        if (layerMgrPtr == IntPtr.Zero)
            throw new InvalidOperationException("Failed to get LayerMgr interface");

        return new EncLayerMgrSafeHandle(layerMgrPtr);
    }

    /// <summary>
    /// Sets auto update cycle in milliseconds
    /// </summary>
    public void SetAutoUpdate(uint cycleMs)
    {
        ThrowIfDisposed();
        // The cycle is passed through unchanged in milliseconds; only a negative result is treated
        // as failure, so zero and positive codes both count as success.
        short result = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_SetAutoUpdate(_handle, cycleMs),
            nameof(SetAutoUpdate));
        if (result < 0)
            throw new InvalidOperationException($"Failed to set auto update. Error code: {result}");
    }

    #endregion

    #region Core Operations

    /// <summary>
    /// Starts up the chart system
    /// </summary>
    /// <param name="fRender">Whether to render immediately</param>
    public void Startup(bool fRender = true)
    {
        ThrowIfDisposed();
        // The bool is converted to the 1 or 0 short the native export expects; a negative result
        // throws with the code in the message.
        short result = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_Startup(_handle, (short)(fRender ? 1 : 0)),
            nameof(Startup));
        if (result < 0)
            throw new InvalidOperationException($"Failed to startup IEnChart. Error code: {result}");
    }

    /// <summary>
    /// Shuts down the chart system
    /// </summary>
    public void Shutdown()
    {
        ThrowIfDisposed();
        // Unlike Dispose, which calls the export directly and ignores its result, this path goes
        // through ExecuteSafe and throws on a negative code, while leaving the handle usable.
        short result = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_Shutdown(_handle),
            nameof(Shutdown));
        if (result < 0)
            throw new InvalidOperationException($"Failed to shutdown IEnChart. Error code: {result}");
    }

    /// <summary>
    /// Updates the chart (processes dirty layers and prepares for rendering)
    /// </summary>
    public void Update()
    {
        ThrowIfDisposed();
        // The native result is discarded, so a failed update raises no exception here; callers get
        // no status from it.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_Update(_handle),
            nameof(Update));
    }

    /// <summary>
    /// Renders the chart to internal bitmap buffer
    /// </summary>
    public void Render(int width, int height)
    {
        ThrowIfDisposed();
        // Width and height are passed through as given for each render, separately from the size
        // given at construction; the result is discarded, as in Update.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_Render(_handle, width, height),
            nameof(Render));
    }

    #endregion

    #region Chart Navigation

    /// <summary>
    /// Zooms in by 1 level
    /// </summary>
    /// <param name="sync">If true, blocks until changes are applied; if false, asynchronous</param>
    public void ZoomIn(bool sync = false)
    {
        ThrowIfDisposed();
        // The sync flag is sent as 1 or 0; as with the other navigation methods, the native result
        // is ignored.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_ZoomIn(_handle, (short)(sync ? 1 : 0)),
            nameof(ZoomIn));
    }

    /// <summary>
    /// Zooms in by 1 level at specified pixel position
    /// </summary>
    public void ZoomInAt(int x, int y, bool sync = false)
    {
        ThrowIfDisposed();
        // x and y are pixel coordinates in the rendered image and are passed through without range
        // checks.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_ZoomInAt(_handle, x, y, (short)(sync ? 1 : 0)),
            nameof(ZoomInAt));
    }

    /// <summary>
    /// Zooms out by 1 level
    /// </summary>
    public void ZoomOut(bool sync = false)
    {
        ThrowIfDisposed();
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_ZoomOut(_handle, (short)(sync ? 1 : 0)),
            nameof(ZoomOut));
    }

    /// <summary>
    /// Zooms out by 1 level at specified pixel position
    /// </summary>
    public void ZoomOutAt(int x, int y, bool sync = false)
    {
        ThrowIfDisposed();
        // Mirrors ZoomInAt with the zoom-out export, with the same flag conversion and ignored
        // result.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_ZoomOutAt(_handle, x, y, (short)(sync ? 1 : 0)),
            nameof(ZoomOutAt));
    }

    /// <summary>
    /// Pans the chart by pixel offset
    /// </summary>
    public void MovePixel(int x, int y)
    {
        ThrowIfDisposed();
        // Offsets are in pixels and may be negative; no bounds are applied on the managed side.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_MovePixel(_handle, x, y),
            nameof(MovePixel));
    }

    /// <summary>
    /// Pans chart center to latitude/longitude
    /// </summary>
    public void MoveGeo(double longitude, double latitude)
    {
        ThrowIfDisposed();
        // Note the argument order: longitude comes before latitude, matching the native export.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_MoveGeo(_handle, longitude, latitude),
            nameof(MoveGeo));
    }

    /// <summary>
    /// Pans chart center by bearing and distance
    /// </summary>
    /// <param name="bearing">Direction in degrees</param>
    /// <param name="distance">Distance value</param>
    /// <param name="unit">Distance unit</param>
    public void MoveBearing(double bearing, double distance, short unit)
    {
        ThrowIfDisposed();
        // The unit is passed as a raw short with no validation; its meaning is defined by the
        // native engine.
        PInvokeHelper.ExecuteSafe(() => 
            IEnChart_MoveBearing(_handle, bearing, distance, unit),
            nameof(MoveBearing));
    }

    #endregion

    #region Status Bar

    /// <summary>
    /// Sets status bar display mode and style
    /// </summary>
    /// <param name="oc">Background color</param>
    /// <param name="pos">Position flags</param>
    /// <param name="tcolor">Text color</param>
    /// <param name="tsz">Text size</param>
    /// <param name="f_ll">Show latitude/longitude flag</param>
    /// <param name="f_xy">Show x/y coordinates flag</param>
    public void SetStatusBar(uint oc, short pos = 8, uint tcolor = ColorConstants.DEFAULT_TEXT_COLOR, 
        short tsz = 11, short f_ll = 1, short f_xy = 1)
    {
        // Only oc has no default; the other defaults (position 8, text size 11, both coordinate
        // flags on) are applied when callers omit them, and a negative result throws.
        ThrowIfDisposed();
        short result = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_SetStatusBar(_handle, oc, pos, tcolor, tsz, f_ll, f_xy),
            nameof(SetStatusBar));
        if (result < 0)
            throw new InvalidOperationException($"Failed to set status bar. Error code: {result}");
    }

    /// <summary>
    /// Shows/hides status bar at pixel position
    /// </summary>
    public void ShowStatusBar(int x, int y, bool show = true)
    {
        ThrowIfDisposed();
        // Shows or hides the status bar for the given pixel position, with the flag sent as 1 or
        // 0; a negative result throws.
        short result = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_ShowStatusBarByPos(_handle, x, y, (short)(show ? 1 : 0)),
            nameof(ShowStatusBar));
        if (result < 0)
            throw new InvalidOperationException($"Failed to show status bar by position. Error code: {result}");
    }

    /// <summary>
    /// Shows status bar with custom text
    /// </summary>
    /// <param name="str">Status text to display</param>
    /// <param name="type">Text type</param>
    /// <param name="show">Show or hide flag</param>
    public void ShowStatusBar(string str, short type = 0, bool show = true)
    {
        ThrowIfDisposed();
        // The text is not checked for null or empty here, unlike RenderText, and is marshalled as
        // UTF-8; a negative result throws.
        short result = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_ShowStatusBarByStr(_handle, str, type, (short)(show ? 1 : 0)),
            nameof(ShowStatusBar));
        if (result < 0)
            throw new InvalidOperationException($"Failed to show status bar by string. Error code: {result}");
    }

    #endregion

    #region Image and Bitmap

    /// <summary>
    /// Sets image output type
    /// </summary>
    public short SetImageType(short type = 0)
    {
        ThrowIfDisposed();
        // Returns the raw native result to the caller, so error handling for this call is left to
        // the caller.
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_SetImageType(_handle, type),
            nameof(SetImageType));
    }

    /// <summary>
    /// Gets the bitmap buffer
    /// </summary>
    public uint GetBitmap(IntPtr buffer, ref int width, ref int height, ref short bit, bool fLock = true)
    {
        ThrowIfDisposed();
        // The ref parameters are copied into locals because a lambda cannot capture ref
        // parameters; the values are copied back after the native call returns.
        int w = width, h = height;
        short b = bit;
        uint result = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_GetBitmap(_handle, buffer, ref w, ref h, ref b, (short)(fLock ? 1 : 0)),
            nameof(GetBitmap));
        // Copying back is what gives the caller the dimensions and depth reported by the engine,
        // which may differ from what was passed in.
        width = w;
        height = h;
        bit = b;
        return result;
    }

    /// <summary>
    /// Loads image from file for rendering
    /// </summary>
    /// <returns>Image handle pointer</returns>
    public IntPtr LoadImageFile(string fname)
    {
        ThrowIfDisposed();
        // Both null and empty names are rejected with ArgumentNullException before any native call
        // is made.
        if (string.IsNullOrEmpty(fname))
            throw new ArgumentNullException(nameof(fname));
            
        IntPtr image = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_LoadImageFile(_handle, fname),
            nameof(LoadImageFile));
        // A zero pointer from the engine becomes an exception naming the file, so a successful
        // return is never IntPtr.Zero.
        if (image == IntPtr.Zero)
            throw new InvalidOperationException($"Failed to load image file: {fname}");
        return image;
    }

    /// <summary>
    /// Releases loaded image
    /// </summary>
    public void ReleaseImageFile(ref IntPtr image)
    {
        ThrowIfDisposed();
        // A zero image is ignored, so releasing the same variable twice is harmless once the first
        // release has written zero back.
        if (image == IntPtr.Zero)
            return;

        // The local copy exists because the ref parameter cannot be captured by the lambda; the
        // native return value is then written into the caller's variable.
        IntPtr localImage = image;
        image = PInvokeHelper.ExecuteSafe(() => 
            IEnChart_ReleaseImageFile(_handle, localImage),
            nameof(ReleaseImageFile));
    }

    #endregion

    #region Symbol Rendering

    /// <summary>
    /// Draws a line from (x1,y1) to (x2,y2)
    /// </summary>
    public unsafe bool RenderLine(float x1, float y1, float x2, float y2, ColorInfo color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // The pointer refers to this method's own copy of color, so it stays valid only while this
        // method runs; ColorInfo must be an unmanaged struct for its address to be taken.
        IntPtr colorPtr = (IntPtr)(&color);
        // Any result greater than zero counts as success; zero and negative results both return
        // false.
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderLine(_handle, x1, y1, x2, y2, colorPtr, brightness),
            nameof(RenderLine)) > 0;
    }

    /// <summary>
    /// Draws multiple connected lines
    /// </summary>
    public unsafe bool RenderLines(float[] points, ColorInfo color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        
        // Fewer than four floats, that is fewer than two points, returns false with no native
        // call.
        if (points == null || points.Length < 4)
            return false;

        IntPtr colorPtr = (IntPtr)(&color);
        // The point count is Length / 2 using integer division, so an odd-length array drops its
        // last float; for example 7 floats give 3 points.
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderLines(_handle, points, points.Length / 2, colorPtr, brightness),
            nameof(RenderLines)) > 0;
    }

    /// <summary>
    /// Draws a curved line through control points
    /// </summary>
    public unsafe bool RenderCurve(float[] points, ColorInfo color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        
        // As in RenderLines, at least two x,y pairs are required before anything is sent to the
        // engine.
        if (points == null || points.Length < 4)
            return false;

        IntPtr colorPtr = (IntPtr)(&color);
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderCurve(_handle, points, points.Length / 2, colorPtr, brightness),
            nameof(RenderCurve)) > 0;
    }

    /// <summary>
    /// Draws a filled polygon
    /// </summary>
    public unsafe bool RenderPolygon(float[] points, ColorInfo color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // A polygon needs at least three vertices, so arrays shorter than six floats return false.
        if (points == null || points.Length < 6)
            return false;
            
        IntPtr colorPtr = (IntPtr)(&color);
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderPolygon(_handle, points, points.Length / 2, colorPtr, brightness),
            nameof(RenderPolygon)) > 0;
    }

    /// <summary>
    /// Draws a rectangle with optional rotation
    /// </summary>
    public unsafe bool RenderRectangle(float left, float top, float right, float bottom, ColorInfo color, 
        float rotation = 0, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // Rotation defaults to 0 and brightness to 1.0, and both are passed through with no range
        // checks.
        IntPtr colorPtr = (IntPtr)(&color);
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderRectangle(_handle, left, top, right, bottom, colorPtr, rotation, brightness),
            nameof(RenderRectangle)) > 0;
    }

    /// <summary>
    /// Draws an ellipse with optional rotation
    /// </summary>
    public unsafe bool RenderEllipse(float x, float y, float radiusX, float radiusY, ColorInfo color, 
        float rotation = 0, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // Radii are given separately for x and y, so equal values draw a circle.
        IntPtr colorPtr = (IntPtr)(&color);
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderEllipse(_handle, x, y, radiusX, radiusY, colorPtr, rotation, brightness),
            nameof(RenderEllipse)) > 0;
    }

    /// <summary>
    /// Draws an arc
    /// </summary>
    public unsafe bool RenderArc(float x, float y, float radius, float startAngle, float sweepAngle, ColorInfo color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // Start and sweep angles are forwarded as given; their units and direction are those of
        // the native export.
        IntPtr colorPtr = (IntPtr)(&color);
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderArc(_handle, x, y, radius, startAngle, sweepAngle, colorPtr, brightness),
            nameof(RenderArc)) > 0;
    }

    /// <summary>
    /// Draws a pie sector (outer radius only)
    /// </summary>
    public unsafe bool RenderSector(float x, float y, float radius, float startAngle, float sweepAngle, ColorInfo color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        IntPtr colorPtr = (IntPtr)(&color);
        // Draws a filled pie slice with a single radius, using the same angle arguments as
        // RenderArc.
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderSector(_handle, x, y, radius, startAngle, sweepAngle, colorPtr, brightness),
            nameof(RenderSector)) > 0;
    }

    /// <summary>
    /// Draws a donut sector (inner and outer radii)
    /// </summary>
    public unsafe bool RenderSector2(float x, float y, float innerRadius, float outerRadius, 
        float startAngle, float sweepAngle, ColorInfo color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        IntPtr colorPtr = (IntPtr)(&color);
        // Takes both an inner and an outer radius, giving a ring segment rather than a full pie
        // slice.
        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderSector2(_handle, x, y, innerRadius, outerRadius, startAngle, sweepAngle, colorPtr, brightness),
            nameof(RenderSector2)) > 0;
    }

    /// <summary>
    /// Draws an image (icon) at the specified position
    /// </summary>
    public bool RenderImage(IntPtr image, float x, float y, float rotation = 0, float scaleX = 1, float scaleY = 1)
    {
        ThrowIfDisposed();

        // A zero image handle returns false without calling the engine; a valid handle comes from
        // LoadImageFile.
        if (image == IntPtr.Zero)
            return false;

        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderImage(_handle, image, x, y, rotation, scaleX, scaleY),
            nameof(RenderImage)) > 0;
    }

    /// <summary>
    /// Draws image from stream/buffer
    /// </summary>
    public bool RenderStream(IntPtr imageBuffer, int width, int height, float x, float y, 
        short imageType = 0, float rotation = 0, float scaleX = 1, float scaleY = 1)
    {
        ThrowIfDisposed();
        
        // The buffer is only checked for zero; its size is not validated against width and height
        // on the managed side.
        if (imageBuffer == IntPtr.Zero)
            return false;

        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderStream(_handle, imageBuffer, width, height, x, y, imageType, rotation, scaleX, scaleY),
            nameof(RenderStream)) > 0;
    }

    /// <summary>
    /// Renders text at the specified position
    /// </summary>
    public bool RenderText(string text, float x, float y, uint textColor, float textSize, 
        short textType = 0, short textPosition = 0, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        
        // Null or empty text returns false with no native call; non-empty text is marshalled as
        // UTF-8.
        if (string.IsNullOrEmpty(text))
            return false;

        return PInvokeHelper.ExecuteSafe(() => 
            IEnChart_RenderText(_handle, text, x, y, textColor, textSize, textType, textPosition, brightness),
            nameof(RenderText)) > 0;
    }

    #endregion

    /// <summary>
    /// Called first in every public method and in GetHandle, so any use after Dispose throws
    /// ObjectDisposedException.
    /// </summary>
    private void ThrowIfDisposed()
    {
        if (_disposed)
            throw new ObjectDisposedException(nameof(NativeEnChart));
    }

    /// <summary>
    /// The release order matters: the engine is shut down while the callback delegate is still
    /// pinned, the handle is released next, and only then is the delegate allowed to be collected.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
            return;

        // Shutdown if not already done
        if (!_handle.IsInvalid)
        {
            // Called directly rather than through ExecuteSafe, and its result is ignored, so a
            // failing shutdown does not stop the rest of the cleanup.
            IEnChart_Shutdown(_handle);
        }

        _handle?.Dispose();

        // Free GC handle for callback
        if (_bitmapCallbackHandle.IsAllocated)
        {
            // IsAllocated guards the case where the handle was never allocated, so Free is never
            // called on an empty GCHandle.
            _bitmapCallbackHandle.Free();
        }

        // The flag is set only after cleanup, and from then on ThrowIfDisposed rejects every
        // public call.
        _disposed = true;
        GC.SuppressFinalize(this);
    }
}
