using EnChart.Core.Infrastructure.Native.Wrapper.Coord;

namespace EnChart.Core.Domain.Services;

/// <summary>
/// ENC 座標変換クラス変換支援クラス
/// </summary>
public static class EncCoord
{
    // ============================================================
    // UTM（ユニバーサル横メルカトル）座標系
    // ============================================================

    /// <summary>
    /// 経度・緯度から UTM 帯域番号を返す
    /// </summary>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <returns>UTM 帯域番号（1～60、取得失敗時は 0）</returns>
    public static short GetUTMZone(double longitude, double latitude)
        => NativeEncCoord.UTMZone(longitude, latitude);

    /// <summary>
    /// 経緯度を UTM 座標系に変換する
    /// </summary>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <param name="zone">UTM 帯域番号（1～60）</param>
    /// <param name="isNorthern">北半球なら true、南半球なら false</param>
    /// <param name="easting">東距（m）</param>
    /// <param name="northing">北距（m）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool LL2UTM(double longitude, double latitude,
        out int zone, out bool isNorthern, out double easting, out double northing)
        => NativeEncCoord.LL2UTM(longitude, latitude, out zone, out isNorthern, out easting, out northing);

    /// <summary>
    /// UTM 座標を経緯度に変換する
    /// </summary>
    /// <param name="zone">UTM 帯域番号（1～60）</param>
    /// <param name="isNorthern">北半球なら true、南半球なら false</param>
    /// <param name="easting">東距（m）</param>
    /// <param name="northing">北距（m）</param>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool UTM2LL(int zone, bool isNorthern, double easting, double northing,
        out double longitude, out double latitude)
        => NativeEncCoord.UTM2LL(zone, isNorthern, easting, northing, out longitude, out latitude);

    // ============================================================
    // MGRS（軍事グリッド参照座標系）
    // ============================================================

    /// <summary>
    /// MGRS 文字列を UTM 座標成分に分解する
    /// </summary>
    /// <param name="mgrs">MGRS 文字列</param>
    /// <param name="zone">UTM 帯域番号（1～60）</param>
    /// <param name="isNorthern">北半球なら true、南半球なら false</param>
    /// <param name="easting">東距（m、グリッドブロック内オフセット）</param>
    /// <param name="northing">北距（m、グリッドブロック内オフセット）</param>
    /// <param name="blockE">100km ブロックの東方向文字</param>
    /// <param name="blockN">100km ブロックの北方向文字</param>
    /// <returns>ブロック文字の抽出に成功すれば true、失敗すれば false</returns>
    public static bool MgrsDecode(string mgrs,
        out int zone, out bool isNorthern,
        out long easting, out long northing,
        out char blockE, out char blockN)
        => NativeEncCoord.MgrsDecode(mgrs, out zone, out isNorthern, out easting, out northing, out blockE, out blockN);

    /// <summary>
    /// 経緯度を MGRS 文字列に変換する
    /// </summary>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <param name="precision">座標桁数指定（0～5）</param>
    /// <param name="mgrs">MGRS 文字列（例: 54STE1234567890）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool LL2MGRS(double longitude, double latitude, int precision, out string mgrs)
        => NativeEncCoord.LL2MGRS(longitude, latitude, precision, out mgrs);

    /// <summary>
    /// MGRS 文字列を経緯度に変換する
    /// </summary>
    /// <param name="mgrs">MGRS 文字列</param>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool MGRS2LL(string mgrs, out double longitude, out double latitude)
        => NativeEncCoord.MGRS2LL(mgrs, out longitude, out latitude);

    /// <summary>
    /// UTM 座標を MGRS 文字列に変換する
    /// </summary>
    /// <param name="zone">UTM 帯域番号（1～60）</param>
    /// <param name="isNorthern">北半球なら true、南半球なら false</param>
    /// <param name="easting">東距（m）</param>
    /// <param name="northing">北距（m）</param>
    /// <param name="precision">座標桁数指定（0～5）</param>
    /// <param name="mgrs">MGRS 文字列</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool UTM2MGRS(int zone, bool isNorthern, double easting, double northing, int precision, out string mgrs)
        => NativeEncCoord.UTM2MGRS(zone, isNorthern, easting, northing, precision, out mgrs);

    /// <summary>
    /// MGRS 文字列を UTM 座標に変換する
    /// </summary>
    /// <param name="mgrs">MGRS 文字列</param>
    /// <param name="zone">UTM 帯域番号（1～60）</param>
    /// <param name="isNorthern">北半球なら true、南半球なら false</param>
    /// <param name="easting">東距（m）</param>
    /// <param name="northing">北距（m）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool MGRS2UTM(string mgrs, out int zone, out bool isNorthern, out double easting, out double northing)
        => NativeEncCoord.MGRS2UTM(mgrs, out zone, out isNorthern, out easting, out northing);

    // ============================================================
    // GARS（地球基準往復システム）
    // ============================================================

    /// <summary>
    /// 経緯度を GARS 文字列に変換する
    /// </summary>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <param name="precision">分割数（4、6、8、10 のいずれか）</param>
    /// <param name="gars">GARS 文字列（例: 354XV23AC）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool LL2GARS(double longitude, double latitude, int precision, out string gars)
        => NativeEncCoord.LL2GARS(longitude, latitude, precision, out gars);

    /// <summary>
    /// GARS 文字列を経緯度に変換する
    /// </summary>
    /// <param name="gars">GARS 文字列</param>
    /// <param name="longitude">経度（度、セル中心）</param>
    /// <param name="latitude">緯度（度、セル中心）</param>
    /// <param name="precision">分割数（4、6、8、10）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool GARS2LL(string gars, out double longitude, out double latitude, out int precision)
        => NativeEncCoord.GARS2LL(gars, out longitude, out latitude, out precision);

    // ============================================================
    // GEOREF（世界地理基準系）
    // ============================================================

    /// <summary>
    /// 経緯度を GEOREF 文字列に変換する
    /// </summary>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <param name="precision">分割精度（0=10度、15=0.1分=185m、最大15）</param>
    /// <param name="georef">GEOREF 文字列</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool LL2Georef(double longitude, double latitude, int precision, out string georef)
        => NativeEncCoord.LL2Georef(longitude, latitude, precision, out georef);

    /// <summary>
    /// GEOREF 文字列を経緯度に変換する
    /// </summary>
    /// <param name="georef">GEOREF 文字列</param>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <param name="precision">文字列中の GEOREF 桁数</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool Georef2LL(string georef, out double longitude, out double latitude, out int precision)
        => NativeEncCoord.Georef2LL(georef, out longitude, out latitude, out precision);

    // ============================================================
    // CCG（直交 ENU 座標）
    // ============================================================

    /// <summary>
    /// 経緯度・高さを基準点相対の ENU 座標（東・北・上、単位: m）に変換する
    /// </summary>
    /// <param name="dlrpLon">基準点の経度（度）</param>
    /// <param name="dlrpLat">基準点の緯度（度）</param>
    /// <param name="dlrpHeight">基準点の高さ（m）</param>
    /// <param name="lon">対象点の経度（度）</param>
    /// <param name="lat">対象点の緯度（度）</param>
    /// <param name="height">対象点の高さ（m）</param>
    /// <param name="eastM">東方向成分（m、正が東向き）</param>
    /// <param name="northM">北方向成分（m、正が北向き）</param>
    /// <param name="upM">上方向成分（m、正が上向き）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool LL2CCG(double dlrpLon, double dlrpLat, double dlrpHeight,
        double lon, double lat, double height,
        out double eastM, out double northM, out double upM)
        => NativeEncCoord.LL2CCG(dlrpLon, dlrpLat, dlrpHeight, lon, lat, height, out eastM, out northM, out upM);

    /// <summary>
    /// ENU 座標（東・北・上、単位: m）を経緯度・高さに変換する
    /// </summary>
    /// <param name="dlrpLon">基準点の経度（度）</param>
    /// <param name="dlrpLat">基準点の緯度（度）</param>
    /// <param name="dlrpHeight">基準点の高さ（m）</param>
    /// <param name="eastM">東方向成分（m、正が東向き）</param>
    /// <param name="northM">北方向成分（m、正が北向き）</param>
    /// <param name="upM">上方向成分（m、正が上向き）</param>
    /// <param name="lon">対象点の経度（度）</param>
    /// <param name="lat">対象点の緯度（度）</param>
    /// <param name="height">対象点の高さ（m）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool CCG2LL(double dlrpLon, double dlrpLat, double dlrpHeight,
        double eastM, double northM, double upM,
        out double lon, out double lat, out double height)
        => NativeEncCoord.CCG2LL(dlrpLon, dlrpLat, dlrpHeight, eastM, northM, upM, out lon, out lat, out height);

    // ============================================================
    // BD / BDS（方位距離）
    // ============================================================

    /// <summary>
    /// 2点間の方位角と距離（直線対地距離）を算出する
    /// </summary>
    /// <param name="lon1">始点経度（度）</param>
    /// <param name="lat1">始点緯度（度）</param>
    /// <param name="lon2">終点経度（度）</param>
    /// <param name="lat2">終点緯度（度）</param>
    /// <param name="bearing">始点から見た終点方向の角度（度、北=0）</param>
    /// <param name="distance">直線対地距離（m）</param>
    /// <returns>計算に成功すれば true、失敗すれば false</returns>
    public static bool LL2BD(double lon1, double lat1, double lon2, double lat2,
        out double bearing, out double distance)
        => NativeEncCoord.LL2BD(lon1, lat1, lon2, lat2, out bearing, out distance);

    /// <summary>
    /// 始点から方位角・距離で指定した終点を算出する（直線対地距離ベース）
    /// </summary>
    /// <param name="lon1">始点経度（度）</param>
    /// <param name="lat1">始点緯度（度）</param>
    /// <param name="bearing">方位角（度、北=0）</param>
    /// <param name="distance">直線対地距離（m）</param>
    /// <param name="lon2">終点経度（度）</param>
    /// <param name="lat2">終点緯度（度）</param>
    /// <returns>計算に成功すれば true、失敗すれば false</returns>
    public static bool BD2LL(double lon1, double lat1, double bearing, double distance,
        out double lon2, out double lat2)
        => NativeEncCoord.BD2LL(lon1, lat1, bearing, distance, out lon2, out lat2);

    // ============================================================
    // Webメルカトル（Google Maps / OpenStreetMap 互換）
    // ============================================================

    /// <summary>
    /// 経緯度を Webメルカトル座標（東向き・北向き、単位: m）に変換する
    /// </summary>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度、-85.0511287798～85.0511287798 の範囲内）</param>
    /// <param name="x">東向き方向の成分（m、正が東向き）</param>
    /// <param name="y">北向き方向の成分（m、正が北向き）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool LL2WebMercator(double longitude, double latitude,
        out double x, out double y)
        => NativeEncCoord.LL2WebMercator(longitude, latitude, out x, out y);

    /// <summary>
    /// Webメルカトル座標（東向き・北向き、単位: m）を経緯度に変換する
    /// </summary>
    /// <param name="x">東向き方向の成分（m、Webメルカトル原点 E₀=20037508.34 m 以内）</param>
    /// <param name="y">北向き方向の成分（m、Webメルカトル原点 N₀=20037508.34 m 以内）</param>
    /// <param name="longitude">経度（度）</param>
    /// <param name="latitude">緯度（度）</param>
    /// <returns>変換に成功すれば true、失敗すれば false</returns>
    public static bool WebMercator2LL(double x, double y,
        out double longitude, out double latitude)
        => NativeEncCoord.WebMercator2LL(x, y, out longitude, out latitude);
}
