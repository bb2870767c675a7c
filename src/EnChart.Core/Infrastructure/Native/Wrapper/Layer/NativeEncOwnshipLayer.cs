/*
 * Exposes the native ownship-layer entry points of the EnChart.Native library as static C# methods
 * that all take a LayerHandle. Each public method converts its arguments to the native shapes
 * (bools to short 1 or 0, ulong ids to uint, a nullable color handle to a raw pointer value) and
 * runs the call through PInvokeHelper.ExecuteSafe, tagged with its own name. Methods whose native
 * export returns short report success as a bool by testing the result against zero. AddOwnship and
 * AddRadar instead hand back the native uint result widened to ulong.
 */
using System;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer
{
    /// <summary>
    /// Holds no state of its own; anything that persists between calls lives on the native side
    /// behind the LayerHandle.
    /// </summary>
    internal static class NativeEncOwnshipLayer
    {
        #region 기본 DllImport

        /// <summary>
        /// Every import binds to EnChart.Native with the Cdecl convention, and flag parameters are
        /// shorts that the wrappers below fill with 1 or 0.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_SetShowTopLayer(LayerHandle handle,
            short fTop);

        /// <summary>
        /// The oc argument is pointer-sized because SetTrackInfo passes it a ColorInfoHandle
        /// converted to nint rather than the handle object itself.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_SetTrackInfo(LayerHandle handle,
            short view,
            uint duetime,
            int npt,
            nint oc,
            short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_SetShowTrack(LayerHandle handle,
            short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_SetVslineInfo(LayerHandle handle,
            short fSpeed,
            uint rep,
            uint color,
            float width,
            short fDir,
            short fOpp,
            short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_SetShowVsline(LayerHandle handle,
            short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_ShowBearingCursor(LayerHandle handle,
            float x,
            float y,
            short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_RemoveCurrentTrack(LayerHandle handle,
            uint id);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_SetMinimapColor(LayerHandle handle,
            uint color);

        /// <summary>
        /// The two strings marshal differently: sym carries an explicit LPUTF8Str attribute and
        /// goes as UTF-8, while name has none and follows CharSet.Ansi.
        /// </summary>
        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOwnshipLayer_AddOwnship(LayerHandle handle,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string sym,
            double lon,
            double lat,
            float speed,
            float course,
            float heading,
            short cx,
            short cy,
            uint id,
            string name,
            short fShow,
            short fSelect,
            short fRot);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_AddBearingCursor(LayerHandle handle,
            uint color,
            float width,
            double pivotLon,
            double pivotLat);

        /// <summary>
        /// Unlike most imports here, this one returns a uint rather than a short, and AddRadar
        /// passes it back unchanged apart from widening.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOwnshipLayer_AddRadar(LayerHandle handle,
            float range,
            short unit,
            ushort cycle,
            uint id,
            float trail,
            short fShow);

        /// <summary>
        /// The byte array is marshalled as a pointer to its first element for the duration of the
        /// call, so its length reaches native code only through sz and cnt.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOwnshipLayer_AddRadarDetectInfo(LayerHandle handle,
            uint id,
            float bearing,
            byte[] scan,
            ushort sz,
            short cnt,
            short order,
            short fMove);

        #endregion

        #region OwnshipLayer 메서드

        public static bool SetShowTopLayer(LayerHandle handle,
            bool isTop)
        {
            // ExecuteSafe receives the lambda and the method name, and the short it returns is
            // compared with zero, so 0 gives false and any other value, such as 1 or -1, gives
            // true.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The bool is encoded as short because the native flag parameter is a short, not a
                // marshalled bool.
                return IEncOwnshipLayer_SetShowTopLayer(handle, isTop ? (short)1 : (short)0);
            }, nameof(SetShowTopLayer)) != 0;
        }

        public static bool SetTrackInfo(LayerHandle handle,
            short view, uint duetime, int npt, ColorInfoHandle colorHandle, bool isShow = false)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // A null colorHandle is replaced with ColorInfoHandle.Null before conversion, so
                // callers may omit the color and the conversion still receives a handle instance.
                return IEncOwnshipLayer_SetTrackInfo(handle,
                    view,
                    duetime,
                    npt,
                    (nint)(colorHandle ?? ColorInfoHandle.Null),
                    isShow ? (short)1 : (short)0);
            }, nameof(SetTrackInfo)) != 0;
        }

        public static bool SetShowTrack(LayerHandle handle,
            bool show)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncOwnshipLayer_SetShowTrack(handle, show ? (short)1 : (short)0);
            }, nameof(SetShowTrack)) != 0;
        }

        public static bool SetVslineInfo(LayerHandle handle,
            bool isSpeed,
            uint rep,
            uint color,
            float width,
            bool showDirection,
            bool showOpposite,
            bool show)
        {
            // The short result is turned into a bool by testing it against zero, as in the other
            // flag-returning wrappers.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The four bools are mapped one by one in the native parameter order: speed,
                // direction, opposite, show.
                return IEncOwnshipLayer_SetVslineInfo(handle,
                    isSpeed ? (short)1 : (short)0,
                    rep,
                    color,
                    width,
                    showDirection ? (short)1 : (short)0,
                    showOpposite ? (short)1 : (short)0,
                    show ? (short)1 : (short)0);
            }, nameof(SetVslineInfo)) != 0;
        }

        public static bool SetShowVsline(LayerHandle handle,
            bool show)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncOwnshipLayer_SetShowVsline(handle, show ? (short)1 : (short)0);
            }, nameof(SetShowVsline)) != 0;
        }

        public static bool ShowBearingCursor(LayerHandle handle,
            float x,
            float y,
            bool show)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The cursor coordinates are forwarded as given; this wrapper neither scales nor
                // validates them.
                return IEncOwnshipLayer_ShowBearingCursor(handle, x, y, show ? (short)1 : (short)0);
            }, nameof(ShowBearingCursor)) != 0;
        }

        public static bool RemoveCurrentTrack(LayerHandle handle,
            ulong id)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The cast keeps only the low 32 bits in an unchecked context, so an id of
                // 0x1_0000_0005 reaches native code as 5.
                return IEncOwnshipLayer_RemoveCurrentTrack(handle, (uint)id);
            }, nameof(RemoveCurrentTrack)) != 0;
        }

        public static bool SetMinimapColor(LayerHandle handle,
            uint color)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The color value is forwarded as a raw uint with no conversion.
                return IEncOwnshipLayer_SetMinimapColor(handle, color);
            }, nameof(SetMinimapColor)) != 0;
        }

        public static ulong AddOwnship(LayerHandle handle,
            string symbol,
            double lon,
            double lat,
            float speed,
            float course,
            float heading,
            short centerX,
            short centerY,
            ulong id,
            string name,
            bool show,
            bool isSelectable,
            bool isRotatable)
        {
            // No comparison with zero here: the native uint result is returned as the method's
            // value, widened to ulong.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The ulong id is narrowed to uint as in RemoveCurrentTrack, so only its low 32
                // bits are sent.
                return IEncOwnshipLayer_AddOwnship(handle,
                    symbol,
                    lon,
                    lat,
                    speed,
                    course,
                    heading,
                    centerX,
                    centerY,
                    (uint)id,
                    name,
                    show ? (short)1 : (short)0,
                    isSelectable ? (short)1 : (short)0,
                    isRotatable ? (short)1 : (short)0);
            }, nameof(AddOwnship));
        }

        public static bool AddBearingCursor(LayerHandle handle,
            uint color,
            float width,
            double pivotLon,
            double pivotLat)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The pivot is passed as longitude then latitude, matching the import's parameter
                // order.
                return IEncOwnshipLayer_AddBearingCursor(handle,
                    color,
                    width,
                    pivotLon,
                    pivotLat);
            }, nameof(AddBearingCursor)) != 0;
        }

        public static ulong AddRadar(LayerHandle handle,
            float range,
            short unit,
            ushort cycle,
            ulong id,
            float trail,
            bool show)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The id narrows to uint and the native uint result widens back to ulong, so a
                // returned value never exceeds uint.MaxValue.
                return IEncOwnshipLayer_AddRadar(handle,
                    range,
                    unit,
                    cycle,
                    (uint)id,
                    trail,
                    show ? (short)1 : (short)0);
            }, nameof(AddRadar));
        }

        public static bool AddRadarDetectInfo(LayerHandle handle,
            ulong id,
            float bearing,
            byte[] scan,
            ushort sz,
            short cnt,
            short order,
            bool move)
        {
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The scan buffer, sz, cnt and order are forwarded unchanged; the caller must keep
                // sz and cnt consistent with the array passed in.
                return IEncOwnshipLayer_AddRadarDetectInfo(handle,
                    (uint)id,
                    bearing,
                    scan,
                    sz,
                    cnt,
                    order,
                    move ? (short)1 : (short)0);
            }, nameof(AddRadarDetectInfo)) != 0;
        }

        #endregion
    }
}
