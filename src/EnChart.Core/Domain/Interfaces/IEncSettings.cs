/*
 * Declares one settings surface for the chart view, grouping window, position, scale, camera,
 * chart mode, color, contour, overlay, viewing group, view mode and HUD options. Many options
 * appear twice: once as a property or grouped settings object, and once as Set/Get method pairs.
 * ApplySettings is the step that pushes the property side down to the native layer. Most setters
 * take an optional trailing bool, sync or traceMap, whose default is fixed in the signature.
 */
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Interfaces;

/// <summary>
/// Unified settings interface for EncDrawView.
/// Manages window, camera, chart settings, and overlay settings.
/// </summary>
public interface IEncSettings : IDisposable
{
    // ========== Window Settings ==========
    WindowSize Window { get; set; }

    // ========== Position Settings ==========
    LatLng CenterPosition { get; set; }
    (int X, int Y) CenterOffset { set; }
    void SetWindow(int width, int height);
    (int Width, int Height) GetWindow();
    /// <summary>
    /// Longitude comes before latitude in both SetPosition and GetPosition, the reverse of the
    /// LatLng name. A point at longitude 127.0, latitude 34.0 is passed as SetPosition(127.0,
    /// 34.0).
    /// </summary>
    void SetPosition(double longitude, double latitude, bool sync = false);
    (double Longitude, double Latitude) GetPosition();
    void MoveCenter(int x, int y);

    // ========== Scale Settings ==========
    double Scale { get; }
    /// <summary>
    /// Scale is read-only as a property, so changing it goes through one of the SetScale methods.
    /// </summary>
    void SetScale(double scale, bool sync = false);
    /// <summary>
    /// The radius is read in the unit given by unit, which defaults to UnitType.M (0), so
    /// SetScaleByRadius(lon, lat, 500) means 500 metres. Any other UnitType value is passed cast to
    /// short.
    /// </summary>
    void SetScaleByRadius(double longitude, double latitude, double radius, 
                          short unit = (short)UnitType.M, bool moveCenter = false, bool sync = false);
    /// <summary>
    /// The bounds are given in left, top, right, bottom order, and the width and height are passed
    /// with them in the same call.
    /// </summary>
    void SetScaleByBounds(double left, double top, double right, double bottom, 
                          int width, int height, bool moveCenter = false, bool sync = false);
    void SetScaleInMeters(double scale, bool sync = false);
    void SetScaleByWindowWidth(double scale, bool sync = false);
    double GetScale();

    // ========== Camera Settings ==========
    double Rotation { get; set; }
    float Brightness { get; set; }
    short TextSize { get; set; }

    void SetRotation(double rotation);
    double GetRotation();

    void SetBrightness(float brightness, bool traceMap = true);
    float GetBrightness();

    void SetTextSize(short size);
    short GetTextSize();

    void SetShowMap(bool show, bool traceMap = true);
    bool IsMapVisible();
    void SetShowChart(bool show, bool traceMap = true);
    bool IsChartVisible();

    // ========== Chart Mode Settings ==========
    void SetChartMode(ChartDisplayMode mode, bool traceMap = true);
    ChartDisplayMode GetChartMode();
    void SetDisplayCategory(ChartDisplayCategory category, bool traceMap = true);
    ChartDisplayCategory GetDisplayCategory();
    void SetChartMapMode(ChartMapMode mode, bool traceMap = true);
    ChartMapMode GetChartMapMode();

    // ========== Color Settings ==========
    ColorSettings Colors { get; set; }

    void SetLandColor(string color, bool traceMap = true);
    void SetBackgroundColor(string color, bool traceMap = true);
    void SetCoastLineColor(string color, bool traceMap = true);
    void SetSymbolVisibility(string name, bool show, bool traceMap = true);
    /// <summary>
    /// Symbol visibility can be addressed by name or by uint code, and each setter has a matching
    /// query overload keyed the same way.
    /// </summary>
    void SetSymbolVisibility(uint code, bool show, bool traceMap = true);
    bool IsSymbolVisible(string name);
    bool IsSymbolVisible(uint code);
    void SetAllSymbolsVisibility(bool show, bool traceMap = true);
    void SetSoundingsVisibility(bool show, bool traceMap = true);
    bool AreSoundingsVisible();
    void SetLightsVisibility(bool show, bool traceMap = true);
    bool AreLightsVisible();
    void SetTextVisibility(uint code, bool show, bool traceMap = true);
    bool IsTextVisible(uint code);
    void SetUseNationalLanguage(bool useNational, bool traceMap = true);
    bool IsNationalLanguageUsed();

    // ========== Contour Settings ==========
    ContourSettings Contours { get; set; }

    /// <summary>
    /// Only a getter is declared for the safety contour. The shallow and deep contours each take a
    /// depth and a color string that defaults to ColorConstants.DEFAULT_CONTOUR_COLOR, which is
    /// "#000000".
    /// </summary>
    float GetSafetyContour();
    void SetShallowContour(float depth, string color = ColorConstants.DEFAULT_CONTOUR_COLOR, bool traceMap = true);
    float GetShallowContour();
    void SetDeepContour(float depth, string color = ColorConstants.DEFAULT_CONTOUR_COLOR, bool traceMap = true);
    float GetDeepContour();
    void SetShallowPatternVisibility(bool show, bool traceMap = true);
    bool IsShallowPatternVisible();
    void SetGraphicsStyle(short style, bool traceMap = true);
    short GetGraphicsStyle();
    void SetBoundaryStyle(short boundary, bool traceMap = true);
    short GetBoundaryStyle();

    // ========== Overlay Settings (ScaleBar) ==========
    ScaleBarSettings ScaleBar { get; set; }

    // ========== Overlay Settings (Compass) ==========
    CompassSettings Compass { get; set; }

    // ========== Overlay Settings (HUD) ==========
    HeadupDisplaySettings HeadupDisplay { get; set; }

    // ========== Viewing Group Settings ==========
    void SetFrameInfoVisibility(string color, short textSize = 20, bool show = true);
    /// <summary>
    /// GetScaleBar returns every SetScaleBar argument except show, in the same order.
    /// </summary>
    void SetScaleBar(ScreenPosition position, string color, float margin, bool showNauticalMiles, bool lineup, bool show);
    (ScreenPosition Position, string Color, float Margin, bool ShowNauticalMiles, bool Lineup) GetScaleBar();
    /// <summary>
    /// SetCompass takes the full compass style, while SetCompassVisibility changes only whether the
    /// compass is shown.
    /// </summary>
    void SetCompass(float radius, ScreenPosition position, string circleColor, string northColor, string southColor, bool show);
    void SetCompassVisibility(bool show);

    void SetViewingGroup(string groupName, short groupView, bool traceMap = true);
    short GetViewingGroup(string groupName);
    void SetTextGroup(string groupName, short groupView, bool traceMap = true);
    short GetTextGroup(string groupName);

    // ========== View Mode Settings ==========
    ViewModeSettings ViewMode { get; set; }

    void SetViewMode(ViewMode mode, uint tid);
    /// <summary>
    /// GetViewMode returns the mode and writes a uint to tid, mirroring the two arguments of
    /// SetViewMode.
    /// </summary>
    ViewMode GetViewMode(out uint tid);

    // ========== HUD Settings ==========
    void SetHeadupDisplay(bool show, bool heading);
    /// <summary>
    /// GetHeadupDisplay returns the show flag and writes heading to the out parameter, mirroring
    /// the two arguments of SetHeadupDisplay.
    /// </summary>
    bool GetHeadupDisplay(out bool heading);

    // ========== Maintenance ==========
    /// <summary>
    /// Applies all property settings to the native layer.
    /// </summary>
    void ApplySettings();
}
