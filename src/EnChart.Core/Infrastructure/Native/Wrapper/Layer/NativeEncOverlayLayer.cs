/*
 * Exposes the overlay functions of the EnChart.Native library to managed code. Callers can add
 * grids, range circles, azimuth circles and range sectors to a layer, then set extended styles
 * that take the same kind of uint id. Each public method turns its bools into 1 or 0 shorts and
 * turns an optional ColorInfo into either the address of a stack copy or a zero pointer. It then
 * runs the native call through PInvokeHelper.ExecuteSafe, labelled with its own name. Add methods
 * return the helper's uint result as is, and style setters turn the native short into a bool. The
 * class holds no state, and every call is addressed through the LayerHandle passed in.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer
{
    /// <summary>
    /// Stateless wrapper. The extern declarations have no access modifier, so they are private, and
    /// outside code must go through the converting methods below.
    /// </summary>
    internal static class NativeEncOverlayLayer
    {
        #region 기본 DllImport

        /// <summary>
        /// Every import uses Cdecl, and arguments are marshaled by position, so each parameter list
        /// must match its native export in order and width. A short passed as 1 or 0 here carries a
        /// bool from the public methods.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOverlayLayer_AddGrid(LayerHandle handle,
            uint id,
            short fFull,
            short fText,
            short fDms,
            short tsz,
            nint oc,
            short fShow);

        /// <summary>
        /// Like AddGrid, but it also takes a base longitude and latitude as doubles and a float
        /// gap. The public overload accepts gap as a double and narrows it to float before the
        /// call.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOverlayLayer_AddGridEx(LayerHandle handle,
            double baseLon,
            double baseLat,
            float gap,
            uint id,
            short fFull,
            short fText,
            short fDms,
            short tsz,
            nint oc,
            short fShow);

        /// <summary>
        /// The fOwnship flag is the only positional choice here; there is no coordinate pair.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOverlayLayer_AddRangeCircle(LayerHandle handle,
            short cnt,
            float dist,
            short unit,
            uint id,
            short fOwnship,
            short fText,
            nint oc,
            short fShow);

        /// <summary>
        /// Takes an explicit lon/lat instead of the fOwnship flag, so the public overload for this
        /// call has no fromOwnship parameter.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOverlayLayer_AddRangeCircleEx(LayerHandle handle,
            double lon,
            double lat,
            short cnt,
            float dist,
            short unit,
            uint id,
            short fText,
            nint oc,
            short fShow);

        /// <summary>
        /// Takes no count, distance or unit. The colour arrives as an nint that the caller builds
        /// from a ColorInfoHandle, not from a stack copy.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOverlayLayer_AddAzimuthCircle(LayerHandle handle,
            short aac,
            short fInside,
            uint id,
            short fText,
            nint oc,
            short fShow);

        /// <summary>
        /// Sector version of AddRangeCircle: start and sweep angles come first, then the same
        /// count, dist, unit, id and flags.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOverlayLayer_AddRangeSector(LayerHandle handle,
            float start,
            float sweep,
            short cnt,
            float dist,
            short unit,
            uint id,
            short fOwnship,
            short fText,
            nint oc,
            short fShow);

        /// <summary>
        /// Centred sector: lon/lat replace fOwnship, as in AddRangeCircleEx.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern uint IEncOverlayLayer_AddRangeSectorEx(LayerHandle handle,
            double lon,
            double lat,
            float start,
            float sweep,
            short cnt,
            float dist,
            short unit,
            uint id,
            short fText,
            nint oc,
            short fShow);

        /// <summary>
        /// Returns a short rather than a uint. The public wrapper reads any nonzero value as true.
        /// There is no colour or show parameter.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOverlayLayer_SetGridExtStyle(LayerHandle handle,
            uint id,
            short coord,
            short fFractional,
            short fZone,
            short precision,
            short fBlock,
            short fGradation,
            short gCnt,
            short gSz);

        /// <summary>
        /// fRot is a plain short, not a flag. The wrapper passes its rotationMode through
        /// unchanged, so values other than 0 and 1 reach the native side as given.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOverlayLayer_SetRangeCircleExtStyle(LayerHandle handle,
            uint id,
            float start,
            float sweep,
            short aac,
            float unMark,
            nint oc,
            short textDir,
            short fText,
            short fRot,
            short fGraduation,
            short fInside,
            short fInout,
            short fShow);

        /// <summary>
        /// A reduced form of the range circle style call, with no start/sweep, rotation, graduation
        /// or inside flags.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOverlayLayer_SetRangeSectorExtStyle(LayerHandle handle,
            uint id,
            short aac,
            float unMark,
            nint oc,
            short textDir,
            short fText,
            short fShow);

        /// <summary>
        /// The only style call with no colour pointer and no show flag. It takes a radius with its
        /// own unit.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        static extern short IEncOverlayLayer_SetAzimuthCircleExtStyle(LayerHandle handle,
            uint id,
            short fOwnship,
            float radius,
            short unit,
            short fRot);

        #endregion

        #region GridOverlay 메서드

        /// <summary>
        /// Overload with a required ColorInfo, so a non-zero colour pointer is passed on every
        /// call. The nullable overloads below can pass zero instead.
        /// </summary>
        public static unsafe uint AddGrid(LayerHandle handle,
                            uint id,
                            bool fullGrid,
                            bool showText,
                            bool dms,
                            short textSize,
                            ColorInfo colorInfo,
                            bool show = true)
        {
            // Copied into a local that the lambda never captures, so it stays a fixed stack
            // variable whose address may be taken. If the lambda used color itself, C# would not
            // allow the & without fixed.
            ColorInfo color = colorInfo;
            // Points into this method's stack frame, so it is meaningful only while AddGrid is
            // running. The lambda captures only this integer, not the struct.
            nint colorPtr = (nint)(&color);
            // The method name becomes the label passed to ExecuteSafe, and the uint the helper
            // returns is handed straight back.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncOverlayLayer_AddGrid(handle,
                    id,
                    fullGrid ? (short)1 : (short)0,
                    showText ? (short)1 : (short)0,
                    dms ? (short)1 : (short)0,
                    textSize,
                    colorPtr,
                    show ? (short)1 : (short)0);
            }, nameof(AddGrid));
        }

        /// <summary>
        /// Grid anchored at baseLon/baseLat. gap is cast to float, so fine spacings lose precision
        /// past about seven significant digits; for example, 0.1 arrives as the float nearest 0.1,
        /// roughly 0.100000001. All other arguments have defaults, including textSize 12 and every
        /// flag true.
        /// </summary>
        public static unsafe uint AddGrid(LayerHandle handle,
                    double baseLon,
                    double baseLat,
                    double gap = 1,
                    uint id = 0,
                    bool fullGrid = true,
                    bool showText = true,
                    bool dms = true,
                    short textSize = 12,
                    ColorInfo? colorInfo = null,
                    bool show = true)
        {
            // The two branches differ only in the colour argument: the address of a copy when a
            // colour is given, nint.Zero when it is not. The same pattern repeats in every method
            // below that takes a ColorInfo?.
            if (colorInfo.HasValue)
            {
                // Value is a property, so its result cannot be addressed directly. Unwrapping into
                // a local gives a non-nullable struct whose address can be taken.
                var color = colorInfo.Value;
                nint colorPtr = (nint)(&color);
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddGridEx(handle,
                        baseLon,
                        baseLat,
                        (float)gap,
                        id,
                        fullGrid ? (short)1 : (short)0,
                        showText ? (short)1 : (short)0,
                        dms ? (short)1 : (short)0,
                        textSize,
                        colorPtr,
                        show ? (short)1 : (short)0);
                }, nameof(AddGrid));
            }
            else
            {
                // No colour was given, so a zero pointer fills the colour slot and no unsafe
                // address is formed.
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddGridEx(handle,
                        baseLon,
                        baseLat,
                        (float)gap,
                        id,
                        fullGrid ? (short)1 : (short)0,
                        showText ? (short)1 : (short)0,
                        dms ? (short)1 : (short)0,
                        textSize,
                        nint.Zero,
                        show ? (short)1 : (short)0);
                }, nameof(AddGrid));
            }
        }

        #endregion

        #region RangeCircleOverlay 메서드

        /// <summary>
        /// Rings drawn with fromOwnship sent as the fOwnship flag. count and distance default to
        /// shared constants, and unit 0 is passed as-is without checking.
        /// </summary>
        public static unsafe uint AddRangeCircle(LayerHandle handle,
                            short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                            float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                            short unit = 0,
                            uint id = 0,
                            bool fromOwnship = true,
                            bool showText = true,
                            ColorInfo? colorInfo = null,
                            bool show = true)
        {
            // A colour, if present, is copied to the stack and its address is passed. Otherwise
            // nint.Zero is passed.
            if (colorInfo.HasValue)
            {
                // Kept outside the lambda so the local stays fixed and addressable, as in AddGrid.
                ColorInfo color = colorInfo.Value;
                nint colorPtr = (nint)(&color);

                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeCircle(handle,
                        count,
                        distance,
                        unit,
                        id,
                        fromOwnship ? (short)1 : (short)0,
                        showText ? (short)1 : (short)0,
                        colorPtr,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeCircle));
            }
            else
            {
                // Same call with a zero colour pointer. All other arguments are identical to the
                // branch above.
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeCircle(handle,
                        count,
                        distance,
                        unit,
                        id,
                        fromOwnship ? (short)1 : (short)0,
                        showText ? (short)1 : (short)0,
                        nint.Zero,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeCircle));
            }
        }

        /// <summary>
        /// Centred overload: an explicit lon/lat replaces the own-ship flag. Because its first
        /// extra parameters are doubles, it resolves separately from the count-first overload
        /// above.
        /// </summary>
        public static unsafe uint AddRangeCircle(LayerHandle handle,
                    double lon,
                    double lat,
                    short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                    float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                    short unit = 0,
                    uint id = 0,
                    bool showText = true,
                    ColorInfo? colorInfo = null,
                    bool show = true)
        {
            // Branches only on whether a colour pointer or zero is sent.
            if (colorInfo.HasValue)
            {
                ColorInfo color = colorInfo.Value;
                nint colorPtr = (nint)(&color);

                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeCircleEx(handle,
                        lon,
                        lat,
                        count,
                        distance,
                        unit,
                        id,
                        showText ? (short)1 : (short)0,
                        colorPtr,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeCircle));
            }
            else
            {
                // Zero colour pointer, with the same remaining arguments.
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeCircleEx(handle,
                        lon,
                        lat,
                        count,
                        distance,
                        unit,
                        id,
                        showText ? (short)1 : (short)0,
                        nint.Zero,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeCircle));
            }
        }

        /// <summary>
        /// Colour comes as a ColorInfoHandle cast straight to nint, so no stack copy or unsafe
        /// context is needed. A null handle is replaced by ColorInfoHandle.Null before the cast.
        /// graduationStyle fills the native fInside slot.
        /// </summary>
        public static uint AddAzimuthCircle(LayerHandle handle,
                                      short azimuthAngleCount = 30,
                                      short graduationStyle = 0,
                                      uint id = 0,
                                      bool showText = true,
                                      ColorInfoHandle? colorHandle = null,
                                      bool show = true)
        {
            // No colour branch here; the null check is the ?? inside the call.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncOverlayLayer_AddAzimuthCircle(handle,
                    azimuthAngleCount,
                    graduationStyle,
                    id,
                    showText ? (short)1 : (short)0,
                    (nint)(colorHandle ?? ColorInfoHandle.Null),
                    show ? (short)1 : (short)0);
            }, nameof(AddAzimuthCircle));
        }

        #endregion

        #region RangeSectorOverlay 메서드

        /// <summary>
        /// startAngle and sweepAngle go to native as floats without any range check or
        /// normalisation. For example, a start of 370 arrives as 370, not 10.
        /// </summary>
        public static unsafe uint AddRangeSector(LayerHandle handle,
                            float startAngle,
                            float sweepAngle,
                            short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                            float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                            short unit = 0,
                            uint id = 0,
                            bool fromOwnship = true,
                            bool showText = true,
                            ColorInfo? colorInfo = null,
                            bool show = true)
        {
            // A colour copy's address or a zero pointer, as in the range circle methods.
            if (colorInfo.HasValue)
            {
                ColorInfo color = colorInfo.Value;
                nint colorPtr = (nint)(&color);
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeSector(handle,
                        startAngle,
                        sweepAngle,
                        count,
                        distance,
                        unit,
                        id,
                        fromOwnship ? (short)1 : (short)0,
                        showText ? (short)1 : (short)0,
                        colorPtr,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeSector));
            }
            else
            {
                // Zero colour pointer, with the same remaining arguments.
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeSector(handle,
                        startAngle,
                        sweepAngle,
                        count,
                        distance,
                        unit,
                        id,
                        fromOwnship ? (short)1 : (short)0,
                        showText ? (short)1 : (short)0,
                        nint.Zero,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeSector));
            }
        }
        /// <summary>
        /// Centred sector overload. lon and lat are doubles, and the angles that follow are floats.
        /// The own-ship flag is absent because AddRangeSectorEx has none.
        /// </summary>
        public static unsafe uint AddRangeSector(LayerHandle handle,
                    double lon,
                    double lat,
                    float startAngle,
                    float sweepAngle,
                    short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                    float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                    short unit = 0,
                    uint id = 0,
                    bool showText = true,
                    ColorInfo? colorInfo = null,
                    bool show = true)
        {
            // Only the colour argument differs between the branches.
            if (colorInfo.HasValue)
            {
                ColorInfo color = colorInfo.Value;
                nint colorPtr = (nint)(&color);
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeSectorEx(handle,
                        lon,
                        lat,
                        startAngle,
                        sweepAngle,
                        count,
                        distance,
                        unit,
                        id,
                        showText ? (short)1 : (short)0,
                        colorPtr,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeSector));
            }
            else
            {
                // Zero colour pointer, with the same remaining arguments.
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_AddRangeSectorEx(handle,
                        lon,
                        lat,
                        startAngle,
                        sweepAngle,
                        count,
                        distance,
                        unit,
                        id,
                        showText ? (short)1 : (short)0,
                        nint.Zero,
                        show ? (short)1 : (short)0);
                }, nameof(AddRangeSector));
            }
        }

        #endregion

        #region Style 메서드

        /// <summary>
        /// Sets grid details for an id. coord and precision pass as shorts unchanged, and the four
        /// bools become 1 or 0. The result is true for any nonzero native short; for example, both
        /// 1 and -1 give true and only 0 gives false.
        /// </summary>
        public static bool SetGridExtStyle(LayerHandle handle,
            uint id,
            short coord = 0,
            bool showFractional = true,
            bool showZone = true,
            short precision = OverlayConstants.DEFAULT_PRECISION,
            bool showBlock = true,
            bool showGradation = true,
            short graduationCount = OverlayConstants.DEFAULT_GRADUATION_COUNT,
            short graduationSize = OverlayConstants.DEFAULT_GRADUATION_SIZE)
        {
            // The != 0 applies to whatever ExecuteSafe returns for the native short.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncOverlayLayer_SetGridExtStyle(handle,
                    id,
                    coord,
                    showFractional ? (short)1 : (short)0,
                    showZone ? (short)1 : (short)0,
                    precision,
                    showBlock ? (short)1 : (short)0,
                    showGradation ? (short)1 : (short)0,
                    graduationCount,
                    graduationSize);
            }, nameof(SetGridExtStyle)) != 0;
        }

        /// <summary>
        /// Mapping to native slots: textInside goes to fInside, distanceInside to fInout, and
        /// rotationMode to fRot unchanged. sweepAngle defaults to the full-rotation constant and
        /// startAngle to 0, so by default the whole circle is covered.
        /// </summary>
        public static unsafe bool SetRangeCircleExtStyle(LayerHandle handle,
                            uint id,
                            float startAngle = 0,
                            float sweepAngle = OverlayConstants.FULL_ROTATION_DEGREES,
                            short azimuthAngleCount = 15,
                            float unmarkDistance = 0,
                            ColorInfo? colorInfo = null,
                            short textDirection = 180,
                            bool showText = true,
                            short rotationMode = 1,
                            bool showGraduation = false,
                            bool textInside = true,
                            bool distanceInside = false,
                            bool show = true)
        {
            // A colour copy's address or a zero pointer; the rest of the argument list is shared
            // by both branches.
            if (colorInfo.HasValue)
            {
                // A local that the lambda does not capture, so its address is fixed for the
                // duration of this method.
                ColorInfo colorInfoValue = colorInfo.Value;
                nint colorPtr = (nint)(&colorInfoValue);
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_SetRangeCircleExtStyle(handle,
                        id,
                        startAngle,
                        sweepAngle,
                        azimuthAngleCount,
                        unmarkDistance,
                        colorPtr,
                        textDirection,
                        showText ? (short)1 : (short)0,
                        rotationMode,
                        showGraduation ? (short)1 : (short)0,
                        textInside ? (short)1 : (short)0,
                        distanceInside ? (short)1 : (short)0,
                        show ? (short)1 : (short)0);
                }, nameof(SetRangeCircleExtStyle)) != 0;


            }
            else
            {
                // Zero colour pointer, with the same remaining arguments and the same
                // nonzero-to-true rule.
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_SetRangeCircleExtStyle(handle,
                        id,
                        startAngle,
                        sweepAngle,
                        azimuthAngleCount,
                        unmarkDistance,
                        nint.Zero,
                        textDirection,
                        showText ? (short)1 : (short)0,
                        rotationMode,
                        showGraduation ? (short)1 : (short)0,
                        textInside ? (short)1 : (short)0,
                        distanceInside ? (short)1 : (short)0,
                        show ? (short)1 : (short)0);
                }, nameof(SetRangeCircleExtStyle)) != 0;
            }
        }

        /// <summary>
        /// Sector style takes only the azimuth count, unmark distance, colour, text direction and
        /// two flags. textDirection defaults to 180 and is passed as-is.
        /// </summary>
        public static unsafe bool SetRangeSectorExtStyle(LayerHandle handle,
                            uint id,
                            short azimuthAngleCount = 15,
                            float unmarkDistance = 0,
                            ColorInfo? colorInfo = null,
                            short textDirection = 180,
                            bool showText = true,
                            bool show = true)
        {
            // A colour copy's address or a zero pointer, as in the other style setters.
            if (colorInfo.HasValue)
            {
                var colorInfoValue = colorInfo.Value;
                nint colorPtr = (nint)(&colorInfoValue);
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_SetRangeSectorExtStyle(handle,
                        id,
                        azimuthAngleCount,
                        unmarkDistance,
                        colorPtr,
                        textDirection,
                        showText ? (short)1 : (short)0,
                        show ? (short)1 : (short)0);
                }, nameof(SetRangeSectorExtStyle)) != 0;
            }
            else
            {
                // Zero colour pointer, with the same remaining arguments.
                return PInvokeHelper.ExecuteSafe(() =>
                {
                    return IEncOverlayLayer_SetRangeSectorExtStyle(handle,
                        id,
                        azimuthAngleCount,
                        unmarkDistance,
                        nint.Zero,
                        textDirection,
                        showText ? (short)1 : (short)0,
                        show ? (short)1 : (short)0);
                }, nameof(SetRangeSectorExtStyle)) != 0;
            }
        }

        /// <summary>
        /// Has no colour or visibility argument. fromOwnship becomes 1 or 0, while radius, unit and
        /// rotationMode pass through unchanged, with defaults of 0, 6 and 1.
        /// </summary>
        public static bool SetAzimuthCircleExtStyle(LayerHandle handle,
                            uint id,
                            bool fromOwnship = false,
                            float radius = 0,
                            short unit = 6,
                            short rotationMode = 1)
        {
            // The native short result is converted to bool: any nonzero value gives true.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncOverlayLayer_SetAzimuthCircleExtStyle(handle,
                    id,
                    fromOwnship ? (short)1 : (short)0,
                    radius,
                    unit,
                    rotationMode);
            }, nameof(SetAzimuthCircleExtStyle)) != 0;
        }

        #endregion
    }
}
