/*
 * Converts coordinates between longitude/latitude and the UTM, MGRS, Georef, GARS, CCG, BD and
 * WebMercator forms by calling into the EnChart.Native library. Private extern declarations mirror
 * the native entry points. Each public wrapper passes IntPtr.Zero as the handle, runs the call
 * through PInvokeHelper.ExecuteSafe under the method's name, and turns a nonzero short result into
 * true. Out values are preset to zero or empty and then filled from local temporaries. String
 * results come from fixed byte buffers read as ASCII. The class keeps no fields beyond the library
 * name.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Coord
{
    /// <summary>
    /// 坐标系管理 IEncCoord 接口的原生 P/Invoke 封装
    /// </summary>
    public static class NativeEncCoord
    {
        /// <summary>
        /// This is the library name used by every DllImport in this class; the runtime resolves it
        /// to the platform's native library file when a method is first called.
        /// </summary>
        private const string DllName = "EnChart.Native";

        // --- UTM ---
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_UTMZone(IntPtr handle, double lon, double lat);

        /// <summary>
        /// The hemisphere travels as a 16-bit flag, and the wrappers map it to and from bool.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_LL2UTM(IntPtr handle, double lon, double lat, out int zone, out short f_northp, out double easting, out double northing);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_UTM2LL(IntPtr handle, int zone, short f_northp, double easting, double northing, out double lon, out double lat);

        // --- MGRS ---
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_LL2MGRS(IntPtr handle, double lon, double lat, int precision, byte[] mgrs, int mgrs_len);

        /// <summary>
        /// Input strings on these imports are marshalled as ANSI, one byte per character for plain
        /// ASCII text.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern short IEncCoord_MGRS2LL(IntPtr handle, string mgrs, out double lon, out double lat);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern short IEncCoord_MgrsDecode(IntPtr handle, string mgrs, out int zone, out short f_northp, out long easting, out long northing, out byte block_e, out byte block_n);

        /// <summary>
        /// Output text is written into a caller-supplied byte array, and its length is passed
        /// alongside so the native side knows the capacity.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_UTM2MGRS(IntPtr handle, int zone, short f_northp, double easting, double northing, int precision, byte[] mgrs, int mgrs_len);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern short IEncCoord_MGRS2UTM(IntPtr handle, string mgrs, out int zone, out short f_northp, out double easting, out double northing);

        // --- Georef & GARS ---
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern short IEncCoord_Georef2LL(IntPtr handle, string georef, out double lon, out double lat, out int precision);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_LL2Georef(IntPtr handle, double lon, double lat, int precision, byte[] georef, int georef_len);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_LL2GARS(IntPtr handle, double lon, double lat, int precision, byte[] gars, int gars_len);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern short IEncCoord_GARS2LL(IntPtr handle, string gars, out double lon, out double lat, out int precision);

        // --- CCG ---
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_LL2CCG(IntPtr handle, double dlrp_lon, double dlrp_lat, double dlrp_h, double lon, double lat, double h, out double east_m, out double north_m, out double up_m);

        /// <summary>
        /// This is the inverse of LL2CCG: both take the same three dlrp_* reference values, and the
        /// east, north and up offsets go the other way.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_CCG2LL(IntPtr handle, double dlrp_lon, double dlrp_lat, double dlrp_h, double east_m, double north_m, double up_m, out double lon, out double lat, out double h);

        // --- BD & WebMercator ---
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_LL2BD(IntPtr handle, double lon1, double lat1, double lon2, double lat2, out double bearing, out double dist);

        /// <summary>
        /// BD2LL starts from one point plus a bearing and distance, while LL2BD returns the bearing
        /// and distance between two points.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_BD2LL(IntPtr handle, double lon1, double lat1, double bearing, double distance, out double lon2, out double lat2);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_LL2WebMercator(IntPtr handle, double lon, double lat, out double x, out double y);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncCoord_WebMercator2LL(IntPtr handle, double x, double y, out double lon, out double lat);

        // --- 安全 C# 包装方法 ---

        public static short UTMZone(double lon, double lat) => PInvokeHelper.ExecuteSafe(() => IEncCoord_UTMZone(IntPtr.Zero, lon, lat), "UTMZone");

        /// <summary>
        /// The method returns true when the native call yields nonzero. The out values are copied
        /// back even on false, so check the result before using them.
        /// </summary>
        public static bool LL2UTM(double lon, double lat, out int zone, out bool isNorthern, out double easting, out double northing)
        {
            zone = 0; isNorthern = false; easting = 0; northing = 0;
            // C# forbids using out parameters inside a lambda, so the native call writes into
            // these locals and they are copied to the out parameters afterwards.
            int tZone = 0; short tf_northp = 0; double te = 0, tn = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_LL2UTM(IntPtr.Zero, lon, lat, out tZone, out tf_northp, out te, out tn), "LL2UTM") != 0;
            // Any nonzero hemisphere flag counts as northern; for example, 1 gives true and 0
            // gives false.
            zone = tZone; isNorthern = tf_northp != 0; easting = te; northing = tn;
            return ret;
        }

        public static bool UTM2LL(int zone, bool isNorthern, double easting, double northing, out double lon, out double lat)
        {
            lon = 0; lat = 0;
            // The bool becomes the 16-bit flag the native side takes: true sends 1 and false sends
            // 0.
            short f_northp = (short)(isNorthern ? 1 : 0);
            double outLon = 0, outLat = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_UTM2LL(IntPtr.Zero, zone, f_northp, easting, northing, out outLon, out outLat), "UTM2LL") != 0;
            lon = outLon; lat = outLat;
            return ret;
        }

        /// <summary>
        /// Unlike the other decoders here, this one leaves every out value at its default unless
        /// the native call succeeds.
        /// </summary>
        public static bool MgrsDecode(string mgrs, out int zone, out bool isNorthern, out long easting, out long northing, out char blockE, out char blockN)
        {
            zone = 0; isNorthern = false; easting = 0; northing = 0; blockE = ' '; blockN = ' ';
            // A null or empty string returns false without any native call, leaving zone at 0 and
            // both block letters as spaces.
            if (string.IsNullOrEmpty(mgrs)) return false;
            int tmpZone = 0; short tmpF = 0; long tmpE = 0, tmpN = 0; byte tmpBE = 0, tmpBN = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_MgrsDecode(IntPtr.Zero, mgrs, out tmpZone, out tmpF, out tmpE, out tmpN, out tmpBE, out tmpBN), "MgrsDecode") != 0;
            // Block letters come back as single bytes and are widened straight to char, so byte 65
            // becomes 'A'.
            if (ret) { zone = tmpZone; isNorthern = tmpF != 0; easting = tmpE; northing = tmpN; blockE = (char)tmpBE; blockN = (char)tmpBN; }
            return ret;
        }

        public static bool UTM2MGRS(int zone, bool isNorthern, double easting, double northing, int precision, out string mgrs)
        {
            mgrs = string.Empty;
            short f_northp = (short)(isNorthern ? 1 : 0);
            // The MGRS text goes into a 32-byte buffer, and that length is what the native call is
            // told.
            const int bufLen = 32; var mgrsBuffer = new byte[bufLen];
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_UTM2MGRS(IntPtr.Zero, zone, f_northp, easting, northing, precision, mgrsBuffer, mgrsBuffer.Length), "UTM2MGRS") != 0;
            // The bytes are decoded as ASCII and trailing NUL padding is trimmed. For example, a
            // 15-character result leaves 17 zero bytes, and those are removed.
            if (ret) mgrs = Encoding.ASCII.GetString(mgrsBuffer).TrimEnd('\0');
            return ret;
        }

        public static bool MGRS2UTM(string mgrs, out int zone, out bool isNorthern, out double easting, out double northing)
        {
            zone = 0; isNorthern = false; easting = 0; northing = 0;
            // Empty input fails before the native call, with zone 0, southern, and both
            // coordinates 0.
            if (string.IsNullOrEmpty(mgrs)) return false;
            int tmpZone = 0; short tmpF = 0; double tmpE = 0, tmpN = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_MGRS2UTM(IntPtr.Zero, mgrs, out tmpZone, out tmpF, out tmpE, out tmpN), "MGRS2UTM") != 0;
            // The temporaries are copied even when the call fails, so on false the outs hold
            // whatever the locals held afterwards, which is zero if untouched.
            zone = tmpZone; isNorthern = tmpF != 0; easting = tmpE; northing = tmpN;
            return ret;
        }

        /// <summary>
        /// This uses the same 32-byte buffer and ASCII trimming as UTM2MGRS, but starts from
        /// longitude and latitude; precision passes through unchanged.
        /// </summary>
        public static bool LL2MGRS(double lon, double lat, int precision, out string mgrs)
        {
            mgrs = string.Empty;
            const int bufLen = 32; var mgrsBuffer = new byte[bufLen];
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_LL2MGRS(IntPtr.Zero, lon, lat, precision, mgrsBuffer, mgrsBuffer.Length), "LL2MGRS") != 0;
            if (ret) mgrs = Encoding.ASCII.GetString(mgrsBuffer).TrimEnd('\0');
            return ret;
        }

        public static bool MGRS2LL(string mgrs, out double lon, out double lat)
        {
            lon = 0; lat = 0;
            // A null or empty string fails fast with lon and lat at 0.
            if (string.IsNullOrEmpty(mgrs)) return false;
            double tLon = 0, tLat = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_MGRS2LL(IntPtr.Zero, mgrs, out tLon, out tLat), "MGRS2LL") != 0;
            lon = tLon; lat = tLat;
            return ret;
        }

        public static bool LL2Georef(double lon, double lat, int precision, out string georef)
        {
            georef = string.Empty;
            // Georef output gets a 64-byte buffer, twice the size of the MGRS and GARS buffers,
            // and is trimmed of trailing NULs the same way.
            const int bufLen = 64; var georefBuffer = new byte[bufLen];
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_LL2Georef(IntPtr.Zero, lon, lat, precision, georefBuffer, georefBuffer.Length), "LL2Georef") != 0;
            if (ret) georef = Encoding.ASCII.GetString(georefBuffer).TrimEnd('\0');
            return ret;
        }

        /// <summary>
        /// Besides the position, the native call also fills a precision value read from the string,
        /// which is copied out alongside lon and lat.
        /// </summary>
        public static bool Georef2LL(string georef, out double lon, out double lat, out int precision)
        {
            lon = 0; lat = 0; precision = 0;
            if (string.IsNullOrEmpty(georef)) return false;
            double tLon = 0, tLat = 0; int tPrec = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_Georef2LL(IntPtr.Zero, georef, out tLon, out tLat, out tPrec), "Georef2LL") != 0;
            lon = tLon; lat = tLat; precision = tPrec;
            return ret;
        }

        public static bool LL2GARS(double lon, double lat, int precision, out string gars)
        {
            gars = string.Empty;
            // GARS text is read back the same way as MGRS: a 32-byte buffer, ASCII decoding, and
            // trailing NULs trimmed.
            const int bufLen = 32; var garsBuffer = new byte[bufLen];
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_LL2GARS(IntPtr.Zero, lon, lat, precision, garsBuffer, garsBuffer.Length), "LL2GARS") != 0;
            if (ret) gars = Encoding.ASCII.GetString(garsBuffer).TrimEnd('\0');
            return ret;
        }

        public static bool GARS2LL(string gars, out double lon, out double lat, out int precision)
        {
            lon = 0; lat = 0; precision = 0;
            // Null or empty input returns false with lon, lat and precision all 0, and no native
            // call is made.
            if (string.IsNullOrEmpty(gars)) return false;
            double tLon = 0, tLat = 0; int tPrec = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_GARS2LL(IntPtr.Zero, gars, out tLon, out tLat, out tPrec), "GARS2LL") != 0;
            lon = tLon; lat = tLat; precision = tPrec;
            return ret;
        }

        /// <summary>
        /// There is no input check here: all six values go straight to native code, and the three
        /// offsets come back through the locals e, n and u.
        /// </summary>
        public static bool LL2CCG(double dlrp_lon, double dlrp_lat, double dlrp_h, double lon, double lat, double h, out double east_m, out double north_m, out double up_m)
        {
            east_m = 0; north_m = 0; up_m = 0;
            double e = 0, n = 0, u = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_LL2CCG(IntPtr.Zero, dlrp_lon, dlrp_lat, dlrp_h, lon, lat, h, out e, out n, out u), "LL2CCG") != 0;
            east_m = e; north_m = n; up_m = u;
            return ret;
        }

        public static bool CCG2LL(double dlrp_lon, double dlrp_lat, double dlrp_h, double east_m, double north_m, double up_m, out double lon, out double lat, out double h)
        {
            lon = 0; lat = 0; h = 0;
            double tLon = 0, tLat = 0, tH = 0;
            // Longitude, latitude and h come back through temporaries and are copied out whatever
            // the result.
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_CCG2LL(IntPtr.Zero, dlrp_lon, dlrp_lat, dlrp_h, east_m, north_m, up_m, out tLon, out tLat, out tH), "CCG2LL") != 0;
            lon = tLon; lat = tLat; h = tH;
            return ret;
        }

        /// <summary>
        /// For both points, longitude comes before latitude, the same order as every other wrapper
        /// in this class.
        /// </summary>
        public static bool LL2BD(double lon1, double lat1, double lon2, double lat2, out double bearing, out double distance)
        {
            bearing = 0; distance = 0;
            double tBearing = 0, tDistance = 0;
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_LL2BD(IntPtr.Zero, lon1, lat1, lon2, lat2, out tBearing, out tDistance), "LL2BD") != 0;
            bearing = tBearing; distance = tDistance;
            return ret;
        }

        public static bool BD2LL(double lon1, double lat1, double bearing, double distance, out double lon2, out double lat2)
        {
            lon2 = 0; lat2 = 0;
            double tLon = 0, tLat = 0;
            // Start point, bearing and distance are passed unchanged; the end point is copied back
            // regardless of the result.
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_BD2LL(IntPtr.Zero, lon1, lat1, bearing, distance, out tLon, out tLat), "BD2LL") != 0;
            lon2 = tLon; lat2 = tLat;
            return ret;
        }

        public static bool LL2WebMercator(double lon, double lat, out double x, out double y)
        {
            x = 0; y = 0;
            double tx = 0, ty = 0;
            // The x and y values from the native conversion are copied out even when the result is
            // false.
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_LL2WebMercator(IntPtr.Zero, lon, lat, out tx, out ty), "LL2WebMercator") != 0;
            x = tx; y = ty;
            return ret;
        }

        public static bool WebMercator2LL(double x, double y, out double lon, out double lat)
        {
            lon = 0; lat = 0;
            double tLon = 0, tLat = 0;
            // This is the reverse of LL2WebMercator, with the same temporary-then-copy pattern and
            // nonzero-means-true result.
            bool ret = PInvokeHelper.ExecuteSafe(() => IEncCoord_WebMercator2LL(IntPtr.Zero, x, y, out tLon, out tLat), "WebMercator2LL") != 0;
            lon = tLon; lat = tLat;
            return ret;
        }
    }
}
