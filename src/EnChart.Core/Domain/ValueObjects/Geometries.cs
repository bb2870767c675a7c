using System;
using EnChart.Core.Infrastructure.Native.Model;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.ValueObjects;

/// <summary>
/// 経緯度
/// </summary>
public readonly record struct LatLng
{
    public static readonly LatLng Zero = new(0, 0);

    /// <summary>
    /// 緯度（度単位）
    /// </summary>
    /// <remarks>-90 ～ +90</remarks>
    [JsonPropertyName("lat")]
    public double Lat { get; init; }

    /// <summary>
    /// 経度（度単位）
    /// </summary>
    /// <remarks>-180 ～ +180</remarks>
    [JsonPropertyName("lon")]
    public double Lon { get; init; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="lat">緯度</param>
    /// <param name="lon">経度</param>
    public LatLng(double lat, double lon)
    {
        Lat = lat;
        Lon = lon;
    }

    /// <summary>
    /// 経度を移動した座標を返す
    /// </summary>
    /// <param name="dlon">移動量（度）</param>
    /// <returns>移動後座標</returns>
    public LatLng MoveLon(double dlon) => new LatLng(Lat, Lon + dlon);

    /// <summary>
    /// 緯度を移動した座標を返す
    /// </summary>
    /// <param name="dlat">移動量（度）</param>
    /// <returns>移動後座標</returns>
    public LatLng MoveLat(double dlat) => new LatLng(Lat + dlat, Lon);

    // ----------------------------------------------------------------
    // 座標系変換（WGS84 ℔ GeoCoordinate(double Lat, double Lon)）
    // ----------------------------------------------------------------

    /// <summary>
    /// LatLng から PointD に暗黙変換（座標系変換）
    /// </summary>
    /// <param name="latLng">WGS84 緯度経度</param>
    /// <returns>地理座標</returns>
    public static implicit operator PointD(LatLng latLng)
        => new(latLng.Lon, latLng.Lat);

    /// <summary>
    /// PointD から LatLng に明示変換
    /// </summary>
    /// <param name="point">地理座標</param>
    /// <returns>WGS84 緯度経度</returns>
    public static explicit operator LatLng(PointD point)
        => new(point.Y, point.X);

    /// <summary>
    /// (double lat, double lon) タプルから LatLng に暗黙変換
    /// </summary>
    public static implicit operator LatLng((double lat, double lon) tuple)
        => new(tuple.lat, tuple.lon);

    // ----------------------------------------------------------------
    // 文字列表現
    // ----------------------------------------------------------------

    /// <summary>文字列表現</summary>
    public override string ToString() => $"({Lat:F6}, {Lon:F6})";
}

/// <summary>
/// 経緯度の矩形範囲
/// </summary>
public readonly struct LatLngBounds : IEquatable<LatLngBounds>
{
    /// <summary>空</summary>
    public static readonly LatLngBounds Empty = new(0, 0, 0, 0);

    /// <summary>西端経度（度）</summary>
    [JsonPropertyName("left")]
    public double Left { get; init; }

    /// <summary>北端緯度（度）</summary>
    [JsonPropertyName("top")]
    public double Top { get; init; }

    /// <summary>東端経度（度）</summary>
    [JsonPropertyName("right")]
    public double Right { get; init; }

    /// <summary>南端緯度（度）</summary>
    [JsonPropertyName("bottom")]
    public double Bottom { get; init; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="left">西端経度</param>
    /// <param name="top">北端緯度</param>
    /// <param name="right">東端経度</param>
    /// <param name="bottom">南端緯度</param>
    public LatLngBounds(double left, double top, double right, double bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    /// <summary>北西隅</summary>
    [JsonIgnore] public LatLng NorthWest => new(Top, Left);

    /// <summary>北東隅</summary>
    [JsonIgnore] public LatLng NorthEast => new(Top, Right);

    /// <summary>南西隅</summary>
    [JsonIgnore] public LatLng SouthWest => new(Bottom, Left);

    /// <summary>南東隅</summary>
    [JsonIgnore] public LatLng SouthEast => new(Bottom, Right);

    /// <summary>中心</summary>
    [JsonIgnore] public LatLng Center => new((Top + Bottom) / 2, (Left + Right) / 2);

    /// <summary>経度方向の幅（度）</summary>
    [JsonIgnore] public double LonSpan => Right - Left;

    /// <summary>緯度方向の幅（度）</summary>
    [JsonIgnore] public double LatSpan => Top - Bottom;

    /// <summary>北西隅と南東隅から範囲を生成する静的ファクトリ</summary>
    public static LatLngBounds FromCorners(LatLng northWest, LatLng southEast)
        => new(northWest.Lon, northWest.Lat, southEast.Lon, southEast.Lat);

    /// <summary>LatLngBounds から RectD に暗黙変換</summary>
    public static implicit operator RectD(LatLngBounds bounds)
        => new(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

    /// <summary>RectD から LatLngBounds に暗黙変換</summary>
    public static implicit operator LatLngBounds(RectD rect)
        => new(rect.Left, rect.Top, rect.Right, rect.Bottom);

    /// <inheritdoc />
    public bool Equals(LatLngBounds other)
        => Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is LatLngBounds other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);

    public static bool operator ==(LatLngBounds left, LatLngBounds right) => left.Equals(right);

    public static bool operator !=(LatLngBounds left, LatLngBounds right) => !left.Equals(right);

    /// <summary>文字列表現</summary>
    public override string ToString() => $"({Left:F6}, {Top:F6}, {Right:F6}, {Bottom:F6})";
}

/// <summary>
/// 画面座標のサイズ
/// </summary>
/// <remarks>
/// 画面座標系のため単位はピクセル
/// </remarks>
public readonly struct PixelSize : IEquatable<PixelSize>
{
    /// <summary>未定（自動設定）を示す定数</summary>
    public static readonly PixelSize Auto = new(-1, -1);

    /// <summary>
    /// 幅（ピクセル単位）
    /// </summary>
    /// <remarks>0 ～ 32767 以外に -1 も含む</remarks>
    [JsonPropertyName("w")]
    public int Width { get; init; } = -1;

    /// <summary>
    /// 高さ（ピクセル単位）
    /// </summary>
    /// <remarks>0 ～ 32767 以外に -1 も含む</remarks>
    [JsonPropertyName("h")]
    public int Height { get; init; } = -1;

    /// <summary>コンストラクタ</summary>
    /// <param name="w">幅</param>
    /// <param name="h">高さ</param>
    public PixelSize(int w, int h)
    {
        Width = w;
        Height = h;
    }

    /// <summary>(int Width, int Height) タプルから PixelSize に暗黙変換</summary>
    public static implicit operator PixelSize((int Width, int Height) tuple)
        => new(tuple.Width, tuple.Height);

    /// <inheritdoc />
    public bool Equals(PixelSize other) => Width == other.Width && Height == other.Height;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is PixelSize other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(Width, Height);

    public static bool operator ==(PixelSize left, PixelSize right) => left.Equals(right);

    public static bool operator !=(PixelSize left, PixelSize right) => !left.Equals(right);

    public static PixelSize operator +(PixelSize left, PixelSize right)
        => new(left.Width + right.Width, left.Height + right.Height);

    public static PixelSize operator -(PixelSize left, PixelSize right)
        => new(left.Width - right.Width, left.Height - right.Height);

    /// <summary>文字列表現</summary>
    public override string ToString() => $"PixelSize({Width}, {Height})";
}

/// <summary>
/// 画面座標上の水平・垂直方向の移動量
/// </summary>
public readonly struct ScreenDelta : IEquatable<ScreenDelta>
{
    /// <summary>変位なし</summary>
    public static readonly ScreenDelta Zero = new(0, 0);

    /// <summary>
    /// 水平移動量
    /// </summary>
    /// <remarks>左へ移動する時は負値</remarks>
    [JsonPropertyName("dx")]
    public int DX { get; init; }

    /// <summary>
    /// 垂直移動量
    /// </summary>
    /// <remarks>上へ移動する時は負値</remarks>
    [JsonPropertyName("dy")]
    public int DY { get; init; }

    /// <summary>コンストラクタ</summary>
    public ScreenDelta(int dx, int dy)
    {
        DX = dx;
        DY = dy;
    }

    /// <summary>2点間の移動量を生成する静的ファクトリ</summary>
    /// <param name="from">移動前（始点）</param>
    /// <param name="to">移動後（終点）</param>
    /// <returns>from から to への移動量 (to - from)</returns>
    public static ScreenDelta Between(ScreenPoint from, ScreenPoint to)
        => new(to.X - from.X, to.Y - from.Y);

    /// <summary>（int DX, int DY)タプルから ScreenDelta に暗黙変換</summary>
    public static implicit operator ScreenDelta((int DX, int DY) tuple)
        => new(tuple.DX, tuple.DY);

    /// <summary>移動量の方向を逆転</summary>
    public ScreenDelta Negate() => new(-DX, -DY);

    /// <summary>この移動量を指定の位置にあてて，移動後の座標を求める</summary>
    /// <param name="point">移動前の位置</param>
    /// <returns>移動後の位置</returns>
    public ScreenPoint ApplyTo(ScreenPoint point) => new(point.X + DX, point.Y + DY);

    /// <inheritdoc />
    public bool Equals(ScreenDelta other) => DX == other.DX && DY == other.DY;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is ScreenDelta other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(DX, DY);

    public static bool operator ==(ScreenDelta left, ScreenDelta right) => left.Equals(right);

    public static bool operator !=(ScreenDelta left, ScreenDelta right) => !left.Equals(right);

    public static ScreenDelta operator +(ScreenDelta left, ScreenDelta right)
        => new(left.DX + right.DX, left.DY + right.DY);

    public static ScreenDelta operator -(ScreenDelta left, ScreenDelta right)
        => new(left.DX - right.DX, left.DY - right.DY);

    public static ScreenDelta operator -(ScreenDelta delta) => delta.Negate();

    public static ScreenPoint operator +(ScreenPoint point, ScreenDelta delta) => delta.ApplyTo(point);

    /// <summary>文字列表現</summary>
    public override string ToString() => $"Delta({DX}, {DY})";
}

/// <summary>
/// 画面座標上の矩形領域のサイズ
/// </summary>
/// <remarks>
/// <para>
/// 矩形領域の左上を原点とした座標
/// </para>
/// <para>
/// 画面座標系のため単位はピクセル
/// </para>
/// </remarks>
public readonly struct ScreenOffset : IEquatable<ScreenOffset>
{
    /// <summary>左上隅（座標値が0）座標を示す定数</summary>
    public static readonly ScreenOffset Zero = new(0, 0);

    /// <summary>領域の中央座標を示す定数</summary>
    public static readonly ScreenOffset Center = new(0, 0);

    /// <summary>未定（自動設定）座標を示す定数</summary>
    public static readonly ScreenOffset Auto = new(-1, -1);

    /// <summary>領域の水平始点（単位:ピクセル）</summary>
    [JsonPropertyName("x")]
    public int X { get; init; }

    /// <summary>領域の垂直始点（単位:ピクセル）</summary>
    [JsonPropertyName("y")]
    public int Y { get; init; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="x">領域の始点（水平位置）</param>
    /// <param name="y">領域の始点（垂直位置）</param>
    public ScreenOffset(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// (X, Y) タプルから ScreenOffset に暗黙変換
    /// </summary>
    /// <param name="tuple">画面上の左上隅（水平位置、垂直位置）</param>
    public static implicit operator ScreenOffset((int X, int Y) tuple)
        => new(tuple.X, tuple.Y);

    /// <summary>逆向きにする</summary>
    public ScreenOffset Negate() => new(-X, -Y);

    /// <inheritdoc />
    public bool Equals(ScreenOffset other) => X == other.X && Y == other.Y;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is ScreenOffset other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(X, Y);

    public static bool operator ==(ScreenOffset left, ScreenOffset right) => left.Equals(right);

    public static bool operator !=(ScreenOffset left, ScreenOffset right) => !left.Equals(right);

    public static ScreenOffset operator +(ScreenOffset left, ScreenOffset right)
        => new(left.X + right.X, left.Y + right.Y);

    public static ScreenOffset operator -(ScreenOffset left, ScreenOffset right)
        => new(left.X - right.X, left.Y - right.Y);

    public static ScreenOffset operator -(ScreenOffset offset) => offset.Negate();

    /// <summary>文字列表現</summary>
    public override string ToString() => $"Offset({X}, {Y})";
}

/// <summary>
/// 画面座標系の点
/// </summary>
public readonly struct ScreenPoint : IEquatable<ScreenPoint>
{
    /// <summary>左上隅（座標値が0）座標を示す定数</summary>
    public static readonly ScreenPoint Zero = new(0, 0);

    /// <summary>
    /// 画面座標系の水平位置（ピクセル単位、左が0）
    /// </summary>
    [JsonPropertyName("x")]
    public int X { get; init; }

    /// <summary>
    /// 画面座標系の垂直位置（ピクセル単位、上が0）
    /// </summary>
    [JsonPropertyName("y")]
    public int Y { get; init; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="x">水平位置（ピクセル単位）</param>
    /// <param name="y">垂直位置（ピクセル単位）</param>
    public ScreenPoint(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// ScreenPoint から PointI に暗黙変換
    /// </summary>
    /// <param name="point">画面座標点</param>
    /// <returns>整数点座標</returns>
    public static implicit operator PointI(ScreenPoint point)
        => new(point.X, point.Y);

    /// <summary>
    /// PointI から ScreenPoint に暗黙変換
    /// </summary>
    /// <param name="point">整数点座標</param>
    /// <returns>画面座標点</returns>
    public static implicit operator ScreenPoint(PointI point)
        => new(point.X, point.Y);

    /// <summary>
    /// ScreenPoint から System.Drawing.Point に暗黙変換
    /// </summary>
    public static implicit operator System.Drawing.Point(ScreenPoint point)
        => new(point.X, point.Y);

    /// <summary>
    /// System.Drawing.Point から ScreenPoint に暗黙変換
    /// </summary>
    public static implicit operator ScreenPoint(System.Drawing.Point point)
        => new(point.X, point.Y);

    /// <summary>
    /// (X, Y) タプルから ScreenPoint に暗黙変換
    /// </summary>
    public static implicit operator ScreenPoint((int X, int Y) tuple)
        => new(tuple.X, tuple.Y);

    /// <inheritdoc />
    public bool Equals(ScreenPoint other) => X == other.X && Y == other.Y;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is ScreenPoint other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(X, Y);

    public static bool operator ==(ScreenPoint left, ScreenPoint right) => left.Equals(right);

    public static bool operator !=(ScreenPoint left, ScreenPoint right) => !left.Equals(right);

    /// <summary>文字列表現</summary>
    public override string ToString() => $"({X}, {Y})";
}

/// <summary>
/// 画面座標上の矩形領域のサイズ
/// </summary>
/// <remarks>
/// <para>
/// 矩形領域の左上を原点とした座標
/// </para>
/// <para>
/// 画面座標系のため単位はピクセル
/// </para>
/// </remarks>
public readonly struct ScreenRect : IEquatable<ScreenRect>
{
    /// <summary>空</summary>
    public static readonly ScreenRect Empty = new(0, 0, 0, 0);

    /// <summary>左端位置（単位:ピクセル）</summary>
    [JsonPropertyName("left")]
    public int Left { get; init; }

    /// <summary>上端位置（単位:ピクセル）</summary>
    [JsonPropertyName("top")]
    public int Top { get; init; }

    /// <summary>右端位置（単位:ピクセル）</summary>
    [JsonPropertyName("right")]
    public int Right { get; init; }

    /// <summary>下端位置（単位:ピクセル）</summary>
    [JsonPropertyName("bottom")]
    public int Bottom { get; init; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="left">矩形の水平始点位置（左上隅、単位:ピクセル）</param>
    /// <param name="top">矩形の垂直始点位置（左上隅、単位:ピクセル）</param>
    /// <param name="right">矩形の水平終点位置（右下隅，単位:ピクセル）</param>
    /// <param name="bottom">矩形の垂直終点位置（右下隅 単位:ピクセル）</param>
    public ScreenRect(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    /// <summary>幅（単位:ピクセル）</summary>
    [JsonIgnore] public int Width => Right - Left;

    /// <summary>高さ（単位:ピクセル）</summary>
    [JsonIgnore] public int Height => Bottom - Top;

    /// <summary>左上隅と幅・高さから領域を生成する静的ファクトリ</summary>
    public static ScreenRect FromXYWH(int x, int y, int width, int height)
        => new(x, y, x + width, y + height);

    /// <summary>ScreenRect から RectI に暗黙変換</summary>
    /// <param name="rect">矩形領域の左上を(0,0)とする矩形範囲</param>
    /// <returns>整数型矩形領域</returns>
    public static implicit operator RectI(ScreenRect rect)
        => new(rect.Left, rect.Top, rect.Right, rect.Bottom);

    /// <summary>RectI から ScreenRect に暗黙変換</summary>
    /// <param name="rect">整数型矩形領域</param>
    /// <returns>矩形領域の左上を(0,0)とする矩形範囲</returns>
    public static implicit operator ScreenRect(RectI rect)
        => new(rect.Left, rect.Top, rect.Right, rect.Bottom);

    /// <inheritdoc />
    public bool Equals(ScreenRect other)
        => Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is ScreenRect other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);

    public static bool operator ==(ScreenRect left, ScreenRect right) => left.Equals(right);

    public static bool operator !=(ScreenRect left, ScreenRect right) => !left.Equals(right);

    /// <summary>文字列表現</summary>
    public override string ToString() => $"({Left}, {Top}, {Right}, {Bottom})";
}
