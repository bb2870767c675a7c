/*
 * Wraps one native chart instance behind the chart context interfaces, keeping its settings and
 * layer-manager handles alongside it, and forwards view, selection, measurement, drag and drawing
 * calls to it. Layers and their editors are held in two maps keyed by 32-bit layer ID, and
 * commands from an optional command source reach the context either through a lazily built
 * dispatcher queue (RunAsync) or by direct execution (RunDirectAsync). Snapshots copy the view
 * settings and chosen layer objects, and TryRecover replays the last one after a native crash has
 * put the instance into the crashed state. Dispose tears everything down in dependency order,
 * ending with the native wrapper.
 */
namespace EnChart.Core.Domain.Entities;

using EnChart.Core.Application.Interfaces;
using EnChart.Core.Application.Services;
using EnChart.Core.Domain.Events;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.Interfaces.Internals;
using EnChart.Core.Domain.Services;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Exceptions;
using EnChart.Core.Shared.Util;

public class ChartContext : IChartContext, IDisposable, IChartContext_Internal, IRecoverable
{
    /// <summary>
    /// Owns the native instance; the settings and layer-manager handles come from it in the
    /// constructor, so it is disposed after them.
    /// </summary>
    private readonly NativeEnChart _wrapper;
    /// <summary>
    /// Built on first use by EnsureDispatcherInitialized, together with _commandRunner from the
    /// same object.
    /// </summary>
    private ICommandDispatcher? _commandDispatcher;
    private ICommandRunner? _commandRunner;
    private IFrameDispatcher? _frameDispatcher;
    private bool _disposed;
    private bool _isStarted;
    private int _width;
    private int _height;
    /// <summary>
    /// Read and written only under _stateLock; starts at the enum's default value until a state
    /// change is made.
    /// </summary>
    private InstanceState _state;
    /// <summary>
    /// Set by every CreateSnapshot call and read by TryRecover as the state to restore.
    /// </summary>
    private ChartSnapshot? _lastSnapshot;
    /// <summary>
    /// Captured into snapshots because CreateSnapshot does not read the chart mode back from
    /// Settings; kept current through SetLastChartMode.
    /// </summary>
    private ChartDisplayMode _lastChartMode;

    public ICommandSource CommandSource { get; }

    public ICommandDispatcher CommandDispatcher
    {
        get
        {
            EnsureDispatcherInitialized();
            return _commandDispatcher!;
        }
    }
    
    public ICommandRunner CommandRunner
    {
        get
        {
            EnsureDispatcherInitialized();
            return _commandRunner!;
        }
    }

    /// <summary>
    /// One CommandDispatcher instance serves as both the dispatcher and the runner, so the queue
    /// that EnqueueAsync fills is the one RunAsync drains.
    /// </summary>
    private void EnsureDispatcherInitialized()
    {
        if (_commandDispatcher is null)
        {
            var dispatcher = new CommandDispatcher(this, null);
            _commandDispatcher = dispatcher;
            _commandRunner = dispatcher;
        }
    }

    /// <summary>
    /// Created on the first read and disposed in Dispose only if it was ever created.
    /// </summary>
    public IFrameDispatcher FrameDispatcher =>
        _frameDispatcher ??= new FrameDispatcher(this);

    public int Width
    {
        get => _width;
        set
        {
            // Equal values return early, so no redundant window update is sent to the native
            // settings.
            if (_width == value) return;
            _width = value;
            // The null-conditional call matters during construction: Width and Height are set
            // before Settings exists, so those first assignments only store the field.
            Settings?.SetWindow(_width, _height);
        }
    }

    public int Height
    {
        get => _height;
        set
        {
            if (_height == value) return;
            _height = value;
            Settings?.SetWindow(_width, _height);
        }
    }
    public IEncLayerMgr LayerMgr { get; private set; }

    public IEncSettings Settings { get; private set; }
    
    /// <summary>
    /// Subscriptions go straight onto the wrapper's event; no handler list is kept here.
    /// </summary>
    public event EventHandler<BitmapEventArgs>? BitmapUpdated
    {
        add => _wrapper.BitmapUpdated += value; // 转发到 NativeEnChart
        remove => _wrapper.BitmapUpdated -= value;
    }

    public int SnapshotIntervalSeconds { get; set; } = 30;

    private readonly Dictionary<uint, IChartLayer> _layers = new();
    private readonly Dictionary<uint, IChartLayerEditor> _editors = new();
    private readonly object _stateLock = new();

    public ChartContext(string configFile, int width, int height) : this(configFile, width, height, null)
    {
    }

    public ChartContext(string configFile, int width, int height, ICommandSource? commandSource)
    {
        // Settings is still null here, so these setters record the size without touching native
        // settings; the wrapper receives the size through its own constructor below.
        Width = width;
        Height = height;
        // A null source is stored as is; RunAsync and RunDirectAsync check for it and throw.
        CommandSource = commandSource!;
        _wrapper = new NativeEnChart(configFile, width, height);
        var encSettingsSafeHandle = _wrapper.GetSettings();
        Settings = new EncSettings(encSettingsSafeHandle);
        var layerMgrHandle = _wrapper.GetLayerMgr();
        LayerMgr = new EncLayerMgr(layerMgrHandle);
    }

    public void Startup()
    {
        ThrowIfDisposed();
        // Repeated calls are no-ops while started, and Shutdown likewise returns early when not
        // started.
        if(_isStarted) return;
        _wrapper.Startup(true);
        _isStarted = true;
    }

    public void Shutdown()
    {
        ThrowIfDisposed();
        if(!_isStarted) return;
        _wrapper.Shutdown();
        _isStarted = false;
    }

    public bool UpdateChart()
    {
        ThrowIfDisposed();
        _wrapper.Update();
        return true;
    }

    public bool SetAutoUpdate(bool isEnabled, ulong cycleMillis = TimeConstants.DEFAULT_RENDER_CYCLE_MS)
    {
        ThrowIfDisposed();
        // Disabling sends uint.MaxValue as the cycle; enabling narrows the ulong to uint, so a
        // cycle of 33 ms is sent as 33.
        _wrapper.SetAutoUpdate(isEnabled ? (uint)cycleMillis : uint.MaxValue);
        return true;
    }

    public void SetRenderingCycle(uint cycleMillis)
    {
        ThrowIfDisposed();
        // uint.MaxValue is treated as off: SetRenderingCycle(40) becomes SetAutoUpdate(true, 40),
        // while SetRenderingCycle(uint.MaxValue) sends uint.MaxValue with auto-update disabled.
        SetAutoUpdate(cycleMillis != uint.MaxValue, cycleMillis);
    }

    public void SetAutoRender(bool isEnabled)
    {
        ThrowIfDisposed();
    }

    public bool UpdateSetting()
    {
        ThrowIfDisposed();
        Settings.ApplySettings();
        return true;
    }

    /// <summary>
    /// The factory methods only build layer objects; a layer takes part in lookups and disposal
    /// once passed to AddLayer. Casting the ulong id to uint drops the high bits, so 0x1_0000_0005
    /// becomes 5.
    /// </summary>
    public IChartLayer CreateOverlayLayer(ulong id, bool isShow)
    {
        ThrowIfDisposed();
        return new EncOverlayLayer((uint)id, isShow);
    }

    public IChartLayer CreateOwnshipLayer(ulong id, bool isShow)
    {
        ThrowIfDisposed();
        return new EncOwnshipLayer((uint)id, isShow);
    }

    public IChartLayer CreateSymbolLayer(ulong id, bool isShow)
    {
        ThrowIfDisposed();
        return new EncSymbolLayer((uint)id, isShow);
    }
    
    public IChartLayer CreateShapeLayer(ulong id, bool isShow)
    {
        ThrowIfDisposed();
        return new EncShapeLayer((uint)id, isShow);
    }
    
    public IChartLayer CreateLayer(ulong id, bool isShow)
    {
        ThrowIfDisposed();
        return new EncLayer((uint)id, isShow);
    }

    public IChartContext AddLayer(IChartLayer layer)
    {
        ThrowIfDisposed();
        if (layer is null)
        {
            throw new ArgumentNullException(nameof(layer));
        }

        // Init runs before the layer is stored; if it throws, the map is left unchanged. A later
        // layer with the same ID replaces the earlier map entry.
        layer.Init(this);
        _layers[layer.ID] = layer;
        return this;
    }

    public IChartContext RemoveLayer(IChartLayer layer)
    {
        ThrowIfDisposed();
        if (layer is null)
        {
            throw new ArgumentNullException(nameof(layer));
        }

        // Lookup is by ID only, and an unknown ID leaves everything as it was; Release runs before
        // the entry is removed.
        if (_layers.ContainsKey(layer.ID))
        {
            layer.Release(this);
            _layers.Remove(layer.ID);
        }

        return this;
    }

    public IChartLayer? FindLayer(ulong id)
    {
        ThrowIfDisposed();
        // The same uint truncation as the factory methods applies, so IDs that differ only above
        // bit 31 find the same layer.
        return _layers.TryGetValue((uint)id, out var layer) ? layer : null;
    }

    public IChartLayer? FindLayerByType(LayerType type)
    {
        ThrowIfDisposed();
        // Returns the first match in dictionary enumeration order, or null if no layer has that
        // type.
        return _layers.Values.FirstOrDefault(l => l.Type == type);
    }

    public IEnumerable<IChartLayer> FindLayersByType(LayerType type)
    {
        ThrowIfDisposed();
        // The query is lazy, so it reflects _layers when enumerated, and adding or removing layers
        // during that enumeration throws.
        return _layers.Values.Where(l => l.Type == type);
    }

    public bool LoadSymbol(string symbolPath)
    {
        ThrowIfDisposed();
        // A missing layer manager yields false before the path is checked, so an empty path only
        // throws when a manager exists.
        if (LayerMgr is null)
        {
            return false;
        }
        if (string.IsNullOrEmpty(symbolPath))
        {
            throw new ArgumentNullException(nameof(symbolPath));
        }
        return LayerMgr.LoadSymbol(symbolPath);
    }

    public bool LL2XY(double lon, double lat, out float x, out float y)
    {
        ThrowIfDisposed();
        return NativeEncUtil.LL2XY(_wrapper.GetHandle(), lon, lat, out x, out y);
    }

    public bool XY2LL(float x, float y, out double lon, out double lat)
    {
        ThrowIfDisposed();
        return NativeEncUtil.XY2LL(_wrapper.GetHandle(), x, y, out lon, out lat);
    }

    public bool XY2BD(int x1, int y1, int x2, int y2, out double bearing, out double distance)
    {
        ThrowIfDisposed();
        return NativeEncUtil.XY2BD(_wrapper.GetHandle(), x1, y1, x2, y2, out bearing, out distance);
    }

    public bool FlipBitmapY(nint buffer, uint width, uint height, uint stride)
    {
        ThrowIfDisposed();
        return NativeEncUtil.FlipBitmapY(_wrapper.GetHandle(), buffer, width, height, stride);
    }

    public bool AddLinePattern(short count, params float[] intervals)
    {
        ThrowIfDisposed();
        // Null or empty intervals return false without calling the layer manager.
        if (intervals == null || intervals.Length == 0)
        {
            return false;
        }
        // Native AddLinePattern expects a float array payload
        LayerMgr.AddLinePattern(intervals);
        return true;
    }

    public bool AddFillPattern(string path)
    {
        ThrowIfDisposed();
        if (string.IsNullOrWhiteSpace(path)) return false;
        LayerMgr.AddFillPattern(path);
        return true;
    }

    public bool SetSelectColorWidth(string color, float strokeWidth)
    {
        ThrowIfDisposed();
        // The colour string is converted to a packed ARGB value before it reaches the layer
        // manager.
        var argb = ColorUtil.HexToArgb(color);
        LayerMgr.SetSelectColor(argb, strokeWidth);
        return true;
    }

    public bool MoveScreen(int x, int y)
    {
        ThrowIfDisposed();
        _wrapper.MovePixel(x, y);
        return true;
    }

    public bool MoveLL(double lon, double lat)
    {
        ThrowIfDisposed();
        _wrapper.MoveGeo(lon, lat);
        return true;
    }

    public bool MoveBearingDistance(double bearing, double distance, UnitType unit)
    {
        ThrowIfDisposed();
        _wrapper.MoveBearing(bearing, distance, (short)unit);
        return true;
    }

    public bool ZoomIn()
    {
        ThrowIfDisposed();
        // The parameterless zoom methods pass false; the short-flag overloads pass true for any
        // nonzero flag.
        _wrapper.ZoomIn(false);
        return true;
    }

    public bool ZoomOut()
    {
        ThrowIfDisposed();
        _wrapper.ZoomOut(false);
        return true;
    }

    public bool ZoomIn(short flag)
    {
        ThrowIfDisposed();
        _wrapper.ZoomIn(flag != 0);
        return true;
    }

    public bool ZoomOut(short flag)
    {
        ThrowIfDisposed();
        _wrapper.ZoomOut(flag != 0);
        return true;
    }

    public bool ZoomInAt(int x, int y, short flag)
    {
        ThrowIfDisposed();
        _wrapper.ZoomInAt(x, y, flag != 0);
        return true;
    }

    public bool ZoomOutAt(int x, int y, short flag)
    {
        ThrowIfDisposed();
        _wrapper.ZoomOutAt(x, y, flag != 0);
        return true;
    }

    public bool SelectBegin(int x, int y, EncPaint color)
    {
        ThrowIfDisposed();
        // The colour handle is disposed when the method returns, so the native call sees its
        // pointer only for the duration of that call.
        using var colorHandle = color.CreateHandle();
        return NativeEncUtil.SelectBegin(_wrapper.GetHandle(), x, y, colorHandle.Pointer);
    }

    public bool SelectMove(int x, int y)
    {
        ThrowIfDisposed();
        return NativeEncUtil.SelectMove(_wrapper.GetHandle(), x, y);
    }

    public short SelectEnd(IChartLayer? layer = null, short objType = 0, bool isFind = false)
    {
        ThrowIfDisposed();
        // A null layer or one that is not an EncLayer sends IntPtr.Zero as the layer handle.
        return NativeEncUtil.SelectEnd(_wrapper.GetHandle(), (layer as EncLayer)?.GetHandle()?.DangerousGetHandle() ?? IntPtr.Zero, objType, isFind);
    }

    public bool CalBegin(int x, int y, EncPaint color, UnitType unit, short textSize, string textColor, CalcType calcType, bool showRect)
    {
        ThrowIfDisposed();
        using var colorHandle = color.CreateHandle();
        // Any nonzero calcType sets calcArea, and only CircleArea also sets isCircle; calcType
        // with underlying value 0 gives calcArea false.
        bool calcArea = (short)calcType != 0;
        bool isCircle = calcType == CalcType.CircleArea;
        return NativeEncUtil.CalBegin(_wrapper.GetHandle(), x, y, colorHandle.Pointer, (short)unit, textSize, textColor, calcArea, isCircle, showRect);
    }

    /// <summary>
    /// The calculation, selection and drag methods pass the context's native handle and the
    /// caller's arguments straight to NativeEncUtil and return its result.
    /// </summary>
    public bool CalMove(int x, int y)
    {
        ThrowIfDisposed();
        return NativeEncUtil.CalMove(_wrapper.GetHandle(), x, y);
    }

    public bool CalAddLoc(int x, int y)
    {
        ThrowIfDisposed();
        return NativeEncUtil.CalAddLoc(_wrapper.GetHandle(), x, y);
    }

    public bool CalEnd()
    {
        ThrowIfDisposed();
        return NativeEncUtil.CalEnd(_wrapper.GetHandle());
    }

    public bool CalRemove()
    {
        ThrowIfDisposed();
        return NativeEncUtil.CalRemove(_wrapper.GetHandle());
    }

    public bool DragBegin(int x, int y, bool showObject = true)
    {
        ThrowIfDisposed();
        return NativeEncUtil.DragBegin(_wrapper.GetHandle(), x, y, showObject);
    }

    public bool DragMove(int x, int y)
    {
        ThrowIfDisposed();
        return NativeEncUtil.DragMove(_wrapper.GetHandle(), x, y);
    }

    public bool DragEnd()
    {
        ThrowIfDisposed();
        return NativeEncUtil.DragEnd(_wrapper.GetHandle());
    }

    public IChartLayerEditor? CreateEditor(uint layerId)
    {
        ThrowIfDisposed();
        // Editors are cached per layer ID, so repeated calls return the same instance until
        // ReleaseEditor disposes it.
        if (_editors.TryGetValue(layerId, out var existingEditor))
        {
            return existingEditor;
        }

        var layer = FindLayer(layerId);
        if (layer == null)
        {
            return null;
        }

        var editor = layer.CreateEditor();
        // A null editor is not cached, so a later call asks the layer again.
        if (editor != null)
        {
            _editors[layerId] = editor;
        }

        return editor;
    }

    public IChartLayerEditor? GetEditor(uint layerId)
    {
        ThrowIfDisposed();
        return _editors.TryGetValue(layerId, out var editor) ? editor : null;
    }

    public void ReleaseEditor(uint layerId)
    {
        ThrowIfDisposed();
        // Only the cached editor is disposed and dropped; the layer itself stays registered.
        if (_editors.TryGetValue(layerId, out var editor))
        {
            editor.Dispose();
            _editors.Remove(layerId);
        }
    }

    public async Task RunAsync(CancellationToken cancellationToken = default)
    {
        ThrowIfDisposed();
        
        if (CommandSource is null)
        {
            throw new InvalidOperationException("CommandSource is not set. Use the constructor overload that accepts ICommandSource.");
        }
        
        EnsureDispatcherInitialized();

        // 订阅命令源并入队到 CommandDispatcher；命令源出错时停止处理循环并抛出其异常
        using var intakeFailed = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        var intake = Task.Run(async () =>
        {
            // Each envelope from the source is queued in arrival order; when the source completes
            // normally, the runner keeps going until the caller's token is cancelled.
            await foreach (var envelope in CommandSource.SubscribeAsync(cancellationToken))
            {
                await CommandDispatcher.EnqueueAsync(envelope, cancellationToken);
            }
        }, cancellationToken);
        // OnlyOnFaulted means a cancelled or completed intake does not trigger this; only an
        // exception from the source or the enqueue stops the runner early.
        _ = intake.ContinueWith(_ => intakeFailed.Cancel(), TaskContinuationOptions.OnlyOnFaulted);

        // 启动 CommandDispatcher 处理循环
        await CommandRunner.RunAsync(intakeFailed.Token);
        // Awaiting the faulted intake rethrows its exception to the caller after the runner has
        // stopped.
        if (intake.IsFaulted)
        {
            await intake;
        }
    }

    /// <summary>
    /// 直接从 CommandSource 执行命令（绕过队列，简单直接）
    /// </summary>
    public async Task RunDirectAsync(CancellationToken cancellationToken = default)
    {
        ThrowIfDisposed();
        
        if (CommandSource is null)
        {
            throw new InvalidOperationException("CommandSource is not set. Use the constructor overload that accepts ICommandSource.");
        }
        
        // 直接订阅命令源并同步执行，不经过队列
        await foreach (var envelope in CommandSource.SubscribeAsync(cancellationToken))
        {
            // Checked per envelope, so disposing the context while the stream is open throws at
            // the next envelope rather than running it.
            ThrowIfDisposed();

            // The IsBatch flag decides which envelope interface the value is cast to; batch
            // commands run one after another, each awaited before the next starts.
            if (envelope.IsBatch)
            {
                var batch = (IBatchCommandEnvelope)envelope;
                foreach (var cmd in batch.Commands)
                {
                    await cmd.ExecuteAsync(this);
                }
            }
            else
            {
                var single = (ISingleCommandEnvelope)envelope;
                await single.Command.ExecuteAsync(this);
            }
        }
    }
    /// <summary>
    /// 直接渲染一条从start到end的线，颜色为color
    /// </summary>
    /// <param name="brightness">亮度，范围[0, 1]</param>
    public bool RenderLine(LatLng start, LatLng end, EncPaint color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // Coordinates are narrowed from double to float before reaching native code; near
        // longitude 121 a float steps by about 7.6e-6 degrees, under a metre.
        return _wrapper.RenderLine((float)start.Lon, (float)start.Lat, (float)end.Lon, (float)end.Lat, color.Build(), brightness);
    }

    /// <summary>
    /// 直接渲染一条由多个点组成的线，颜色为color
    /// </summary>
    public bool RenderLines(LatLng[] points, EncPaint color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // Fewer than two points returns false without a native call; RenderPolygon needs at least
        // three.
        if (points == null || points.Length < 2) return false;
        
        // Points are packed as interleaved lon, lat pairs: (120, 30) and (121, 31) become [120,
        // 30, 121, 31].
        var coords = new float[points.Length * 2];
        for (int i = 0; i < points.Length; i++)
        {
            coords[i * 2] = (float)points[i].Lon;
            coords[i * 2 + 1] = (float)points[i].Lat;
        }
        return _wrapper.RenderLines(coords, color.Build(), brightness);
    }

    /// <summary>
    /// 渲染曲线
    /// </summary>
    public bool RenderCurve(LatLng[] points, EncPaint color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        if (points == null || points.Length < 2) return false;
        
        var coords = new float[points.Length * 2];
        for (int i = 0; i < points.Length; i++)
        {
            coords[i * 2] = (float)points[i].Lon;
            coords[i * 2 + 1] = (float)points[i].Lat;
        }
        return _wrapper.RenderCurve(coords, color.Build(), brightness);
    }

    /// <summary>
    /// 渲染多边形
    /// </summary>
    public bool RenderPolygon(LatLng[] points, EncPaint color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        if (points == null || points.Length < 3) return false;
        
        var coords = new float[points.Length * 2];
        for (int i = 0; i < points.Length; i++)
        {
            coords[i * 2] = (float)points[i].Lon;
            coords[i * 2 + 1] = (float)points[i].Lat;
        }
        return _wrapper.RenderPolygon(coords, color.Build(), brightness);
    }

    /// <summary>
    /// 渲染矩形
    /// </summary>
    public bool RenderRectangle(LatLng topLeft, LatLng bottomRight, EncPaint color, float rotation = 0f, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        // Corners are passed as topLeft then bottomRight, each narrowed to float in lon, lat
        // order.
        return _wrapper.RenderRectangle((float)topLeft.Lon, (float)topLeft.Lat, 
            (float)bottomRight.Lon, (float)bottomRight.Lat, color.Build(), rotation, brightness);
    }

    /// <summary>
    /// 渲染椭圆
    /// </summary>
    public bool RenderEllipse(LatLng center, float radiusX, float radiusY, EncPaint color, float rotation = 0f, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        return _wrapper.RenderEllipse((float)center.Lon, (float)center.Lat, radiusX, radiusY, color.Build(), rotation, brightness);
    }

    /// <summary>
    /// 渲染弧线
    /// </summary>
    public bool RenderArc(LatLng center, float radius, float startAngle, float sweepAngle, EncPaint color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        return _wrapper.RenderArc((float)center.Lon, (float)center.Lat, radius, startAngle, sweepAngle, color.Build(), brightness);
    }

    /// <summary>
    /// 渲染扇形
    /// </summary>
    public bool RenderSector(LatLng center, float radius, float startAngle, float sweepAngle, EncPaint color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        return _wrapper.RenderSector((float)center.Lon, (float)center.Lat, radius, startAngle, sweepAngle, color.Build(), brightness);
    }

    /// <summary>
    /// 渲染扇形环
    /// </summary>
    public bool RenderSector2(LatLng center, float innerRadius, float outerRadius, float startAngle, float sweepAngle, EncPaint color, float brightness = 1.0f)
    {
        ThrowIfDisposed();
        return _wrapper.RenderSector2((float)center.Lon, (float)center.Lat, innerRadius, outerRadius, startAngle, sweepAngle, color.Build(), brightness);
    }

    /// <summary>
    /// 渲染图片
    /// </summary>
    public bool RenderImage(nint image, LatLng position, float rotation = 0f, float scaleX = 1f, float scaleY = 1f)
    {
        ThrowIfDisposed();
        return _wrapper.RenderImage(image, (float)position.Lon, (float)position.Lat, rotation, scaleX, scaleY);
    }

    /// <summary>
    /// 渲染图片流
    /// </summary>
    public bool RenderStream(nint imageBuffer, int width, int height, LatLng position, short imageType = 0, float rotation = 0f, float scaleX = 1f, float scaleY = 1f)
    {
        ThrowIfDisposed();
        return _wrapper.RenderStream(imageBuffer, width, height, (float)position.Lon, (float)position.Lat, imageType, rotation, scaleX, scaleY);
    }

    /// <summary>
    /// 渲染文字
    /// </summary>
    public bool RenderText(string text, LatLng position, uint textColor, float textSize, short textType = 0, short textPosition = 0, float brightness = 1f)
    {
        ThrowIfDisposed();
        return _wrapper.RenderText(text, (float)position.Lon, (float)position.Lat, textColor, textSize, textType, textPosition, brightness);
    }

    /// <summary>
    /// Called at the start of nearly every public member; GetContextHandler, the snapshot helpers,
    /// State and TryRecover do not call it.
    /// </summary>
    private void ThrowIfDisposed()
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(ChartContext));
        }
    }

    public void Dispose()
    {
        // Repeated Dispose calls return here; _disposed is set only at the end, so an exception
        // partway leaves the context open to another Dispose attempt.
        if (_disposed) return;

        // Shutdown runs first and still passes its disposal check because _disposed is false at
        // this point.
        Shutdown();

        // 释放所有编辑器
        foreach (var editor in _editors.Values)
        {
            editor?.Dispose();
        }
        _editors.Clear();

        // 释放所有图层
        foreach (var id in _layers.Keys.ToList())
        {
            if (_layers.TryGetValue(id, out var layer))
            {
                layer.Release(this);
                layer.Dispose();
            }
        }
        _layers.Clear();

        // The dispatchers and the handle-based objects go before the wrapper, which is disposed
        // last because the settings and layer-manager handles were obtained from it.
        _commandDispatcher?.Dispose();
        _frameDispatcher?.Dispose();
        Settings?.Dispose();
        LayerMgr?.Dispose();
        _wrapper?.Dispose();
        _disposed = true;
        GC.SuppressFinalize(this);
    }

    public nint GetContextHandler()
    {
        // Exposes the raw native pointer without a disposal check; it is valid only while the
        // wrapper is alive.
        return _wrapper.GetHandle().DangerousGetHandle();
    }

    public InstanceState State
    {
        get
        {
            lock (_stateLock)
            {
                return _state;
            }
        }
        private set
        {
            // Routed through ChangeState so every assignment raises StateChanged unless the value
            // is unchanged.
            ChangeState(value);
        }
    }

    /// <summary>
    /// Only Normal counts as valid; Recovering and Crashed both read as invalid.
    /// </summary>
    public bool IsValid => State == InstanceState.Normal;

    public event EventHandler<InstanceStateChangedEventArgs>? StateChanged;

    public ChartSnapshot CreateSnapshot()
    {
        ThrowIfDisposed();
        
        // Width, height and chart mode come from this context's fields; the rest is read from
        // Settings when it exists.
        var snapshot = new ChartSnapshot
        {
            Width = _width,
            Height = _height,
            ChartMode = _lastChartMode
        };
        
        if (Settings is not null)
        {
            var center = Settings.GetPosition();
            snapshot.CenterLongitude = center.Item1;
            snapshot.CenterLatitude = center.Item2;
            snapshot.Scale = Settings.GetScale();
            snapshot.Rotation = Settings.GetRotation();
            snapshot.Brightness = Settings.GetBrightness();
            snapshot.ShowMap = Settings.IsMapVisible();
            snapshot.ShowChart = Settings.IsChartVisible();
            snapshot.DisplayCategory = Settings.GetDisplayCategory();
            var colors = Settings.Colors;
            snapshot.LandColor = colors.LandColor;
            snapshot.CoastLineColor = colors.CoastLineColor;
            var contours = Settings.Contours;
            snapshot.ShallowContour = contours.ShallowDepth;
            snapshot.ShallowContourColor = contours.ShallowColor;
            snapshot.DeepContour = contours.DeepDepth;
            snapshot.DeepContourColor = contours.DeepColor;
        }
        
        // The new snapshot replaces the one TryRecover would restore, even though its layer
        // objects are still empty at this point.
        _lastSnapshot = snapshot;
        return snapshot;
    }

    /// <summary>
    /// Layer objects are added to a snapshot separately; a second call for the same layerId
    /// replaces the earlier entry, and the objects are copied into a new list of the same
    /// references.
    /// </summary>
    public void AddLayerObjectsToSnapshot(ChartSnapshot snapshot, ulong layerId, IEnumerable<IChartObject> objects)
    {
        var layerSnapshot = new LayerObjectSnapshot
        {
            LayerId = layerId,
            Objects = objects.ToList()
        };
        snapshot.LayerObjects[layerId] = layerSnapshot;
    }

    public void RestoreFromSnapshot(ChartSnapshot snapshot)
    {
        ThrowIfDisposed();
        
        if (snapshot is null)
        {
            throw new ArgumentNullException(nameof(snapshot));
        }

        // The fields are written directly instead of through Width and Height, so one SetWindow
        // below covers both and no per-property update is sent.
        _lastChartMode = snapshot.ChartMode;
        (_width, _height) = (snapshot.Width, snapshot.Height);

        if (Settings is not null)
        {
            Settings.SetWindow(snapshot.Width, snapshot.Height);
            Settings.SetPosition(snapshot.CenterLongitude, snapshot.CenterLatitude, false);
            // Scale is cast to int before it reaches SetScale.
            Settings.SetScale((int)snapshot.Scale, false);
            Settings.SetRotation((float)snapshot.Rotation);
            Settings.SetBrightness(snapshot.Brightness, true);
            Settings.SetChartMode(snapshot.ChartMode, true);
            Settings.SetShowMap(snapshot.ShowMap, true);
            Settings.SetShowChart(snapshot.ShowChart, true);
            Settings.SetDisplayCategory(snapshot.DisplayCategory, true);
            Settings.SetLandColor(snapshot.LandColor, true);
            Settings.SetCoastLineColor(snapshot.CoastLineColor, true);
            Settings.SetShallowContour(snapshot.ShallowContour, snapshot.ShallowContourColor, true);
            Settings.SetDeepContour(snapshot.DeepContour, snapshot.DeepContourColor, true);
            // Applied once after all values are set, so the native side receives the restored
            // settings together.
            Settings.ApplySettings();
        }

        // Only layers that are currently registered and are EncLayer instances are refilled;
        // entries for any other ID are skipped. Each such layer is emptied and then given the
        // snapshot's objects in their stored order.
        foreach (var kvp in snapshot.LayerObjects)
        {
            // FindLayer checks disposal, so restoring on a disposed context throws here even when
            // Settings is null.
            var layer = FindLayer(kvp.Value.LayerId) as EncLayer;
            if (layer is not null)
            {
                layer.RemoveAllObject();
                foreach (var obj in kvp.Value.Objects)
                {
                    layer.AddObject(obj);
                }
            }
        }
    }

    public ChartSnapshot? GetLastSnapshot() => _lastSnapshot;

    internal void SetLastChartMode(ChartDisplayMode mode)
    {
        _lastChartMode = mode;
    }

    /// <summary>
    /// The internal interface forwards to the same methods, so code holding only
    /// IChartContext_Internal can record the chart mode and report crashes.
    /// </summary>
    void IChartContext_Internal.SetLastChartMode(ChartDisplayMode mode) => SetLastChartMode(mode);

    void IChartContext_Internal.HandleNativeCrash(NativeInstanceCrashException ex) => HandleNativeCrash(ex);

    public bool TryRecover()
    {
        // A context that is not crashed reports success only when Normal, so a call made during
        // Recovering returns false.
        if (State != InstanceState.Crashed)
        {
            return State == InstanceState.Normal;
        }

        // Without a snapshot there is nothing to replay, so the context stays Crashed.
        if (_lastSnapshot is null)
        {
            Console.Error.WriteLine("[ChartContext] No snapshot available for recovery");
            return false;
        }

        try
        {
            // A successful recovery raises two StateChanged events, Crashed to Recovering and
            // Recovering to Normal; a failed one goes Recovering back to Crashed.
            State = InstanceState.Recovering;
            RestoreFromSnapshot(_lastSnapshot);
            State = InstanceState.Normal;
            return true;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"[ChartContext] Recovery failed: {ex.Message}");
            State = InstanceState.Crashed;
            return false;
        }
    }

    internal void HandleNativeCrash(NativeInstanceCrashException ex)
    {
        Console.Error.WriteLine($"[ChartContext] Native crash detected: {ex.Message}");
        // The exception travels as the cause in the event arguments; if the context is already
        // Crashed, no event is raised.
        ChangeState(InstanceState.Crashed, ex);
    }

    private void ChangeState(InstanceState value, Exception? cause = null)
    {
        InstanceState previous;
        lock (_stateLock)
        {
            // An unchanged state returns without raising an event.
            if (_state == value) return;
            previous = _state;
            _state = value;
        }
        // The event is raised after the lock is released, so handlers can read State without
        // blocking on _stateLock.
        OnStateChanged(previous, value, cause);
    }

    private void OnStateChanged(InstanceState previous, InstanceState current, Exception? cause = null)
    {
        StateChanged?.Invoke(this, new InstanceStateChangedEventArgs(previous, current, cause));
    }

    private void ThrowIfCrashed()
    {
        if (State == InstanceState.Crashed)
        {
            throw new InvalidOperationException("ChartContext is in crashed state. Call TryRecover() or recreate the instance.");
        }
    }
}
