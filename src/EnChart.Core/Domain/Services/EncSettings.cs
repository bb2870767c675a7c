/*
 * Presents the native settings of one chart instance as .NET properties and methods: each member
 * first rejects use after disposal, then forwards the call to the NativeEncSettings wrapper it
 * owns. On the way, hex color strings become ARGB integers through ColorUtil and back again,
 * booleans become short flags of 1 or 0 where the native call takes shorts, and enums are cast to
 * and from short. Most setters pass a traceMap flag straight through, and the scale and position
 * calls also pass a sync flag; the property setters that send traceMap always send true. A few
 * values are read back from private fields that the members writing them keep up to date, and
 * ApplySettings asks the engine to update.
 */
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;
using EnChart.Core.Infrastructure.Native.Wrapper;
using EnChart.Core.Infrastructure.Native.Handle;

namespace EnChart.Core.Domain.Services;

/// <summary>
/// Settings manager for a specific ENC instance
/// </summary>
public class EncSettings : IEncSettings
{
    /// <summary>
    /// Owned by this instance; Dispose disposes it.
    /// </summary>
    private readonly NativeEncSettings _settings;
    private bool _disposed;
    // The engine has no getter for these: keep the last ones given.
    private (float Radius, ScreenPosition Position, string CircleColor, string NorthColor, string SouthColor, bool Show) _lastCompass =
        (CompassConstants.DEFAULT_RADIUS, ScreenPosition.LeftTop, "#000000", "#FF0000", "#0000FF", true);
    /// <summary>
    /// Scale bar visibility, which the ScaleBar getter returns alongside the engine's other scale
    /// bar values. It starts as true whatever the engine is showing.
    /// </summary>
    private bool _lastScaleBarShow = true;
    /// <summary>
    /// GetDisplayCategory returns this field. It starts as Standard, so it matches the engine only
    /// after SetDisplayCategory has been called on this instance.
    /// </summary>
    private ChartDisplayCategory _lastDisplayCategory = ChartDisplayCategory.Standard;
    /// <summary>
    /// The contour colors are kept exactly as the caller wrote them, not converted. All three start
    /// as #FFFFFFFF until a contour setter runs.
    /// </summary>
    private string _lastSafetyColor = "#FFFFFFFF";
    private string _lastShallowColor = "#FFFFFFFF";
    private string _lastDeepColor = "#FFFFFFFF";

    /// <summary>
    /// Takes a wrapper that already exists and rejects null, so every later call can use _settings
    /// directly.
    /// </summary>
    internal EncSettings(NativeEncSettings settings)
    {
        _settings = settings ?? throw new ArgumentNullException(nameof(settings));
    }

    /// <summary>
    /// Wraps the handle in a new NativeEncSettings that this instance then owns.
    /// </summary>
    public EncSettings(EncSettingsSafeHandle handle)
    {
        _settings = new NativeEncSettings(handle);
    }

    #region Window and Geometry

    public WindowSize Window
    {
        get
        {
            ThrowIfDisposed();
            // The Window property and GetWindow/SetWindow reach the same native calls; the
            // property only repackages the pair as a WindowSize.
            var (width, height) = _settings.GetWindow();
            return new WindowSize(width, height);
        }
        set
        {
            ThrowIfDisposed();
            _settings.SetWindow(value.Width, value.Height);
        }
    }

    public LatLng CenterPosition
    {
        get
        {
            ThrowIfDisposed();
            // The native pair comes back longitude first, while LatLng takes latitude first. For
            // example, (121.5, 31.2) from the engine becomes LatLng(31.2, 121.5).
            var (longitude, latitude) = _settings.GetLonLat();
            return new LatLng(latitude, longitude);
        }
        set
        {
            ThrowIfDisposed();
            // The property setter always passes sync false; call SetPosition to pass sync true.
            _settings.SetLonLat(value.Lon, value.Lat, sync: false);
        }
    }

    /// <summary>
    /// Write-only: the offset goes to SetMoveCenter, the same call MoveCenter makes, and nothing is
    /// kept to read back.
    /// </summary>
    public (int X, int Y) CenterOffset
    {
        set
        {
            ThrowIfDisposed();
            _settings.SetMoveCenter(value.X, value.Y);
        }
    }

    public void SetWindow(int width, int height)
    {
        ThrowIfDisposed();
        _settings.SetWindow(width, height);
    }

    public (int Width, int Height) GetWindow()
    {
        ThrowIfDisposed();
        return _settings.GetWindow();
    }

    public void SetPosition(double longitude, double latitude, bool sync = false)
    {
        ThrowIfDisposed();
        _settings.SetLonLat(longitude, latitude, sync);
    }

    public (double Longitude, double Latitude) GetPosition()
    {
        ThrowIfDisposed();
        return _settings.GetLonLat();
    }

    public void MoveCenter(int x, int y)
    {
        ThrowIfDisposed();
        _settings.SetMoveCenter(x, y);
    }

    public double Scale
    {
        get
        {
            ThrowIfDisposed();
            // Scale and GetScale both read the engine's current value. The scale is written only
            // through the SetScale methods, each of which also takes a sync flag.
            return _settings.Scale();
        }
    }

    public void SetScale(double scale, bool sync = false)
    {
        ThrowIfDisposed();
        _settings.SetScale(scale, sync);
    }

    /// <summary>
    /// unit is passed on as a raw short; the default is UnitType.M cast to short.
    /// </summary>
    public void SetScaleByRadius(double longitude, double latitude, double radius, short unit = (short)UnitType.M, bool moveCenter = false, bool sync = false)
    {
        ThrowIfDisposed();
        _settings.SetScaleByRadius(longitude, latitude, radius, unit, moveCenter, sync);
    }

    public void SetScaleByBounds(double left, double top, double right, double bottom, int width, int height, bool moveCenter = false, bool sync = false)
    {
        ThrowIfDisposed();
        _settings.SetScaleByBounds(left, top, right, bottom, width, height, moveCenter, sync);
    }

    public void SetScaleInMeters(double scale, bool sync = false)
    {
        ThrowIfDisposed();
        _settings.SetScale2Meter(scale, sync);
    }

    /// <summary>
    /// Forwards to the engine's window-based scale call with the same sync choice as the other
    /// scale setters.
    /// </summary>
    public void SetScaleByWindowWidth(double scale, bool sync = false)
    {
        ThrowIfDisposed();
        _settings.SetWindow2Scale(scale, sync);
    }

    public double GetScale()
    {
        ThrowIfDisposed();
        return _settings.Scale();
    }

    #endregion

    #region Display and Transformation

    public double Rotation
    {
        get
        {
            ThrowIfDisposed();
            return _settings.Rotation();
        }
        set
        {
            ThrowIfDisposed();
            _settings.SetRotation(value);
        }
    }

    public float Brightness
    {
        get
        {
            ThrowIfDisposed();
            return _settings.Brightness();
        }
        set
        {
            ThrowIfDisposed();
            // The property always passes traceMap true; use SetBrightness to choose the flag.
            _settings.SetBrightness(value, traceMap: true);
        }
    }

    public short TextSize
    {
        get
        {
            ThrowIfDisposed();
            return _settings.TextSize();
        }
        set
        {
            ThrowIfDisposed();
            _settings.SetTextSize(value);
        }
    }

    public void SetRotation(double rotation)
    {
        ThrowIfDisposed();
        _settings.SetRotation(rotation);
    }

    public double GetRotation()
    {
        ThrowIfDisposed();
        return _settings.Rotation();
    }

    public void SetBrightness(float brightness, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetBrightness(brightness, traceMap);
    }

    public float GetBrightness()
    {
        ThrowIfDisposed();
        return _settings.Brightness();
    }

    public void SetTextSize(short size)
    {
        ThrowIfDisposed();
        _settings.SetTextSize(size);
    }

    public short GetTextSize()
    {
        ThrowIfDisposed();
        return _settings.TextSize();
    }

    /// <summary>
    /// Passes show and traceMap as booleans, unlike the compass, scale bar and head-up calls, which
    /// take short flags.
    /// </summary>
    public void SetShowMap(bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowMap(show, traceMap);
    }

    public bool IsMapVisible()
    {
        ThrowIfDisposed();
        return _settings.ShowMap();
    }

    public void SetShowChart(bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowChart(show, traceMap);
    }

    public bool IsChartVisible()
    {
        ThrowIfDisposed();
        return _settings.ShowChart();
    }

    public void SetChartMode(ChartDisplayMode mode, bool traceMap = true)
    {
        ThrowIfDisposed();
        // The enum goes to the engine as its underlying value cast to short, and GetChartMode
        // casts the returned short back. A number the enum does not name therefore still comes
        // back as that number.
        _settings.SetChartMode((short)mode, traceMap);
    }

    public ChartDisplayMode GetChartMode()
    {
        ThrowIfDisposed();
        return (ChartDisplayMode)_settings.ChartMode();
    }

    public void SetDisplayCategory(ChartDisplayCategory category, bool traceMap = true)
    {
        ThrowIfDisposed();
        // The cache is written after the native call, so if that call throws, GetDisplayCategory
        // keeps its old value.
        _settings.SetDisplayCategory((short)category, traceMap);
        _lastDisplayCategory = category;
    }

    public ChartDisplayCategory GetDisplayCategory()
    {
        ThrowIfDisposed();
        // Answered from the cache, not from the engine, so a category changed in the engine by
        // anything other than this instance is not seen.
        return _lastDisplayCategory;
    }

    public void SetChartMapMode(ChartMapMode mode, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetChartMapMode((short)mode, traceMap);
    }

    public ChartMapMode GetChartMapMode()
    {
        ThrowIfDisposed();
        return (ChartMapMode)_settings.ChartMapMode();
    }

    #endregion

    #region Colors

    public ColorSettings Colors
    {
        get
        {
            ThrowIfDisposed();
            // Each engine ARGB value is converted to a hex string. The three reads are separate
            // calls, not one snapshot.
            return new ColorSettings(
                ColorUtil.ArgbToHex(_settings.BackgroundColor()),
                ColorUtil.ArgbToHex(_settings.LandColor()),
                ColorUtil.ArgbToHex(_settings.CoastLineColor())
            );
        }
        set
        {
            ThrowIfDisposed();
            // The colors are sent one at a time with traceMap true. If converting a later color
            // throws, the earlier ones have already been applied.
            _settings.SetBackgroundColor(ColorUtil.HexToArgb(value.BackgroundColor), true);
            _settings.SetLandColor(ColorUtil.HexToArgb(value.LandColor), true);
            _settings.SetCoastLineColor(ColorUtil.HexToArgb(value.CoastLineColor), true);
        }
    }

    public void SetBackgroundColor(string color, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetBackgroundColor(ColorUtil.HexToArgb(color), traceMap);
    }

    public string GetBackgroundColor()
    {
        ThrowIfDisposed();
        return ColorUtil.ArgbToHex(_settings.BackgroundColor());
    }

    public void SetLandColor(string color, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetLandColor(ColorUtil.HexToArgb(color), traceMap);
    }

    public string GetLandColor()
    {
        ThrowIfDisposed();
        return ColorUtil.ArgbToHex(_settings.LandColor());
    }

    public void SetCoastLineColor(string color, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetCoastLineColor(ColorUtil.HexToArgb(color), traceMap);
    }

    public string GetCoastLineColor()
    {
        ThrowIfDisposed();
        return ColorUtil.ArgbToHex(_settings.CoastLineColor());
    }

    #endregion

    #region Symbols and Text

    public void SetSymbolVisibility(string name, bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowSymbol(name, show, traceMap);
    }

    public void SetSymbolVisibility(uint code, bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowSymbol(code, show, traceMap);
    }

    public bool IsSymbolVisible(string name)
    {
        ThrowIfDisposed();
        return _settings.ShowSymbol(name);
    }

    public bool IsSymbolVisible(uint code)
    {
        ThrowIfDisposed();
        return _settings.ShowSymbol(code);
    }

    public void SetAllSymbolsVisibility(bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowSymbolAll(show, traceMap);
    }

    public void SetSoundingsVisibility(bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowSoundg(show, traceMap);
    }

    public bool AreSoundingsVisible()
    {
        ThrowIfDisposed();
        return _settings.ShowSoundg();
    }

    public void SetLightsVisibility(bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowLights(show, traceMap);
    }

    public bool AreLightsVisible()
    {
        ThrowIfDisposed();
        return _settings.ShowLights();
    }

    public void SetTextVisibility(uint code, bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShowText(code, show, traceMap);
    }

    public bool IsTextVisible(uint code)
    {
        ThrowIfDisposed();
        return _settings.ShowText(code);
    }

    public void SetUseNationalLanguage(bool useNational, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetNationalLanguage(useNational, traceMap);
    }

    public bool IsNationalLanguageUsed()
    {
        ThrowIfDisposed();
        return _settings.NationalLanguage();
    }

    #endregion

    #region Contours and Soundings

    public ContourSettings Contours
    {
        get
        {
            ThrowIfDisposed();
            // The depths are read from the engine, but the colors come from the cache, so they
            // read #FFFFFFFF until they are set through this instance.
            return new ContourSettings(
                _settings.SafetyContour(),
                _lastSafetyColor,
                _settings.ShallowContour(),
                _lastShallowColor,
                _settings.DeepContour(),
                _lastDeepColor
            );
        }
        set
        {
            ThrowIfDisposed();
            _settings.SetSafetyContour(value.SafetyDepth, ColorUtil.HexToArgb(value.SafetyColor), true);
            _settings.SetShallowContour(value.ShallowDepth, ColorUtil.HexToArgb(value.ShallowColor), true);
            // The color cache is updated only after all three native calls succeed, in one tuple
            // assignment, so a failure partway leaves the old colors cached.
            _settings.SetDeepContour(value.DeepDepth, ColorUtil.HexToArgb(value.DeepColor), true);
            (_lastSafetyColor, _lastShallowColor, _lastDeepColor) = (value.SafetyColor, value.ShallowColor, value.DeepColor);
        }
    }

    public void SetSafetyContour(float depth, string color = ColorConstants.DEFAULT_CONTOUR_COLOR, bool traceMap = true)
    {
        ThrowIfDisposed();
        // The cache keeps the caller's string as given, so the Contours getter returns this exact
        // spelling rather than a value converted back from ARGB.
        _settings.SetSafetyContour(depth, ColorUtil.HexToArgb(color), traceMap);
        _lastSafetyColor = color;
    }

    public float GetSafetyContour()
    {
        ThrowIfDisposed();
        return _settings.SafetyContour();
    }

    public void SetShallowContour(float depth, string color = ColorConstants.DEFAULT_CONTOUR_COLOR, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShallowContour(depth, ColorUtil.HexToArgb(color), traceMap);
        _lastShallowColor = color;
    }

    public float GetShallowContour()
    {
        ThrowIfDisposed();
        return _settings.ShallowContour();
    }

    public void SetDeepContour(float depth, string color = ColorConstants.DEFAULT_CONTOUR_COLOR, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetDeepContour(depth, ColorUtil.HexToArgb(color), traceMap);
        _lastDeepColor = color;
    }

    public float GetDeepContour()
    {
        ThrowIfDisposed();
        return _settings.DeepContour();
    }

    public void SetShallowPatternVisibility(bool show, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetShallowPattern(show, traceMap);
    }

    public bool IsShallowPatternVisible()
    {
        ThrowIfDisposed();
        return _settings.ShallowPattern();
    }

    #endregion

    #region Graphics and Boundary

    public void SetGraphicsStyle(short style, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetChartGraphicsStyle(style, traceMap);
    }

    public short GetGraphicsStyle()
    {
        ThrowIfDisposed();
        return _settings.ChartGraphicsStyle();
    }

    public void SetBoundaryStyle(short boundary, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetChartBoundary(boundary, traceMap);
    }

    public short GetBoundaryStyle()
    {
        ThrowIfDisposed();
        return _settings.ChartBoundary();
    }

    #endregion

    #region Scale Bar

    public ScaleBarSettings ScaleBar
    {
        get
        {
            ThrowIfDisposed();
            // The engine fills five out values but not visibility, so Show is taken from the
            // cache. Flags count as set when they are positive, so 2 reads as true just as 1 does.
            _settings.ScaleBar(out var pos, out var color, out var margin, out var showNM, out var lineup);
            return new ScaleBarSettings(
                (ScreenPosition)pos,
                ColorUtil.ArgbToHex(color),
                margin,
                showNM > 0,
                lineup > 0
            ) { Show = _lastScaleBarShow };
        }
        set
        {
            ThrowIfDisposed();
            // Show goes to the engine as a sixth short flag and is then cached, because the
            // getter's native call does not return it.
            _settings.SetScaleBar(
                (short)value.Position,
                ColorUtil.HexToArgb(value.Color),
                value.Margin,
                value.ShowNauticalMiles ? (short)1 : (short)0,
                value.Lineup ? (short)1 : (short)0,
                value.Show ? (short)1 : (short)0
            );
            // Written only after SetScaleBar returns, so a throwing native call leaves the
            // previous visibility cached.
            _lastScaleBarShow = value.Show;
        }
    }

    #endregion

    #region Compass

    public CompassSettings Compass
    {
        get
        {
            ThrowIfDisposed();
            // Every compass field comes from the cache and none from the engine. The values
            // therefore reflect only writes made through this instance, starting from the defaults
            // in _lastCompass.
            return new CompassSettings(_lastCompass.Radius, _lastCompass.Position, _lastCompass.CircleColor, _lastCompass.NorthColor, _lastCompass.SouthColor) { Show = _lastCompass.Show };
        }
        set
        {
            ThrowIfDisposed();
            _settings.SetCompass(
                value.Radius,
                (short)value.Position,
                ColorUtil.HexToArgb(value.CircleColor),
                ColorUtil.HexToArgb(value.NorthColor),
                ColorUtil.HexToArgb(value.SouthColor),
                value.Show ? (short)1 : (short)0
            );
            // The whole tuple is replaced after the native call, so the cache matches what was
            // last sent.
            _lastCompass = (value.Radius, value.Position, value.CircleColor, value.NorthColor, value.SouthColor, value.Show);
        }
    }

    public void SetFrameInfoVisibility(string color, short textSize = 20, bool show = true)
    {
        ThrowIfDisposed();
        // Frame info can only be written here: nothing is cached and this class has no getter for
        // it.
        _settings.SetShowFrameInfo(ColorUtil.HexToArgb(color), textSize, show);
    }

    public void SetScaleBar(ScreenPosition position, string color, float margin, bool showNauticalMiles, bool lineup, bool show)
    {
        ThrowIfDisposed();
        _settings.SetScaleBar(
            (short)position,
            ColorUtil.HexToArgb(color),
            margin,
            showNauticalMiles ? (short)1 : (short)0,
            lineup ? (short)1 : (short)0,
            show ? (short)1 : (short)0
        );
        // Keeps the ScaleBar getter's Show in step with this call; the other five values are read
        // back from the engine.
        _lastScaleBarShow = show;
    }

    /// <summary>
    /// The same native read as the ScaleBar getter, minus visibility, which this tuple does not
    /// carry.
    /// </summary>
    public (ScreenPosition Position, string Color, float Margin, bool ShowNauticalMiles, bool Lineup) GetScaleBar()
    {
        ThrowIfDisposed();
        _settings.ScaleBar(out var pos, out var color, out var margin, out var showNM, out var lineup);
        return ((ScreenPosition)pos, ColorUtil.ArgbToHex(color), margin, showNM > 0, lineup > 0);
    }

    public void SetCompass(float radius, ScreenPosition position, string circleColor, string northColor, string southColor, bool show)
    {
        ThrowIfDisposed();
        _settings.SetCompass(
            radius,
            (short)position,
            ColorUtil.HexToArgb(circleColor),
            ColorUtil.HexToArgb(northColor),
            ColorUtil.HexToArgb(southColor),
            show ? (short)1 : (short)0
        );
        _lastCompass = (radius, position, circleColor, northColor, southColor, show);
    }

    public void SetCompassVisibility(bool show)
    {
        ThrowIfDisposed();
        // Only the visibility flag is sent, and only the Show member of the cached tuple changes.
        // This works because _lastCompass is a mutable, non-readonly tuple field.
        _settings.SetShowCompass(show ? (short)1 : (short)0);
        _lastCompass.Show = show;
    }

    #endregion

    #region Views and Groups

    public void SetViewingGroup(string groupName, short groupView, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetViewingGroup(groupName, groupView, traceMap);
    }

    public short GetViewingGroup(string groupName)
    {
        ThrowIfDisposed();
        return _settings.ViewingGroup(groupName);
    }

    public void SetTextGroup(string groupName, short groupView, bool traceMap = true)
    {
        ThrowIfDisposed();
        _settings.SetTextGroup(groupName, groupView, traceMap);
    }

    public short GetTextGroup(string groupName)
    {
        ThrowIfDisposed();
        return _settings.TextGroup(groupName);
    }

    public void SetViewMode(ViewMode mode, uint tid)
    {
        ThrowIfDisposed();
        _settings.SetViewMode((short)mode, tid);
    }

    public ViewMode GetViewMode(out uint tid)
    {
        ThrowIfDisposed();
        // The target id comes back through the out parameter alongside the mode, which is cast
        // from the engine's short.
        return (ViewMode)_settings.GetViewMode(out tid);
    }

    public void SetHeadupDisplay(bool show, bool heading)
    {
        ThrowIfDisposed();
        _settings.SetHeadupDisplay(show ? (short)1 : (short)0, heading ? (short)1 : (short)0);
    }

    public bool GetHeadupDisplay(out bool heading)
    {
        ThrowIfDisposed();
        // Both flags come from the engine as shorts, and any positive value counts as true.
        short show = _settings.HeadupDisplay(out var tempHeading);
        heading = tempHeading > 0;
        return show > 0;
    }

    #endregion

    #region HUD12 Settings

    /// <summary>
    /// Gets or sets the HUD12 settings (Headup Display on Screen)
    /// </summary>
    public HeadupDisplaySettings HeadupDisplay
    {
        get
        {
            ThrowIfDisposed();
            var show = _settings.HeadupDisplay(out var heading);
            return new HeadupDisplaySettings(show > 0, heading > 0);
        }
        set
        {
            ThrowIfDisposed();
            // Sends the same two flags as SetHeadupDisplay. The getter reads them back from the
            // engine rather than from a cache.
            _settings.SetHeadupDisplay(value.Show ? (short)1 : (short)0, value.UseHeading ? (short)1 : (short)0);
        }
    }

    /// <summary>
    /// Gets or sets the view mode settings
    /// </summary>
    public ViewModeSettings ViewMode
    {
        get
        {
            ThrowIfDisposed();
            var mode = _settings.GetViewMode(out var targetId);
            return new ViewModeSettings((ViewMode)mode, targetId);
        }
        set
        {
            ThrowIfDisposed();
            // The same native call as SetViewMode, with the mode and target id taken from the
            // ViewModeSettings value.
            _settings.SetViewMode((short)value.Mode, value.TargetId);
        }
    }

    #endregion

    public void ApplySettings()
    {
        ThrowIfDisposed();
        // Calls the engine's Update. None of the setters in this class call it themselves.
        _settings.Update();
    }

    private void ThrowIfDisposed()
    {
        if (_disposed)
            throw new ObjectDisposedException(nameof(EncSettings));
    }

    public void Dispose()
    {
        if (_disposed)
            return;

        _settings?.Dispose();
        // Set only after the wrapper has been disposed, so if that call throws, this instance
        // stays usable and a later Dispose tries again.
        _disposed = true;
        GC.SuppressFinalize(this);
    }
}
