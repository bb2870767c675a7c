/*
 * Drives a native symbol layer in the EnChart.Native library: it configures track display, Vsline
 * drawing, lost and minimap flags and extended symbol styles, and adds symbols. Each helper takes
 * a LayerHandle, casts enums to short and bools to 1 or 0, and runs the import through
 * PInvokeHelper.ExecuteSafe under its own name. The setters report true when the native result is
 * nonzero, while AddSymbol hands back the native uint unchanged. The class keeps no state of its
 * own; each call works only through the handle passed in.
 */
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Shared.Constants;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer
{
    /// <summary>
    /// IEncSymbolLayer 的静态原生 API 包装类。
    /// 这里接收来自 C++ Layer 生成的 LayerHandle。
    /// </summary>
    internal static class NativeEncSymbolLayer
    {
        /// <summary>
        /// Only this import is private. The other imports are public and can be called directly,
        /// outside the ExecuteSafe helpers.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncSymbolLayer_SetTrackInfo(LayerHandle handle, short type, short view, uint duetime, int npt, IntPtr oc);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetShowTrack(LayerHandle handle, short type, short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetShowTrackById(LayerHandle handle, uint id, short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_RemoveCurrentTrack(LayerHandle handle, uint id);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetVslineInfo(LayerHandle handle, short type, short fSpeed, uint rep, uint color, float width, short fDir, short fOpp, short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetShowVsline(LayerHandle handle, short type, short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetLostSymbol(LayerHandle handle, uint id, short fLost);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetMinimapColor(LayerHandle handle, uint id, uint color);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetSymbolExtStyle(LayerHandle handle, uint id, short ext, IntPtr oc, int cx, int cy, float scale, short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetShowSymbolExtStyle(LayerHandle handle, uint id, short ext, short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        public static extern short IEncSymbolLayer_SetPeriodSymbolExtStyle(LayerHandle handle, uint id, short fPeriod);

        /// <summary>
        /// The LPUTF8Str attribute overrides CharSet.Ansi for sym, so the symbol name crosses as
        /// UTF-8; the uint result is returned without conversion.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern uint IEncSymbolLayer_AddSymbol(LayerHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string sym, double lon, double lat, short ttype, float speed, float course, float heading, int cx, int cy, uint id, short fShow, short fSelect, short fRot);

        #region Helper Methods
        /// <summary>
        /// The defaults are Surface tracks, Point view, duetime 1000 and npt 10. A null colorHandle
        /// is replaced by ColorInfoHandle.Null before the explicit conversion to IntPtr, so a
        /// pointer value is passed in every case.
        /// </summary>
        public static bool SetTrackInfo(LayerHandle handle, TrackType type = TrackType.Surface, TrackViewMode view = TrackViewMode.Point, uint duetime = 1000, int npt = 10, ColorInfoHandle? colorHandle = null) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetTrackInfo(handle, (short)type, (short)view, duetime, npt, (IntPtr)(colorHandle ?? ColorInfoHandle.Null)), "SetTrackInfo") != 0;

        /// <summary>
        /// The bool becomes a 0 or 1 short here and in every helper below; for example, show =
        /// false sends 0.
        /// </summary>
        public static bool SetShowTrack(LayerHandle handle, TrackType type, bool show) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetShowTrack(handle, (short)type, (short)(show ? 1 : 0)), "SetShowTrack") != 0;

        public static bool SetShowTrackById(LayerHandle handle, uint id, bool show) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetShowTrackById(handle, id, (short)(show ? 1 : 0)), "SetShowTrackById") != 0;

        /// <summary>
        /// The track is selected by id alone, and the result is true when the native call returns
        /// nonzero.
        /// </summary>
        public static bool RemoveCurrentTrack(LayerHandle handle, uint id) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_RemoveCurrentTrack(handle, id), "RemoveCurrentTrack") != 0;

        /// <summary>
        /// The four bools map to shorts in parameter order (showSpeed, showDirection, showOpposite,
        /// show), while rep, color and width pass through unchanged.
        /// </summary>
        public static bool SetVslineInfo(LayerHandle handle, TrackType type, bool showSpeed, uint rep, uint color, float width, bool showDirection, bool showOpposite, bool show) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetVslineInfo(handle, (short)type, (short)(showSpeed ? 1 : 0), rep, color, width, (short)(showDirection ? 1 : 0), (short)(showOpposite ? 1 : 0), (short)(show ? 1 : 0)), "SetVslineInfo") != 0;

        public static bool SetShowVsline(LayerHandle handle, TrackType type, bool show) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetShowVsline(handle, (short)type, (short)(show ? 1 : 0)), "SetShowVsline") != 0;

        /// <summary>
        /// lost = true sends 1 for the given symbol id, and false sends 0.
        /// </summary>
        public static bool SetLostSymbol(LayerHandle handle, uint id, bool lost) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetLostSymbol(handle, id, (short)(lost ? 1 : 0)), "SetLostSymbol") != 0;

        /// <summary>
        /// Both the id and the color pass through as raw uint values with no conversion.
        /// </summary>
        public static bool SetMinimapColor(LayerHandle handle, uint id, uint color) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetMinimapColor(handle, id, color), "SetMinimapColor") != 0;

        /// <summary>
        /// Omitted arguments send cx = -1, cy = -1, scale 1.0 and show = 1, and a null colorHandle
        /// becomes ColorInfoHandle.Null as in SetTrackInfo.
        /// </summary>
        public static bool SetSymbolExtStyle(LayerHandle handle, uint id, short ext, ColorInfoHandle? colorHandle = null, int cx = -1, int cy = -1, float scale = 1.0f, bool show = true) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetSymbolExtStyle(handle, id, ext, (IntPtr)(colorHandle ?? ColorInfoHandle.Null), cx, cy, scale, (short)(show ? 1 : 0)), "SetSymbolExtStyle") != 0;

        /// <summary>
        /// ext is passed as a raw short with no enum conversion, just as in SetSymbolExtStyle.
        /// </summary>
        public static bool SetShowSymbolExtStyle(LayerHandle handle, uint id, short ext, bool show) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetShowSymbolExtStyle(handle, id, ext, (short)(show ? 1 : 0)), "SetShowSymbolExtStyle") != 0;

        /// <summary>
        /// period = true sends 1 for the given id, and false sends 0.
        /// </summary>
        public static bool SetPeriodSymbolExtStyle(LayerHandle handle, uint id, bool period) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_SetPeriodSymbolExtStyle(handle, id, (short)(period ? 1 : 0)), "SetPeriodSymbolExtStyle") != 0;

        /// <summary>
        /// This returns the native uint rather than a bool, passing on whatever ExecuteSafe yields.
        /// The show, selectable and rotatable flags default to true and are sent as 1.
        /// </summary>
        public static uint AddSymbol(LayerHandle handle, string sym, double lon, double lat, TrackType ttype, float speed, float course, float heading, int cx, int cy, uint id, bool show = true, bool selectable = true, bool rotatable = true) => PInvokeHelper.ExecuteSafe(() => IEncSymbolLayer_AddSymbol(handle, sym, lon, lat, (short)ttype, speed, course, heading, cx, cy, id, (short)(show ? 1 : 0), (short)(selectable ? 1 : 0), (short)(rotatable ? 1 : 0)), "AddSymbol");
        #endregion
    }
}
