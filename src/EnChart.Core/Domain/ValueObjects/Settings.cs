/*
 * Holds the mutable display settings: window size, scale bar, compass, fixed map bounds, head-up
 * display, view mode, per-mode colours and depth contour thresholds. Each class is a plain
 * property bag with a constructor that copies its arguments and an empty constructor that keeps
 * the property initialisers. The empty constructor leaves numbers at zero, leaves colour strings
 * at "#000000" (or the shared contour default), and keeps Show true only for the scale bar and
 * compass. No class here checks ranges or formats, so callers must supply valid values.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Infrastructure;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.ValueObjects;

/// <summary>
/// 画面のサイズ
/// </summary>
/// <remarks>ピクセル単位</remarks>
public class WindowSize
{
    /// <summary>画面の水平軸の長さを取得・設定</summary>
    public int Width { get; set; }
    /// <summary>画面の垂直軸の長さを取得・設定</summary>
    public int Height { get; set; }

    /// <summary>コンストラクタ</summary>
    /// <param name="width">画面の水平軸の長さ（ピクセル単位）</param>
    /// <param name="height">画面の垂直軸の長さ（ピクセル単位）</param>
    public WindowSize(int width, int height)
    {
        // Both values are stored as given, with no range check, so zero or negative sizes pass
        // through; for example new WindowSize(-1, 0) keeps Width at -1.
        Width = width;
        Height = height;
    }

    /// <summary>コンストラクタ</summary>
    public WindowSize() { }

    /// <inheritdoc />
    public override string ToString() => $"Width={Width}, Height={Height}";
}

/// <summary>
/// 物差し表示の設定
/// </summary>
public class ScaleBarSettings
{
    /// <summary>物差しの表示画面位置を取得・設定</summary>
    public ScreenPosition Position { get; set; }
    /// <summary>物差しの表示色（"#RRGGBB" 形式）を取得・設定</summary>
    public string Color { get; set; } = "#000000";
    /// <summary>物差しの表示マージン（単位：ミリメートル）を取得・設定</summary>
    public float Margin { get; set; }
    /// <summary>海里での目盛を表示するかどうかを取得・設定（falseはミリメートル）</summary>
    public bool ShowNauticalMiles { get; set; }
    /// <summary>レイアウトに従う場合は true</summary>
    /// <remarks>false時はマージン0</remarks>
    public bool Lineup { get; set; }
    /// <summary>物差しを表示するかどうかを取得・設定</summary>
    public bool Show { get; set; } = true;

    /// <summary>コンストラクタ</summary>
    /// <param name="position">表示位置</param>
    /// <param name="color">表示色</param>
    /// <param name="margin">マージン</param>
    /// <param name="showNauticalMiles">海里での目盛を表示するかどうか</param>
    /// <param name="lineup">レイアウトに従うかどうか</param>
    public ScaleBarSettings(
        ScreenPosition position,
        string color,
        float margin,
        bool showNauticalMiles,
        bool lineup)
    {
        // Show is not a constructor parameter, so a bar built here keeps its initialiser value of
        // true and is visible unless Show is set afterwards.
        Position = position;
        // The colour string replaces the "#000000" default as passed; its "#RRGGBB" form is not
        // checked, and a null argument is stored as null.
        Color = color;
        // The margin is stored even when lineup is false; nothing here zeroes it, so any
        // zero-margin behaviour has to come from the code that reads Lineup.
        Margin = margin;
        // False means the scale is marked in millimetres rather than nautical miles.
        ShowNauticalMiles = showNauticalMiles;
        Lineup = lineup;
    }

    /// <summary>デフォルトコンストラクタ</summary>
    public ScaleBarSettings() { }

    /// <inheritdoc />
    public override string ToString()
        => $"Position={Position}, Color={Color}, Margin={Margin}, NauticalMiles={ShowNauticalMiles}, Lineup={Lineup}";
}

/// <summary>
/// コンパス表示の設定
/// </summary>
public class CompassSettings
{
    /// <summary>コンパスの半径（ピクセル単位）を取得・設定</summary>
    public float Radius { get; set; }
    /// <summary>コンパスの表示位置を取得・設定</summary>
    public ScreenPosition Position { get; set; }
    /// <summary>コンパスの円周の色（"#RRGGBB" 形式）を取得・設定</summary>
    public string CircleColor { get; set; } = "#000000";
    /// <summary>北側表示の三角の色（"#RRGGBB" 形式）を取得・設定</summary>
    public string NorthColor { get; set; } = "#000000";
    /// <summary>南側表示の三角の色（"#RRGGBB" 形式）を取得・設定</summary>
    public string SouthColor { get; set; } = "#000000";
    /// <summary>コンパスを表示するかどうかを取得・設定</summary>
    public bool Show { get; set; } = true;

    /// <summary>コンストラクタ</summary>
    /// <param name="radius">コンパスの半径（ピクセル単位）</param>
    /// <param name="position">表示位置</param>
    /// <param name="circleColor">コンパスの円周の色（"#RRGGBB" 形式）</param>
    /// <param name="northColor">北側表示の三角の色（"#RRGGBB" 形式）</param>
    /// <param name="southColor">南側表示の三角の色（"#RRGGBB" 形式）</param>
    public CompassSettings(
        float radius,
        ScreenPosition position,
        string circleColor,
        string northColor,
        string southColor)
    {
        // The radius is a float in pixels and is not validated, so zero or negative values are
        // kept.
        Radius = radius;
        Position = position;
        // The three colours replace their "#000000" defaults one for one; as with the scale bar,
        // Show is left at its initialiser value of true.
        CircleColor = circleColor;
        NorthColor = northColor;
        SouthColor = southColor;
    }

    /// <summary>デフォルトコンストラクタ</summary>
    public CompassSettings() { }

    /// <inheritdoc />
    public override string ToString()
        => $"Radius={Radius}, Position={Position}, Circle={CircleColor}, North={NorthColor}, South={SouthColor}";
}

/// <summary>
/// マップの描画範囲（固定範囲モード時）
/// </summary>
public class MapBounds
{
    /// <summary>表示領域の左端座標（東経度）</summary>
    public double Left { get; set; }
    /// <summary>表示領域の上端座標（北緯度）</summary>
    public double Top { get; set; }
    /// <summary>表示領域の右端座標（東経度）</summary>
    public double Right { get; set; }
    /// <summary>表示領域の下端座標（北緯度）</summary>
    public double Bottom { get; set; }

    /// <summary>コンストラクタ</summary>
    /// <param name="left">表示領域の左端座標（東経度）</param>
    /// <param name="top">表示領域の上端座標（北緯度）</param>
    /// <param name="right">表示領域の右端座標（東経度）</param>
    /// <param name="bottom">表示領域の下端座標（北緯度）</param>
    public MapBounds(double left, double top, double right, double bottom)
    {
        // The arguments follow the same left, top, right, bottom order as LatLngBounds, but no
        // ordering is enforced. For example, new MapBounds(140, 30, 135, 35) keeps Right below
        // Left and Top below Bottom exactly as given.
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    /// <summary>デフォルトコンストラクタ</summary>
    public MapBounds() { }

    /// <inheritdoc />
    public override string ToString() => $"L={Left}, T={Top}, R={Right}, B={Bottom}";
}

/// <summary>
/// ヘッドアップ表示時の設定
/// </summary>
public class HeadupDisplaySettings
{
    /// <summary>HUD 情報の表示を有効にするか</summary>
    public bool Show { get; set; }
    
    /// <summary>HDT センサ情報を使用するか</summary>
    public bool UseHeading { get; set; }

    /// <summary>コンストラクタ</summary>
    /// <param name="show">表示を有効にするかどうか</param>
    /// <param name="useHeading">HDT センサ情報を使用するかどうか</param>
    public HeadupDisplaySettings(bool show, bool useHeading)
    {
        // Unlike the scale bar and compass, HUD display is off after the empty constructor,
        // because Show has no initialiser and defaults to false.
        Show = show;
        // Chooses whether HDT sensor data is used; this is independent of Show and is stored even
        // when the display is disabled.
        UseHeading = useHeading;
    }

    /// <summary>デフォルトコンストラクタ</summary>
    public HeadupDisplaySettings() { }

    /// <inheritdoc />
    public override string ToString() => $"Show={Show}, UseHeading={UseHeading}";
}

/// <summary>
/// チャートの配置離型
/// </summary>
public class ViewModeSettings
{
    /// <summary>船舶が表示されない状態時の配置接続形式を取得・設定</summary>
    public ViewMode Mode { get; set; }
    
    /// <summary>追跡対象とする他船舶の船舶IDを取得・設定</summary>
    public uint TargetId { get; set; }


    /// <summary>コンストラクタ</summary>
    /// <param name="mode">配置形式</param>
    /// <param name="targetId">船舶ID</param>
    public ViewModeSettings(
        ViewMode mode,
        uint targetId)
    {
        // Mode and TargetId are stored together without a consistency check, so a target id is
        // kept whatever mode is chosen.
        Mode = mode;
        // The empty constructor leaves TargetId at 0, the uint default.
        TargetId = targetId;
    }

    /// <summary>デフォルトコンストラクタ</summary>
    public ViewModeSettings() { }


    /// <inheritdoc />
    public override string ToString() => $"Mode={Mode}, TargetId={TargetId}";
}

/// <summary>
/// カラーモードごとの設定
/// </summary>
public class ColorSettings
{
    /// <summary>背景色（"#RRGGBB" 形式）を取得・設定</summary>
    public string BackgroundColor { get; set; } = "#000000";
    /// <summary>陸地部（"#RRGGBB" 形式）を取得・設定</summary>
    public string LandColor { get; set; } = "#000000";
    /// <summary>海岸線（"#RRGGBB" 形式）を取得・設定</summary>
    public string CoastLineColor { get; set; } = "#000000";

    /// <summary>コンストラクタ</summary>
    /// <param name="backgroundColor">背景色（"#RRGGBB" 形式）</param>
    /// <param name="landColor">陸地部（"#RRGGBB" 形式）</param>
    /// <param name="coastLineColor">海岸線（"#RRGGBB" 形式）</param>
    public ColorSettings(
        string backgroundColor,
        string landColor,
        string coastLineColor)
    {
        // All three colours are taken as passed and replace the "#000000" defaults; the format is
        // not checked.
        BackgroundColor = backgroundColor;
        LandColor = landColor;
        CoastLineColor = coastLineColor;
    }

    /// <summary>デフォルトコンストラクタ</summary>
    public ColorSettings() { }

    /// <inheritdoc />
    public override string ToString()
        => $"Background={BackgroundColor}, Land={LandColor}, CoastLine={CoastLineColor}";
}

/// <summary>
/// 等深線の深度しきい値と色の設定
/// </summary>
public class ContourSettings
{
    /// <summary>第1しきい値である安全深度を取得・設定</summary>
    public float SafetyDepth { get; set; }
    /// <summary>安全深度の色（"#RRGGBB" 形式）を取得・設定</summary>
    public string SafetyColor { get; set; } = ColorConstants.DEFAULT_CONTOUR_COLOR;

    /// <summary>第2しきい値である浅海深度を取得・設定</summary>
    public float ShallowDepth { get; set; }
    /// <summary>浅海深度の色（"#RRGGBB" 形式）を取得・設定</summary>
    public string ShallowColor { get; set; } = ColorConstants.DEFAULT_CONTOUR_COLOR;

    /// <summary>第3しきい値である深海深度を取得・設定</summary>
    public float DeepDepth { get; set; }
    /// <summary>深海深度の色（"#RRGGBB" 形式）を取得・設定</summary>
    public string DeepColor { get; set; } = ColorConstants.DEFAULT_CONTOUR_COLOR;

    /// <summary>コンストラクタ</summary>
    /// <param name="safetyDepth">第1しきい値である安全深度</param>
    /// <param name="safetyColor">安全深度の色（"#RRGGBB" 形式）</param>
    /// <param name="shallowDepth">第2しきい値である浅海深度</param>
    /// <param name="shallowColor">浅海深度の色（"#RRGGBB" 形式）</param>
    /// <param name="deepDepth">第3しきい値である深海深度</param>
    /// <param name="deepColor">深海深度の色（"#RRGGBB" 形式）</param>
    public ContourSettings(
        float safetyDepth,
        string safetyColor,
        float shallowDepth,
        string shallowColor,
        float deepDepth,
        string deepColor)
    {
        // The three depth thresholds are stored without being compared, so the class does not
        // enforce an order among safety, shallow and deep depths.
        SafetyDepth = safetyDepth;
        // Passing a colour here replaces ColorConstants.DEFAULT_CONTOUR_COLOR for that threshold;
        // the empty constructor keeps the shared default for all three colours.
        SafetyColor = safetyColor;
        ShallowDepth = shallowDepth;
        ShallowColor = shallowColor;
        DeepDepth = deepDepth;
        DeepColor = deepColor;
    }

    /// <summary>デフォルトコンストラクタ</summary>
    public ContourSettings() { }

    /// <inheritdoc />
    public override string ToString()
        => $"Safety={SafetyDepth}({SafetyColor}), Shallow={ShallowDepth}({ShallowColor}), Deep={DeepDepth}({DeepColor})";
}
