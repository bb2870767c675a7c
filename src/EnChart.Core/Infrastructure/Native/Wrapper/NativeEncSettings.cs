/*
 * Wraps one native ENC display-settings object so managed code can read and change how a chart is
 * drawn: window size, centre, scale, rotation, colours, contours, symbol and text visibility,
 * scale bar and compass. Each public method converts its arguments (bools become short 1 or 0,
 * strings go out as UTF-8), then runs the matching extern function inside
 * PInvokeHelper.ExecuteSafe along with its own method name. After the call, setters throw
 * InvalidOperationException on a negative status, flag getters reduce the short to a bool with a
 * greater-than-zero test, and value getters return the native result unchanged. The only shared
 * state is the settings handle and a disposed flag. Dispose releases the handle, and from then on
 * any method that calls ThrowIfDisposed throws ObjectDisposedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle;

namespace EnChart.Core.Infrastructure.Native.Wrapper
{
    /// <summary>
    /// ENC 可视化显示设置的 P/Invoke 包装类.
    /// </summary>
    internal class NativeEncSettings : IDisposable
    {
        /// <summary>
        /// Native settings object passed as the first argument of every extern call. It is readonly
        /// and set exactly once by one of the constructors, and Dispose releases it.
        /// </summary>
        private readonly EncSettingsSafeHandle _handle;
        /// <summary>
        /// Set to true only by Dispose. ThrowIfDisposed reads it to reject calls made after
        /// release, and Dispose reads it so a second call does nothing.
        /// </summary>
        private bool _disposed;

        #region P/Invoke 声明

        /// <summary>
        /// Every import below binds to the EnChart.Native library with the Cdecl convention. Most
        /// return a short status that the wrapper treats as failed when negative. Boolean options
        /// are passed as short 1 or 0 rather than marshalled bools.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetWindow(EncSettingsSafeHandle handle, int width, int height);

        /// <summary>
        /// Width and height come back through out parameters. The short return value is only the
        /// status.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_GetWindow(EncSettingsSafeHandle handle, out int width, out int height);

        /// <summary>
        /// The last short is the sync flag, which the wrapper builds as 1 or 0 from a bool.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetLonLat(EncSettingsSafeHandle handle, double lon, double lat, short f_sync);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_GetLonLat(EncSettingsSafeHandle handle, out double lon, out double lat);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetScale(EncSettingsSafeHandle handle, double scale, short f_sync);

        /// <summary>
        /// The unit, f_move and f_sync values travel as shorts. The managed wrapper passes unit
        /// unchanged and builds the two flags from bools.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetScaleByRadius(EncSettingsSafeHandle handle, double lon, double lat, double radius, short unit, short f_move, short f_sync);

        /// <summary>
        /// The argument order is left, top, right, bottom, then the pixel width and height of the
        /// view, then the move and sync flags.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetScaleByBounds(EncSettingsSafeHandle handle, double left, double top, double right, double bottom, int width, int height, short f_move, short f_sync);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetScale2Meter(EncSettingsSafeHandle handle, double scale, short f_sync);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetWindow2Scale(EncSettingsSafeHandle handle, double scale, short f_sync);

        /// <summary>
        /// Returns the scale itself as a double rather than a status code, so the wrapper has
        /// nothing to check for failure.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern double IEncSettings_Scale(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetRotation(EncSettingsSafeHandle handle, double rot);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern double IEncSettings_Rotation(EncSettingsSafeHandle handle);

        /// <summary>
        /// Brightness travels as a 32-bit float, and f_tracemap is the 1-or-0 flag built from the
        /// managed traceMap bool.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetBrightness(EncSettingsSafeHandle handle, float bright, short f_tracemap);

        /// <summary>
        /// Returns the brightness value directly as a float, not a status.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern float IEncSettings_Brightness(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetTextSize(EncSettingsSafeHandle handle, short tsz);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_TextSize(EncSettingsSafeHandle handle);

        /// <summary>
        /// Like the other visibility setters, this takes a show flag and a tracemap flag, both as
        /// 1-or-0 shorts.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowMap(EncSettingsSafeHandle handle, short f_show, short f_tracemap);

        /// <summary>
        /// Returns a short that the wrapper reads as true when positive. The same short carries
        /// both the state and any error.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShowMap(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowChart(EncSettingsSafeHandle handle, short f_show, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShowChart(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetChartMode(EncSettingsSafeHandle handle, short mode, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ChartMode(EncSettingsSafeHandle handle);

        /// <summary>
        /// Colours cross the boundary as packed 32-bit unsigned integers and are never split into
        /// channels on the managed side.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetBackgroundColor(EncSettingsSafeHandle handle, uint color, short f_tracemap);

        /// <summary>
        /// Returns the packed colour itself rather than a status.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IEncSettings_BackgroundColor(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetDisplayCategory(EncSettingsSafeHandle handle, short category, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetChartMapMode(EncSettingsSafeHandle handle, short mode, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ChartMapMode(EncSettingsSafeHandle handle);

        /// <summary>
        /// Unlike most setters here, this one has no tracemap flag. It takes a colour, a text size
        /// and a show flag.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowFrameInfo(EncSettingsSafeHandle handle, uint color, short tsz, short f_show);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetLandColor(EncSettingsSafeHandle handle, uint color, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IEncSettings_LandColor(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetCoastLineColor(EncSettingsSafeHandle handle, uint color, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IEncSettings_CoastLineColor(EncSettingsSafeHandle handle);

        /// <summary>
        /// The per-parameter MarshalAs with LPUTF8Str overrides the Ansi CharSet for this string.
        /// The name therefore reaches native code as a null-terminated UTF-8 byte string, so
        /// non-ASCII names keep their characters.
        /// </summary>
        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowSymbolByName(EncSettingsSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string name, short f_show, short f_tracemap);

        /// <summary>
        /// The numeric overload identifies the symbol by a code instead of a name. It uses the same
        /// show and tracemap flags.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowSymbolByCode(EncSettingsSafeHandle handle, uint vcode, short f_show, short f_tracemap);

        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShowSymbolByName(EncSettingsSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string name);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShowSymbolByCode(EncSettingsSafeHandle handle, uint vcode);

        /// <summary>
        /// Applies one show flag to all symbols at once, with no name or code argument.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowSymbolAll(EncSettingsSafeHandle handle, short f_show, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowSoundg(EncSettingsSafeHandle handle, short f_show, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShowSoundg(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowLights(EncSettingsSafeHandle handle, short f_show, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShowLights(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetNationalLanguage(EncSettingsSafeHandle handle, short f_use, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_NationalLanguage(EncSettingsSafeHandle handle);

        /// <summary>
        /// Each contour setter sends a float depth, a packed colour and the tracemap flag, in that
        /// order.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetSafetyContour(EncSettingsSafeHandle handle, float val, uint color, short f_tracemap);

        /// <summary>
        /// Returns the stored depth as a float rather than a status.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern float IEncSettings_SafetyContour(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShallowContour(EncSettingsSafeHandle handle, float val, uint color, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern float IEncSettings_ShallowContour(EncSettingsSafeHandle handle);

        /// <summary>
        /// Text visibility is keyed only by a numeric code. There is no by-name variant for text.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowTextByCode(EncSettingsSafeHandle handle, uint tcode, short f_show, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShowTextByCode(EncSettingsSafeHandle handle, uint tcode);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetDeepContour(EncSettingsSafeHandle handle, float val, uint color, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern float IEncSettings_DeepContour(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShallowPattern(EncSettingsSafeHandle handle, short f_show, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ShallowPattern(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetChartGraphicsStyle(EncSettingsSafeHandle handle, short style, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ChartGraphicsStyle(EncSettingsSafeHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetChartBoundary(EncSettingsSafeHandle handle, short boundary, short f_tracemap);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ChartBoundary(EncSettingsSafeHandle handle);

        /// <summary>
        /// Takes only the handle and returns a status.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_Update(EncSettingsSafeHandle handle);

        /// <summary>
        /// Group names are marshalled as UTF-8, the same as symbol names. groupView is passed as a
        /// raw short rather than a boolean flag.
        /// </summary>
        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetViewingGroup(EncSettingsSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string groupName, short groupView, short fTracemap);

        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ViewingGroup(EncSettingsSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string groupName);

        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetTextGroup(EncSettingsSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string groupName, short groupView, short fTracemap);

        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_TextGroup(EncSettingsSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string groupName);

        /// <summary>
        /// The offsets are plain ints in window terms, and nothing else is passed.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetMoveCenter(EncSettingsSafeHandle handle, int x, int y);

        /// <summary>
        /// The mode and its parameter are set together. The getter returns the mode and writes the
        /// parameter through an out argument.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetViewMode(EncSettingsSafeHandle handle, short vmode, uint tid);

        /// <summary>
        /// The view mode comes back as the return value and the mode parameter through the out
        /// argument.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_GetViewMode(EncSettingsSafeHandle handle, out uint tid);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetHeadupDisplay(EncSettingsSafeHandle handle, short fShow, short fHeading);

        /// <summary>
        /// The return value is the show state and the heading option comes back through the out
        /// argument.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_HeadupDisplay(EncSettingsSafeHandle handle, out short fHeading);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetScaleBar(EncSettingsSafeHandle handle, short pos, uint color, float margin, short fNm, short fLineup, short fShow);

        /// <summary>
        /// Five settings come back through out parameters, and the return value stands for the show
        /// state.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_ScaleBar(EncSettingsSafeHandle handle, out short pos, out uint color, out float margin, out short fNm, out short fLineup);

        /// <summary>
        /// Takes three separate packed colours, for the circle, the north part and the south part,
        /// plus a float radius and a short position code.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetCompass(EncSettingsSafeHandle handle, float radius, short pos, uint circle, uint north, uint south, short fShow);

        /// <summary>
        /// Changes only the show flag and leaves the other compass settings untouched.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSettings_SetShowCompass(EncSettingsSafeHandle handle, short fShow);

        #endregion

        #region 构造函数

        /// <summary>
        /// 从图表句柄创建设置实例.
        /// </summary>
        /// <param name="chart">图表句柄.</param>
        public NativeEncSettings(EnChartSafeHandle chart)
        {
            // Handle creation is delegated to EncSettingsSafeHandle.Create with the chart handle.
            // Whatever it returns becomes the handle that this instance later disposes.
            _handle = EncSettingsSafeHandle.Create(chart);
        }

        /// <summary>
        /// 从安全句柄创建设置实例.
        /// </summary>
        /// <param name="handle">安全句柄.</param>
        internal NativeEncSettings(EncSettingsSafeHandle handle)
        {
            // A null handle is rejected at once, so every other member can use _handle without
            // checking it. The instance takes over the handle and releases it in Dispose.
            _handle = handle ?? throw new ArgumentNullException(nameof(handle));
        }

        /// <summary>
        /// 从原生句柄创建设置包装类 (静态工厂方法).
        /// </summary>
        /// <param name="handle">原生句柄.</param>
        /// <param name="ownsHandle">是否拥有句柄所有权.</param>
        public static NativeEncSettings FromHandle(IntPtr handle, bool ownsHandle = false)
        {
            // A zero pointer is rejected before any wrapper is built. Any other value, valid or
            // not, is accepted as is.
            if (handle == IntPtr.Zero)
                throw new ArgumentException("Invalid handle", nameof(handle));
            // The raw pointer and the ownsHandle choice are forwarded to the safe-handle
            // constructor. With the default of false, the pointer is wrapped as not owned by this
            // wrapper.
            return new NativeEncSettings(new EncSettingsSafeHandle(handle, ownsHandle));
        }

        #endregion

        #region 窗口设置

        /// <summary>
        /// 设置绘制窗口大小.
        /// </summary>
        /// <param name="width">窗口宽度.</param>
        /// <param name="height">窗口高度.</param>
        public void SetWindow(int width, int height)
        {
            // The extern call is wrapped in a lambda and handed to PInvokeHelper.ExecuteSafe
            // together with the method name. The short status that comes back is tested below.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetWindow(_handle, width, height),
                nameof(SetWindow));

            // Only negative codes count as failure. Zero and positive statuses are both accepted
            // silently. For example, a status of -2 produces the message "Failed to set window
            // size. Error code: -2".
            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set window size. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取绘制窗口大小.
        /// </summary>
        /// <returns>窗口大小.</returns>
        public (int Width, int Height) GetWindow()
        {
            // The zero initialisers are needed because the out writes happen inside the lambda,
            // and C# does not count those as definitely assigning the captured locals.
            int width = 0, height = 0;
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_GetWindow(_handle, out width, out height),
                nameof(GetWindow));

            // If the native call fails, no partial size is returned. The exception is thrown
            // before the tuple is built.
            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to get window size. Error code: {result}");
            }

            // The tuple holds the values the native function wrote through the captured locals
            // during the ExecuteSafe call.
            return (width, height);
        }

        #endregion

        #region 位置与视图

        /// <summary>
        /// 设置显示中心位置.
        /// </summary>
        /// <param name="longitude">经度.</param>
        /// <param name="latitude">纬度.</param>
        /// <param name="sync">是否同步调用异步绘制.</param>
        public void SetLonLat(double longitude, double latitude, bool sync = false)
        {
            // The sync bool is reduced to the short 1 or 0 that the native signature expects. No
            // other values are ever sent.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetLonLat(_handle, longitude, latitude, (short)(sync ? 1 : 0)),
                nameof(SetLonLat));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set lon/lat. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取显示中心位置.
        /// </summary>
        /// <returns>经度和纬度.</returns>
        public (double Longitude, double Latitude) GetLonLat()
        {
            // Same capture pattern as GetWindow: the locals start at zero so they can be returned
            // after the lambda writes them.
            double lon = 0, lat = 0;
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_GetLonLat(_handle, out lon, out lat),
                nameof(GetLonLat));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to get lon/lat. Error code: {result}");
            }

            // Longitude comes first in the tuple, matching the order of the native out parameters.
            return (lon, lat);
        }

        /// <summary>
        /// 设置显示比例.
        /// </summary>
        /// <param name="scale">比例值.</param>
        /// <param name="sync">是否同步调用异步绘制.</param>
        public void SetScale(double scale, bool sync = false)
        {
            // Checked before the native call, so after Dispose the method fails with
            // ObjectDisposedException and never passes the released handle to native code.
            ThrowIfDisposed();

            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetScale(_handle, scale, (short)(sync ? 1 : 0)),
                nameof(SetScale));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set scale. Error code: {result}");
            }
        }

        /// <summary>
        /// 按以米为单位的半径和中心坐标设置显示比例.
        /// </summary>
        /// <param name="lon">中心经度.</param>
        /// <param name="lat">中心纬度.</param>
        /// <param name="radius">半径.</param>
        /// <param name="unit">单位: NULL(0), Meter(1), SeeMile(2).</param>
        /// <param name="move">是否移动视图中心.</param>
        /// <param name="sync">是否同步调用异步绘制.</param>
        public void SetScaleByRadius(double lon, double lat, double radius, short unit = 0, bool move = false, bool sync = false)
        {
            ThrowIfDisposed();

            // The unit is forwarded as the raw short. The documented values 0, 1 and 2 are not
            // checked here, so any short reaches native code. The move and sync bools each become
            // 1 or 0.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetScaleByRadius(_handle, lon, lat, radius, unit, (short)(move ? 1 : 0), (short)(sync ? 1 : 0)),
                nameof(SetScaleByRadius));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set scale by radius. Error code: {result}");
            }
        }

        /// <summary>
        /// 按视图边界设置显示比例 (修改图表中心位置).
        /// </summary>
        /// <param name="left">左边经度.</param>
        /// <param name="top">上边纬度.</param>
        /// <param name="right">右边经度.</param>
        /// <param name="bottom">下边纬度.</param>
        /// <param name="width">视图宽度.</param>
        /// <param name="height">视图高度.</param>
        /// <param name="move">是否移动视图中心.</param>
        /// <param name="sync">是否同步调用异步绘制.</param>
        public void SetScaleByBounds(double left, double top, double right, double bottom, int width, int height, bool move = false, bool sync = false)
        {
            ThrowIfDisposed();

            // The four bounds and the view size are passed through without reordering or
            // validation. Swapped edges, or a zero width or height, reach native code as given.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetScaleByBounds(_handle, left, top, right, bottom, width, height, (short)(move ? 1 : 0), (short)(sync ? 1 : 0)),
                nameof(SetScaleByBounds));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set scale by bounds. Error code: {result}");
            }
        }


        /// <summary>
        /// 设置当前比例为指定值,视图中心不变.
        /// 比例值以 mm/m 为单位.
        /// 注意若显示图像范围较大,可能导致视图中心超出图幅.
        /// </summary>
        /// <param name="scale">比例值,以 mm/m 为单位.</param>
        /// <param name="sync">是否同步调用异步绘制.</param>
        public void SetScale2Meter(double scale, bool sync = false)
        {
            ThrowIfDisposed();

            // Same status-check pattern as SetScale but calls the SetScale2Meter entry point. The
            // caller's value is not converted before it is sent.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetScale2Meter(_handle, scale, (short)(sync ? 1 : 0)),
                nameof(SetScale2Meter));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set scale to meter. Error code: {result}");
            }
        }

        /// <summary>
        /// 根据此时比例值、窗口尺寸,调整图幅中心位置.
        /// 比例值以 mm/m 为单位.
        /// </summary>
        /// <param name="scale">比例值,以 mm/m 为单位.</param>
        /// <param name="sync">是否同步调用异步绘制.</param>
        public void SetWindow2Scale(double scale, bool sync = false)
        {
            ThrowIfDisposed();

            // Passes the given scale together with the sync flag. Any window adjustment happens in
            // native code, and only the status comes back.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetWindow2Scale(_handle, scale, (short)(sync ? 1 : 0)),
                nameof(SetWindow2Scale));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set window to scale. Error code: {result}");
            }
        }


        /// <summary>
        /// 获取当前显示比例.
        /// </summary>
        /// <returns>比例值,以 mm/m 为单位.</returns>
        public double Scale()
        {
            ThrowIfDisposed();

            // The native double is returned directly. There is no negative-status check here, so
            // whatever native code returns, including zero or a negative number, reaches the
            // caller.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_Scale(_handle),
                nameof(Scale));
        }

        /// <summary>
        /// 设置显示旋转角度.
        /// </summary>
        /// <param name="rotation">旋转角度,北向为零角度.</param>
        public void SetRotation(double rotation = 0)
        {
            ThrowIfDisposed();

            // The angle is forwarded as a double with no normalisation. A value such as 370 or -10
            // reaches native code unchanged.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetRotation(_handle, rotation),
                nameof(SetRotation));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set rotation. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取当前显示旋转角度.
        /// </summary>
        /// <returns>旋转角度.</returns>
        public double Rotation()
        {
            ThrowIfDisposed();

            // Returns the stored angle directly. No status is involved, so failures cannot be told
            // apart from real angles.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_Rotation(_handle),
                nameof(Rotation));
        }

        /// <summary>
        /// 设置显示亮度.
        /// 默认值 1, 范围 0~1.
        /// </summary>
        /// <param name="brightness">亮度值.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetBrightness(float brightness = 1F, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Brightness is not clamped on the managed side. A value outside the documented 0 to 1
            // range, such as 1.5, is sent as is and left to native code.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetBrightness(_handle, brightness, (short)(traceMap ? 1 : 0)),
                nameof(SetBrightness));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set brightness. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取当前显示亮度.
        /// </summary>
        /// <returns>亮度值.</returns>
        public float Brightness()
        {
            ThrowIfDisposed();

            // The float result is returned as is, with no status interpretation.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_Brightness(_handle),
                nameof(Brightness));
        }

        /// <summary>
        /// 设置文字大小.
        /// 默认值 11, 范围 0~11.
        /// </summary>
        /// <param name="size">文字大小.</param>
        public void SetTextSize(short size = 11)
        {
            ThrowIfDisposed();

            // The size is not range-checked here. For example, 15 is passed to native code even
            // though the documented range ends at 11.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetTextSize(_handle, size),
                nameof(SetTextSize));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set text size. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取当前文字大小.
        /// </summary>
        /// <returns>文字大小.</returns>
        public short TextSize()
        {
            ThrowIfDisposed();

            // Returns the native short directly, which is the text size itself rather than a
            // status.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_TextSize(_handle),
                nameof(TextSize));
        }

        #endregion

        #region 显示模式

        /// <summary>
        /// 设置是否显示海图.
        /// </summary>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowMap(bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Both bools become 1 or 0. With the defaults, SetShowMap(false) sends show 0 and
            // tracemap 1.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowMap(_handle, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowMap));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show map. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否显示海图.
        /// </summary>
        /// <returns>是否显示.</returns>
        public bool ShowMap()
        {
            ThrowIfDisposed();

            // The native result is a short whose sign and value decide the bool below.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShowMap(_handle),
                nameof(ShowMap));

            // Only a strictly positive result means shown. Zero and every negative value both
            // yield false, so a native error reads the same as hidden.
            return result > 0;
        }

        /// <summary>
        /// 设置是否显示图幅边界.
        /// </summary>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowChart(bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Same shape as SetShowMap: two bool-to-short conversions, then the negative-status
            // check.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowChart(_handle, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowChart));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show chart. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否显示图幅边界.
        /// </summary>
        /// <returns>是否显示.</returns>
        public bool ShowChart()
        {
            ThrowIfDisposed();

            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShowChart(_handle),
                nameof(ShowChart));

            // Strictly positive means shown. A native error reads as false.
            return result > 0;
        }

        /// <summary>
        /// 设置图幅显示模式.
        /// 使用掩码组合位组: 0:MapMode | 4:LandColor | 256:ContourColor |  8:ChartMode |  32:SymbolColor | 1024:TextColor
        /// </summary>
        /// <param name="mode">图幅模式位组组合.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetChartMode(short mode, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The mask is passed unchanged. Combining the documented bits, LandColor 4 and
            // SymbolColor 32 give 4 | 32 = 36, which is what the caller passes.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetChartMode(_handle, mode, (short)(traceMap ? 1 : 0)),
                nameof(SetChartMode));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set chart mode. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取图幅显示模式.
        /// </summary>
        /// <returns>图幅模式位组组合.</returns>
        public short ChartMode()
        {
            ThrowIfDisposed();

            // Returns the stored mask as a short, which callers can test bit by bit, for example
            // mode & 256 for the contour colour bit.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ChartMode(_handle),
                nameof(ChartMode));
        }

        /// <summary>
        /// 设置图幅背景颜色.
        /// </summary>
        /// <param name="color">颜色值,形如 (red | green<<8 | blue<<16 | znull<<24).</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetBackgroundColor(uint color, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The colour must already be packed. For example, red 0x10, green 0x20 and blue 0x30
            // give 0x10 | 0x20<<8 | 0x30<<16 = 0x00302010.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetBackgroundColor(_handle, color, (short)(traceMap ? 1 : 0)),
                nameof(SetBackgroundColor));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set background color. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取图幅背景颜色.
        /// </summary>
        /// <returns>颜色值.</returns>
        public uint BackgroundColor()
        {
            ThrowIfDisposed();

            // Returns the packed colour unchanged. Callers recover red with color & 0xFF and blue
            // with (color >> 16) & 0xFF.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_BackgroundColor(_handle),
                nameof(BackgroundColor));
        }

        /// <summary>
        /// 设置显示内容.
        /// </summary>
        /// <param name="category">显示内容类型: SHOW_NO_TEXT(0), SHOW_ALL(1), SHOW_BASIC(2).</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetDisplayCategory(short category, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The category short is forwarded as given. The documented codes 0, 1 and 2 are not
            // enforced on the managed side.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetDisplayCategory(_handle, category, (short)(traceMap ? 1 : 0)),
                nameof(SetDisplayCategory));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set display category. Error code: {result}");
            }
        }

        /// <summary>
        /// 设置显示图幅简图显示模式.
        /// </summary>
        /// <param name="mode">简图模式: CHART_BACKGROUND(0), DEEPEN_COLOR(1), EMPHASISE_GEO(2),
        /// DEFAULT(3), EMPHASISE_LINE_ELEMENT(4), STANDARD(5), DELETE_GEOMETRY(6),
        /// NO_USE_1(7), NO_USE_2(8), ELIMINATE_TEXT(9), MONO(10), POINT(11).</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetChartMapMode(short mode, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Any short is accepted, including the documented unused codes 7 and 8. The only
            // filtering is the native status check below.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetChartMapMode(_handle, mode, (short)(traceMap ? 1 : 0)),
                nameof(SetChartMapMode));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set chart map mode. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取图幅简图显示模式.
        /// </summary>
        /// <returns>简图模式.</returns>
        public short ChartMapMode()
        {
            ThrowIfDisposed();

            // Returns the current mode code directly, not a status.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ChartMapMode(_handle),
                nameof(ChartMapMode));
        }

        /// <summary>
        /// 设置地图帧信息.
        /// </summary>
        /// <param name="color">颜色值.</param>
        /// <param name="textSize">文字大小.</param>
        /// <param name="show">是否显示.</param>
        public void SetShowFrameInfo(uint color, short textSize = 20, bool show = false)
        {
            ThrowIfDisposed();

            // This setter has no tracemap argument. With the defaults, only a colour is needed,
            // and the call sends text size 20 with show 0.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowFrameInfo(_handle, color, textSize, (short)(show ? 1 : 0)),
                nameof(SetShowFrameInfo));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show frame info. Error code: {result}");
            }
        }

        #endregion

        #region 属性设置

        /// <summary>
        /// 设置陆地色彩.
        /// </summary>
        /// <param name="color">颜色值,形如 (red | green<<8 | blue<<16 | znull<<24).</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetLandColor(uint color, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The land colour uses the same packed layout as the background colour and is passed
            // through unchanged.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetLandColor(_handle, color, (short)(traceMap ? 1 : 0)),
                nameof(SetLandColor));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set land color. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取陆地色彩.
        /// </summary>
        /// <returns>颜色值.</returns>
        public uint LandColor()
        {
            ThrowIfDisposed();

            // The packed land colour comes back as is.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_LandColor(_handle),
                nameof(LandColor));
        }

        /// <summary>
        /// 设置海岸线颜色.
        /// </summary>
        /// <param name="color">颜色值,形如 (red | green<<8 | blue<<16 | znull<<24).</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetCoastLineColor(uint color, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Follows the same colour-setter pattern, aimed at the coastline entry point.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetCoastLineColor(_handle, color, (short)(traceMap ? 1 : 0)),
                nameof(SetCoastLineColor));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set coast line color. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取海岸线颜色.
        /// </summary>
        /// <returns>颜色值.</returns>
        public uint CoastLineColor()
        {
            ThrowIfDisposed();

            // Returns the packed coastline colour without unpacking it.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_CoastLineColor(_handle),
                nameof(CoastLineColor));
        }

        /// <summary>
        /// 设置是否显示点、线、面符号.
        /// </summary>
        /// <param name="name">符号名称.</param>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowSymbol(string name, bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The name is marshalled as UTF-8, and a null name is sent as a null pointer. The
            // status is then checked as for any setter.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowSymbolByName(_handle, name, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowSymbol));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show symbol by name. Error code: {result}");
            }
        }

        /// <summary>
        /// 设置是否显示点、线、面符号.
        /// </summary>
        /// <param name="code">物标代号.</param>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowSymbol(uint code, bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // This overload selects the symbol by numeric code. Both overloads report under the
            // same method name to ExecuteSafe, and only the exception message tells them apart.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowSymbolByCode(_handle, code, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowSymbol));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show symbol by code. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否显示点、线、面符号.
        /// </summary>
        /// <param name="name">符号名称.</param>
        /// <returns>是否显示.</returns>
        public bool ShowSymbol(string name)
        {
            ThrowIfDisposed();

            // Looks up visibility by name. A positive short means shown. A zero or negative
            // result, including an unknown name if native code reports it that way, reads as
            // false.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShowSymbolByName(_handle, name),
                nameof(ShowSymbol));

            return result > 0;
        }

        /// <summary>
        /// 获取是否显示点、线、面符号.
        /// </summary>
        /// <param name="code">物标代号.</param>
        /// <returns>是否显示.</returns>
        public bool ShowSymbol(uint code)
        {
            ThrowIfDisposed();

            // The code-based lookup uses the same greater-than-zero rule as the name-based
            // overload.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShowSymbolByCode(_handle, code),
                nameof(ShowSymbol));

            return result > 0;
        }

        /// <summary>
        /// 设置是否显示所有图元.
        /// </summary>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowSymbolAll(bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // A single call flips visibility for every symbol. Per-symbol settings made earlier
            // may be overridden, depending on native code.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowSymbolAll(_handle, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowSymbolAll));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show symbol all. Error code: {result}");
            }
        }

        /// <summary>
        /// 设置是否显示水深数据.
        /// </summary>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowSoundg(bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The soundings flag uses the same 1-or-0 encoding and negative-status check as the
            // other visibility setters.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowSoundg(_handle, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowSoundg));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show soundg. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否显示水深数据.
        /// </summary>
        /// <returns>是否显示.</returns>
        public bool ShowSoundg()
        {
            ThrowIfDisposed();

            // The native short is read with the same greater-than-zero rule.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShowSoundg(_handle),
                nameof(ShowSoundg));

            return result > 0;
        }

        /// <summary>
        /// 设置是否显示灯光.
        /// </summary>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowLights(bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The lights flag is sent as a short along with the tracemap flag.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowLights(_handle, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowLights));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show lights. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否显示灯光.
        /// </summary>
        /// <returns>是否显示.</returns>
        public bool ShowLights()
        {
            ThrowIfDisposed();

            // Positive means lights are shown. Anything else, including an error, gives false.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShowLights(_handle),
                nameof(ShowLights));

            return result > 0;
        }

        /// <summary>
        /// 设置是否使用国家语言.
        /// </summary>
        /// <param name="useNational">是否使用国家语言.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetNationalLanguage(bool useNational, bool traceMap = true)
        {
            ThrowIfDisposed();

            // useNational becomes 1 or 0. The rest follows the common setter pattern.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetNationalLanguage(_handle, (short)(useNational ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetNationalLanguage));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set national language. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否使用国家语言.
        /// </summary>
        /// <returns>是否使用国家语言.</returns>
        public bool NationalLanguage()
        {
            ThrowIfDisposed();

            // Returns true only for a strictly positive native short.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_NationalLanguage(_handle),
                nameof(NationalLanguage));

            return result > 0;
        }

        /// <summary>
        /// 设置安全等深线深度.
        /// </summary>
        /// <param name="depth">深度值.</param>
        /// <param name="color">安全等深线颜色.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetSafetyContour(float depth, uint color = 0, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Depth and colour are sent unchanged. With the default colour of 0, the packed value
            // 0x00000000 is passed, and native code decides what that means.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetSafetyContour(_handle, depth, color, (short)(traceMap ? 1 : 0)),
                nameof(SetSafetyContour));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set safety contour. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取安全等深线深度.
        /// </summary>
        /// <returns>深度值.</returns>
        public float SafetyContour()
        {
            ThrowIfDisposed();

            // Returns the depth as stored by native code, with no status check.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SafetyContour(_handle),
                nameof(SafetyContour));
        }

        /// <summary>
        /// 设置浅水等深线深度.
        /// </summary>
        /// <param name="depth">深度值.</param>
        /// <param name="color">浅水等深线颜色.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShallowContour(float depth, uint color = 0, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Same shape as SetSafetyContour, aimed at the shallow-contour entry point.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShallowContour(_handle, depth, color, (short)(traceMap ? 1 : 0)),
                nameof(SetShallowContour));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set shallow contour. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取浅水等深线深度.
        /// </summary>
        /// <returns>深度值.</returns>
        public float ShallowContour()
        {
            ThrowIfDisposed();

            // Returns the shallow depth directly.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShallowContour(_handle),
                nameof(ShallowContour));
        }

        /// <summary>
        /// 设置是否显示文本.
        /// </summary>
        /// <param name="code">文本代号.</param>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShowText(uint code, bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Text is selected by code only. Show and tracemap become 1-or-0 shorts.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowTextByCode(_handle, code, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShowText));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show text by code. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否显示文本.
        /// </summary>
        /// <param name="code">文本代号.</param>
        /// <returns>是否显示.</returns>
        public bool ShowText(uint code)
        {
            ThrowIfDisposed();

            // A positive native short means the text code is shown. Zero or negative gives false.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShowTextByCode(_handle, code),
                nameof(ShowText));

            return result > 0;
        }

        /// <summary>
        /// 设置深水等深线深度.
        /// </summary>
        /// <param name="depth">深度值.</param>
        /// <param name="color">深水等深线颜色.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetDeepContour(float depth, uint color = 0, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Deep-contour depth and colour are forwarded unchanged, like the safety and shallow
            // variants.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetDeepContour(_handle, depth, color, (short)(traceMap ? 1 : 0)),
                nameof(SetDeepContour));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set deep contour. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取深水等深线深度.
        /// </summary>
        /// <returns>深度值.</returns>
        public float DeepContour()
        {
            ThrowIfDisposed();

            // Returns the deep depth directly.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_DeepContour(_handle),
                nameof(DeepContour));
        }

        /// <summary>
        /// 设置是否显示浅水危险区图案.
        /// </summary>
        /// <param name="show">是否显示.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetShallowPattern(bool show, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The pattern toggle uses the shared 1-or-0 encoding for both flags.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShallowPattern(_handle, (short)(show ? 1 : 0), (short)(traceMap ? 1 : 0)),
                nameof(SetShallowPattern));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set shallow pattern. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否显示浅水危险区图案.
        /// </summary>
        /// <returns>是否显示.</returns>
        public bool ShallowPattern()
        {
            ThrowIfDisposed();

            // Reduced to a bool with the same greater-than-zero rule.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ShallowPattern(_handle),
                nameof(ShallowPattern));

            return result > 0;
        }

        /// <summary>
        /// 设置绘制符号方式.
        /// </summary>
        /// <param name="style">绘制风格: SIMPLIFIED(0), PLAIN_BOUNDARIES(1), SYMBOLIZED_BOUNDARIES(2).</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetChartGraphicsStyle(short style, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The style code passes through unchecked. The documented values are 0, 1 and 2.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetChartGraphicsStyle(_handle, style, (short)(traceMap ? 1 : 0)),
                nameof(SetChartGraphicsStyle));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set chart graphics style. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取绘制符号方式.
        /// </summary>
        /// <returns>绘制风格.</returns>
        public short ChartGraphicsStyle()
        {
            ThrowIfDisposed();

            // Returns the current style code directly.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ChartGraphicsStyle(_handle),
                nameof(ChartGraphicsStyle));
        }

        /// <summary>
        /// 设置是否绘制符号外边界轮廓.
        /// </summary>
        /// <param name="boundary">是否绘制外边界.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetChartBoundary(short boundary, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Unlike the other visibility setters, boundary is taken as a raw short rather than a
            // bool, so values other than 0 and 1 are passed through unchanged.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetChartBoundary(_handle, boundary, (short)(traceMap ? 1 : 0)),
                nameof(SetChartBoundary));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set chart boundary. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取是否绘制符号外边界轮廓.
        /// </summary>
        /// <returns>是否绘制外边界.</returns>
        public short ChartBoundary()
        {
            ThrowIfDisposed();

            // Returns the raw short rather than a bool, mirroring the setter.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ChartBoundary(_handle),
                nameof(ChartBoundary));
        }

        /// <summary>
        /// 重新计算所有设置参数配置.
        /// </summary>
        public void Update()
        {
            ThrowIfDisposed();

            // Only the handle is sent. A negative status throws like any other setter.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_Update(_handle),
                nameof(Update));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to update settings. Error code: {result}");
            }
        }

        /// <summary>
        /// 设置是否显示/隐藏海图物标分组.
        /// </summary>
        /// <param name="groupName">分组名称.</param>
        /// <param name="groupView">分组可见/隐藏状态.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetViewingGroup(string groupName, short groupView, bool traceMap = true)
        {
            ThrowIfDisposed();

            // The group name goes as UTF-8 and groupView as the caller's raw short. There is no
            // mapping from bool here.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetViewingGroup(_handle, groupName, groupView, (short)(traceMap ? 1 : 0)),
                nameof(SetViewingGroup));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set viewing group. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取分组显示类型.
        /// </summary>
        /// <param name="groupName">分组名称.</param>
        /// <returns>分组显示类型.</returns>
        public short ViewingGroup(string groupName)
        {
            ThrowIfDisposed();

            // Returns the native short directly, with no status check, so a negative value reaches
            // the caller as a group state.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ViewingGroup(_handle, groupName),
                nameof(ViewingGroup));
        }

        /// <summary>
        /// 设置是否显示海图物标文本分组.
        /// </summary>
        /// <param name="groupName">分组名称.</param>
        /// <param name="groupView">分组可见/隐藏状态.</param>
        /// <param name="traceMap">是否跟踪图信息.</param>
        public void SetTextGroup(string groupName, short groupView, bool traceMap = true)
        {
            ThrowIfDisposed();

            // Same shape as SetViewingGroup but targets text groups.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetTextGroup(_handle, groupName, groupView, (short)(traceMap ? 1 : 0)),
                nameof(SetTextGroup));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set text group. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取文字分组显示类型.
        /// </summary>
        /// <param name="groupName">分组名称.</param>
        /// <returns>分组显示类型.</returns>
        public short TextGroup(string groupName)
        {
            ThrowIfDisposed();

            // Returns the text-group state short unchanged.
            return PInvokeHelper.ExecuteSafe(
                () => IEncSettings_TextGroup(_handle, groupName),
                nameof(TextGroup));
        }

        /// <summary>
        /// 视图移动调整,目标当前图幅中心以窗口中心为原点移动之,以图幅为俯.
        ///
        /// 说明:绘制图像是以图幅中心为原点向四周均匀扩展的,在窗口上下方能绘制的图像比较有限,
        ///      如果以图幅中心绘制,符号就被拉扯得非常规则,影响显示美感;如果前方符号更丰富,更
        ///      需要将图像移动到窗口下方,这样就可以以图幅中心指向上方绘制图像;反之亦然.
        /// </summary>
        /// <param name="x">X方向移动偏移量.</param>
        /// <param name="y">Y方向移动偏移量.</param>
        public void SetMoveCenter(int x = 0, int y = 0)
        {
            ThrowIfDisposed();

            // The offsets are passed as given. With the defaults of 0 and 0, the call still goes
            // to native code.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetMoveCenter(_handle, x, y),
                nameof(SetMoveCenter));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set move center. Error code: {result}");
            }
        }

        /// <summary>
        /// 设置视图显示模式.
        /// </summary>
        /// <param name="vmode">视图显示模式.</param>
        /// <param name="tid">模式参数.</param>
        public void SetViewMode(short vmode = 0, uint tid = 0)
        {
            ThrowIfDisposed();

            // The defaults send mode 0 with parameter 0. The pair is forwarded without validation.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetViewMode(_handle, vmode, tid),
                nameof(SetViewMode));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set view mode. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取视图显示模式.
        /// </summary>
        /// <param name="tid">当前视图模式参数.</param>
        /// <returns>当前视图显示模式.</returns>
        public short GetViewMode(out uint tid)
        {
            ThrowIfDisposed();

            // A separate local is needed because C# does not allow an out parameter such as tid to
            // be used inside a lambda.
            uint outTid = 0;
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_GetViewMode(_handle, out outTid),
                nameof(GetViewMode));

            // The captured value is copied to the caller's out parameter after ExecuteSafe
            // returns, which also satisfies the rule that an out parameter must be assigned before
            // the method returns.
            tid = outTid;
            // The native short is returned unchanged as the view mode. No negative-status check is
            // made, so an error code comes back as a mode value.
            return result;
        }

        /// <summary>
        /// 设置航首显示与方向.
        /// </summary>
        /// <param name="fShow">是否显示.</param>
        /// <param name="fHeading">航首统一方向.</param>
        public void SetHeadupDisplay(short fShow = 0, short fHeading = 1)
        {
            ThrowIfDisposed();

            // The defaults send show 0 and heading 1. Both shorts pass through unchanged.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetHeadupDisplay(_handle, fShow, fHeading),
                nameof(SetHeadupDisplay));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set headup display. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取航首显示与方向.
        /// </summary>
        /// <param name="fHeading">航首统一方向.</param>
        /// <returns>是否显示.</returns>
        public short HeadupDisplay(out short fHeading)
        {
            ThrowIfDisposed();

            // Uses the same local-then-copy pattern as GetViewMode, because fHeading is an out
            // parameter and cannot be captured.
            short outHeading = 0;
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_HeadupDisplay(_handle, out outHeading),
                nameof(HeadupDisplay));

            // The heading value the native call wrote is copied out only after the call returns.
            fHeading = outHeading;
            // The raw short return value is handed back as the show state, with no status check.
            return result;
        }

        /// <summary>
        /// 设置比例尺.
        /// </summary>
        /// <param name="pos">位置方位.</param>
        /// <param name="color">比例尺颜色.</param>
        /// <param name="margin">到画布边缘距离.</param>
        /// <param name="fNm">单位海里.</param>
        /// <param name="fLineup">是否显示为线状.</param>
        /// <param name="fShow">是否显示.</param>
        public void SetScaleBar(short pos = 7, uint color = 0, float margin = 0F, short fNm = 0, short fLineup = 1, short fShow = 1)
        {
            ThrowIfDisposed();

            // With all defaults, this sends position 7, colour 0, margin 0, fNm 0, fLineup 1 and
            // show 1. No argument is checked on the managed side.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetScaleBar(_handle, pos, color, margin, fNm, fLineup, fShow),
                nameof(SetScaleBar));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set scale bar. Error code: {result}");
            }
        }

        /// <summary>
        /// 获取比例尺参数.
        /// </summary>
        /// <param name="pos">位置方位.</param>
        /// <param name="color">比例尺颜色.</param>
        /// <param name="margin">到画布边缘距离.</param>
        /// <param name="fNm">单位海里.</param>
        /// <param name="fLineup">是否显示为线状.</param>
        /// <returns>是否显示.</returns>
        public short ScaleBar(out short pos, out uint color, out float margin, out short fNm, out short fLineup)
        {
            ThrowIfDisposed();

            // One local per out parameter, each zero-initialised, so they can be captured by the
            // lambda and copied out afterwards.
            short outPos = 0, outFNm = 0, outFLineup = 0;
            uint outColor = 0;
            float outMargin = 0F;
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_ScaleBar(_handle, out outPos, out outColor, out outMargin, out outFNm, out outFLineup),
                nameof(ScaleBar));

            // The five values are copied to the caller in the same order as the native out
            // arguments.
            pos = outPos;
            color = outColor;
            margin = outMargin;
            fNm = outFNm;
            fLineup = outFLineup;
            // The native short is returned as the show state, and negative values are passed on
            // rather than thrown.
            return result;
        }

        /// <summary>
        /// 设置方位罗盘.
        /// </summary>
        /// <param name="radius">说明如DrawHDCRadio.</param>
        /// <param name="pos">显示位置比例描述 (字母前置则比例乘以窗口高height,否则乘以窗口宽width).</param>
        /// <param name="circle">圆颜色.</param>
        /// <param name="north">北颜色.</param>
        /// <param name="south">南颜色.</param>
        /// <param name="fShow">是否显示.</param>
        public void SetCompass(float radius, short pos, uint circle, uint north, uint south, short fShow = 1)
        {
            ThrowIfDisposed();

            // All six arguments are sent unchanged. The three colours are packed values, as in the
            // other colour setters.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetCompass(_handle, radius, pos, circle, north, south, fShow),
                nameof(SetCompass));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set compass. Error code: {result}");
            }
        }

        /// <summary>
        /// 单独命令是否显示罗盘,主要用与动画仿真中罗盘的显示与隐藏,须在设置完参数后调用(参见SetCompass).
        /// </summary>
        /// <param name="fShow">是否显示.</param>
        public void SetShowCompass(short fShow = 1)
        {
            ThrowIfDisposed();

            // Only the show flag is sent. The other compass settings stay as SetCompass left them.
            var result = PInvokeHelper.ExecuteSafe(
                () => IEncSettings_SetShowCompass(_handle, fShow),
                nameof(SetShowCompass));

            if (result < 0)
            {
                throw new InvalidOperationException($"Failed to set show compass. Error code: {result}");
            }
        }

        #endregion

        #region IDisposable 实现

        /// <summary>
        /// Guard called at the start of most public methods. It reads only the flag and does not
        /// touch the handle.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                // The exception names this class, so the message says which wrapper was used after
                // release.
                throw new ObjectDisposedException(nameof(NativeEncSettings));
            }
        }

        /// <summary>
        /// 释放资源.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose returns here, so the handle is released at most once through this
            // wrapper.
            if (_disposed)
            {
                return;
            }

            // Releases the settings handle. The null-conditional guards the case where a
            // constructor left it null.
            _handle?.Dispose();
            // Set after the release, so the ThrowIfDisposed calls at the start of most public
            // methods reject any use from now on.
            _disposed = true;
            // Follows the standard dispose pattern by telling the garbage collector that
            // finalisation is no longer needed for this instance.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
