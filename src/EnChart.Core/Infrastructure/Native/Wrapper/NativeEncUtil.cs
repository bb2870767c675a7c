/*
 * Exposes the native EnChart.Native coordinate, bitmap and interaction functions to managed code.
 * Each public method follows the same pattern. It rejects a null or invalid chart handle, then
 * runs the matching native call inside PInvokeHelper.ExecuteSafe, tagged with the method's own
 * name. It then turns the native short status into a bool that is true only when the status is
 * greater than zero. SelectEnd is the one method that returns the raw short instead. The class
 * keeps no state of its own, so the drag, measurement and selection calls rely on callers making
 * their begin, move and end steps in sequence on the same chart handle.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Shared.Util;
using EnChart.Core.Infrastructure.Native.Handle;

namespace EnChart.Core.Infrastructure.Native.Wrapper
{
    /// <summary>
    /// EnCUtil 封装类：提供人机交互相关函数
    /// 包括坐标转换、图片处理、交互操作等函数
    /// </summary>
    internal static class NativeEncUtil
    {
        #region 坐标转换函数

        /// <summary>
        /// The native entry points use the Cdecl calling convention and return a short status. The
        /// public wrappers read that status rather than passing it straight on.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_LL2XY(EnChartSafeHandle chart, double lon, double lat, out float x, out float y);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_XY2LL(EnChartSafeHandle chart, float x, float y, out double lon, out double lat);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_XY2BD(EnChartSafeHandle chart, int x1, int y1, int x2, int y2, out double bearing, out double distance);


        /// <summary>
        /// 将经纬度坐标转换为屏幕坐标
        /// </summary>
        public static bool LL2XY(EnChartSafeHandle chart, double lon, double lat, out float x, out float y)
        {
            // A null handle and a handle that exists but is invalid both raise
            // ArgumentNullException, and either one stops the method before any native code runs.
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));

            // The native results go into locals because C# lambdas cannot capture out parameters.
            // The values are copied into x and y once the delegate has run.
            float outX = 0, outY = 0;

            var result = PInvokeHelper.ExecuteSafe(
                () => IEncUtil_LL2XY(chart, lon, lat, out outX, out outY),
                nameof(LL2XY));

            // The out values are assigned whatever the status. On failure the caller gets whatever
            // the native side wrote, or the initial 0 if it wrote nothing, so callers should check
            // the returned bool first.
            x = outX;
            y = outY;

            // Only a strictly positive status counts as success. For example, a status of 1 gives
            // true, while 0 and -1 both give false.
            return result > 0;
        }

        /// <summary>
        /// 将屏幕坐标转换为经纬度坐标
        /// </summary>
        public static bool XY2LL(EnChartSafeHandle chart, float x, float y, out double lon, out double lat)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));

            // Same local-copy pattern as LL2XY: the lambda fills outLon and outLat, and they are
            // then assigned to the out parameters.
            double outLon = 0, outLat = 0;

            var result = PInvokeHelper.ExecuteSafe(
                () => IEncUtil_XY2LL(chart, x, y, out outLon, out outLat),
                nameof(XY2LL));

            lon = outLon;
            lat = outLat;

            return result > 0;
        }

        /// <summary>
        /// 计算两点之间的方位和距离
        /// </summary>
        public static bool XY2BD(EnChartSafeHandle chart, int x1, int y1, int x2, int y2, out double bearing, out double distance)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));

            // Bearing and distance start at 0, so they stay 0 if the native call never writes
            // them.
            double outBearing = 0, outDistance = 0;

            var result = PInvokeHelper.ExecuteSafe(
                () => IEncUtil_XY2BD(chart, x1, y1, x2, y2, out outBearing, out outDistance),
                nameof(XY2BD));

            bearing = outBearing;
            distance = outDistance;

            return result > 0;
        }

        #endregion

        #region 图片处理函数

        /// <summary>
        /// The bitmap is passed as a raw pointer. Width, height and stride go through unchanged, so
        /// the caller must supply values that match the memory buffer points to.
        /// </summary>
        [DllImport("EnChart.Native",
            CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_FlipBitmapY(EnChartSafeHandle chart, nint buffer, uint width, uint height, uint stride);

        /// <summary>
        /// 垂直翻转位图
        /// </summary>
        public static bool FlipBitmapY(EnChartSafeHandle chart, nint buffer, uint width, uint height, uint stride)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));

            // The pointer is the only bitmap argument that is validated. A zero pointer throws
            // before the native call, but dimensions of zero are passed along unchecked.
            if (buffer == IntPtr.Zero)
                throw new ArgumentNullException(nameof(buffer));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_FlipBitmapY(chart, buffer, width, height, stride),
                nameof(FlipBitmapY)) > 0;
        }

        #endregion

        #region 交互操作函数

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_DragBegin(EnChartSafeHandle chart, int x, int y, short f_obj);
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_DragMove(EnChartSafeHandle chart, int x, int y);
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_DragEnd(EnChartSafeHandle chart);

        /// <summary>
        /// The bool is sent to native code as a short: true becomes 1 and false becomes 0. The
        /// default is 1.
        /// </summary>
        public static bool DragBegin(EnChartSafeHandle chart, int x, int y, bool showObject = true)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_DragBegin(chart, x, y, (short)(showObject ? 1 : 0)),
                nameof(DragBegin)) > 0;
        }

        public static bool DragMove(EnChartSafeHandle chart, int x, int y)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_DragMove(chart, x, y),
                nameof(DragMove)) > 0;
        }

        public static bool DragEnd(EnChartSafeHandle chart)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_DragEnd(chart),
                nameof(DragEnd)) > 0;
        }

        /// <summary>
        /// The oc pointer and the three flag shorts are filled by CalBegin, which converts its
        /// managed arguments into this shape.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_CalBegin(EnChartSafeHandle chart, int x, int y, nint oc, short unit, short tsz, uint tcolor, short f_area, short f_circle, short f_rect);
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_CalMove(EnChartSafeHandle chart, int x, int y);
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_CalAddLoc(EnChartSafeHandle chart, int x, int y);
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_CalEnd(EnChartSafeHandle chart);
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_CalRemove(EnChartSafeHandle chart);

        public static bool CalBegin(EnChartSafeHandle chart, int x, int y, nint colorPtr, short unit, short textSize,
            string textColor, bool calcArea, bool showCircle, bool showRect)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));

            // The hex text colour is converted to an ARGB uint before the delegate is built, so
            // the lambda captures only the converted number.
            uint textColorArgb = ColorUtil.HexToArgb(textColor);
            // calcArea, showCircle and showRect each become 1 or 0. colorPtr is forwarded
            // unchecked, unlike the bitmap buffer in FlipBitmapY.
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_CalBegin(chart, x, y, colorPtr, unit, textSize, textColorArgb, (short)(calcArea ? 1 : 0), (short)(showCircle ? 1 : 0), (short)(showRect ? 1 : 0)),
                nameof(CalBegin)) > 0;
        }

        public static bool CalMove(EnChartSafeHandle chart, int x, int y)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_CalMove(chart, x, y),
                nameof(CalMove)) > 0;
        }

        /// <summary>
        /// CalAddLoc takes the same integer pixel position as CalMove but calls a separate native
        /// function, so the two can be used together between CalBegin and CalEnd.
        /// </summary>
        public static bool CalAddLoc(EnChartSafeHandle chart, int x, int y)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_CalAddLoc(chart, x, y),
                nameof(CalAddLoc)) > 0;
        }

        public static bool CalEnd(EnChartSafeHandle chart)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_CalEnd(chart),
                nameof(CalEnd)) > 0;
        }

        /// <summary>
        /// CalRemove is a separate native call from CalEnd, with the same handle check and the same
        /// status-to-bool rule.
        /// </summary>
        public static bool CalRemove(EnChartSafeHandle chart)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_CalRemove(chart),
                nameof(CalRemove)) > 0;
        }

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_SelectBegin(EnChartSafeHandle chart, int x, int y, nint oc);
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_SelectMove(EnChartSafeHandle chart, int x, int y);
        /// <summary>
        /// SelectEnd takes a layer pointer, an object type and a find flag, and its short result is
        /// passed back unchanged.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncUtil_SelectEnd(EnChartSafeHandle chart,nint ilayer, short type, short f_find);

        /// <summary>
        /// colorPtr is forwarded as the native oc argument without a zero check.
        /// </summary>
        public static bool SelectBegin(EnChartSafeHandle chart, int x, int y, nint colorPtr)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_SelectBegin(chart, x, y, colorPtr),
                nameof(SelectBegin)) > 0;
        }

        public static bool SelectMove(EnChartSafeHandle chart, int x, int y)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));
            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_SelectMove(chart, x, y),
                nameof(SelectMove)) > 0;
        }

        /// <summary>
        /// Unlike the other wrappers, this one returns the native short as is, so the caller must
        /// read its meaning itself. With the defaults, the native call gets type 0 and flag 0.
        /// layerHandle is not checked for zero.
        /// </summary>
        public static short SelectEnd(EnChartSafeHandle chart, nint layerHandle, short objType = 0, bool isFind = false)
        {
            if (chart == null || chart.IsInvalid)
                throw new ArgumentNullException(nameof(chart));

            return PInvokeHelper.ExecuteSafe(
                () => IEncUtil_SelectEnd(chart, layerHandle, objType, (short)(isFind ? 1 : 0)),
                nameof(SelectEnd));
        }
        #endregion
    }
}
