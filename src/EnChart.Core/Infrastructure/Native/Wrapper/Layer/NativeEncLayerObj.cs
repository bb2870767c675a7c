/*
 * Binds the chart layer object functions exported by the EnChart.Native library and wraps each one
 * in a static method that checks its arguments, converts managed values into the primitive forms
 * the native signatures take, and runs the native call inside PInvokeHelper.ExecuteSafe together
 * with an operation name. Queries address an object by layer handle and numeric id. Creation
 * methods place a new object by absolute longitude and latitude, by bearing and distance from an
 * owner id, or by x/y offsets from an owner id, and return the pointer the native function gives
 * back as nint; the setting methods take such a raw pointer instead of a layer handle. Booleans
 * travel as short flags of 1 or 0, a null color handle becomes IntPtr.Zero, and bool-returning
 * wrappers read a short status above zero as success. The class holds no state beyond the library
 * name, and GetTopo must call GetTopoSize first to size its buffer.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer
{
    /// <summary>
    /// NativeEncLayerObj wrapper - IEncLayerObj 인터페이스 래퍼
    /// </summary>
    internal static class NativeEncLayerObj
    {
        /// <summary>
        /// Every DllImport below binds to this one library name; the runtime adds the platform's
        /// file prefix and extension when it probes for the library, so renaming the native binary
        /// means changing only this constant.
        /// </summary>
        private const string DllName = "EnChart.Native";

        #region P/Invoke - Object Attributes (IEncLayerObj)

        /// <summary>
        /// Returns the native type code for object id in the layer as a raw short, which
        /// GetObjectType hands back unchanged. Every import here uses Cdecl, which has to match how
        /// the native exports were built; a mismatch leaves the stack unbalanced on 32-bit x86.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_Type(LayerHandle layer, uint id);

        #endregion

        #region P/Invoke - Color/Appearance

        /// <summary>
        /// The color crosses as an untyped pointer, so whatever memory SetColor is given is
        /// forwarded without any managed-side layout check.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetColor(LayerHandle layer, uint id, IntPtr oc);

        /// <summary>
        /// The color comes back through an out struct, so the native side writes ColorInfo's fields
        /// straight into caller memory; the managed layout of ColorInfo has to match the native one
        /// field for field or the values arrive shifted.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_GetColor(LayerHandle layer, uint id, out ColorInfo oc);

        #endregion

        #region P/Invoke - Geometry

        /// <summary>
        /// Reports how many points object id holds; GetTopo uses this count both to allocate its
        /// array and as the count argument of IEncLayerObj_GetTopo.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IEncLayerObj_GetTopoSize(LayerHandle layer, uint id);

        /// <summary>
        /// Replaces an object's point list; count tells the native side how many PointD entries to
        /// read, and SetTopo, the only caller here, always passes the full array length.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetTopo(
            LayerHandle layer,
            uint id,
            PointD[] points,
            uint count);

        /// <summary>
        /// [Out] marks the array as a buffer that the native side fills, so the marshaller carries
        /// the written PointD values back into the managed array; count must not exceed the array
        /// length, which GetTopo keeps by allocating exactly count elements.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_GetTopo(
            LayerHandle layer,
            uint id,
            [Out] PointD[] points,
            uint count);

        #endregion

        #region P/Invoke - Value Parameters

        /// <summary>
        /// Reads an ellipse's centre as doubles and its two radii and rotation as floats through
        /// five separate out pointers.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_GetValueEllipse(LayerHandle layer, uint id, out double lon, out double lat, out float rad_w, out float rad_h, out float rot);

        /// <summary>
        /// Same pattern as the ellipse reader, with start and sweep angles inserted between the
        /// radii and the rotation, giving seven outputs.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_GetValueArc(LayerHandle layer, uint id, out double lon, out double lat, out float rad_w, out float rad_h, out float start, out float sweep, out float rot);

        /// <summary>
        /// Donut values come back as inner and outer radius plus start and sweep, with no rotation
        /// among the six outputs.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_GetValueDonut(LayerHandle layer, uint id, out double lon, out double lat, out float rad_i, out float rad_o, out float start, out float sweep);

        #endregion

        #region P/Invoke - Specific Settings

        /// <summary>
        /// Unlike the functions above, the setting functions in this group take a raw object
        /// pointer rather than a layer handle and id. oc_l and oc_r are the two per-side color
        /// pointers, and the f_show_l and f_show_r flags are short 1/0 values built from booleans.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetLineOffset(
            IntPtr obj, double dist_l, double dist_r, IntPtr oc_l, IntPtr oc_r, short unit, short f_show_l, short f_show_r);

        /// <summary>
        /// Reads the id back from an object pointer, linking the pointers returned by the Make
        /// functions to the id-based layer queries above.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IEncLayerObj_GetMakeObjId(IntPtr obj);

        /// <summary>
        /// Passes a minimum and a maximum scale as doubles; no ordering between the two is enforced
        /// on the managed side.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetViewScale(IntPtr obj, double scale_min, double scale_max);

        /// <summary>
        /// Takes the arrow size as a float plus four short flags, all of which SetArrowLine builds
        /// from booleans.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetArrowLine(
            IntPtr obj, float sz, short ff_arrow, short fs_arrow, short fg_arrow, short f_show);

        /// <summary>
        /// One short flag, set to 1 or 0 by SetRotate.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetRotate(IntPtr obj, short f_rot);

        /// <summary>
        /// The display group crosses as a single byte, so a managed caller can only pass values
        /// from 0 to 255.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetDisplayGroup(IntPtr obj, byte group);

        /// <summary>
        /// One short flag, which SetChildShow fills from its boolean.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetChildShow(IntPtr obj, short f_set);

        /// <summary>
        /// Two separate short flags, f_rotate and f_self, each set to 1 or 0 by SetChildRotate.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerObj_SetChildRotate(IntPtr obj, short f_rotate, short f_self);

        #endregion

        #region P/Invoke - Object Creation (Absolute Coordinates)

        /// <summary>
        /// The absolute creation functions share a tail of id, order, owner, color pointer and
        /// show/select flags, and return the created object as a pointer. MakePoint adds ext and sz
        /// between owner and oc. Because Cdecl passes arguments purely by position, the managed
        /// parameter order must match the native prototype exactly; a swapped pair of same-typed
        /// arguments compiles and fails silently.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakePoint(
            LayerHandle layer, double lon, double lat, uint id, int order, uint owner,
            short ext, float sz, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// The _BearingDistance functions put the owner id right after the layer and take a unit
        /// code; they drop the owner slot from the tail and carry no f_select flag, only f_show.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakePoint_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, short unit,
            uint id, int order, short ext, float sz, IntPtr oc, short f_show);

        /// <summary>
        /// Two endpoints as separate longitude/latitude doubles, passed by MakeLine in the order
        /// given without reordering.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeLine(
            LayerHandle layer, double lon1, double lat1, double lon2, double lat2,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// A single bearing/distance pair plus unit positions this line relative to owner.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeLine_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Takes two bearing/distance pairs that share one unit code.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeLine_BearingDistance2(
            LayerHandle layer, uint owner, double bearing1, double dist1, double bearing2, double dist2, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Joins two existing objects by their ids; besides them it takes only the new id, the
        /// color pointer and a show flag, with no order, unit or f_select.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeLine_OwnerTarget(
            LayerHandle layer, uint owner, uint target,
            uint id, IntPtr oc, short f_show);

        /// <summary>
        /// Takes an owner id plus an absolute longitude/latitude, and unlike the bearing-distance
        /// forms keeps both order and f_select.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeLine_OwnerPosition(
            LayerHandle layer, uint owner, double lon, double lat,
            uint id, int order, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// The rectangle comes as left, top, right and bottom doubles followed by a float rotation.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeRectangle(
            LayerHandle layer, double l, double t, double r, double b, float rot,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// The rectangle is expressed as two bearing/distance pairs, the lt_ and rb_ pairs, from
        /// owner, followed by unit and then rotation.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeRectangle_BearingDistance(
            LayerHandle layer, uint owner, double lt_bearing, double lt_dist, double rb_bearing, double rb_dist, short unit, float rot,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Centre plus a double radius and a unit code.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeCircle(
            LayerHandle layer, double lon, double lat, double rad, short unit,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// The radius is a float here while bearing and distance are doubles; the wrapper's
        /// parameter types follow the same split.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeCircle_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, float radius, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// In the absolute ellipse the radii are doubles and rotation is placed before unit.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeEllipse(
            LayerHandle layer, double lon, double lat, double rad_w, double rad_h, float rot, short unit,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// The arc adds float start and sweep angles between the radii and rotation, with unit
        /// after rotation.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeArc(
            LayerHandle layer, double lon, double lat, double rad_w, double rad_h, float start, float sweep, float rot, short unit,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// In this bearing-distance arc the unit comes before rot, the reverse of the absolute arc;
        /// the wrapper passes arguments in exactly this order.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeArc_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, float rad_w, float rad_h, float start, float sweep, short unit, float rot,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// The sector takes one float radius with start and sweep angles and no rotation.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeSector(
            LayerHandle layer, double lon, double lat, float radius, float start, float sweep, short unit,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// Relative sector: bearing and distance from owner, then radius, the two angles and unit.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeSector_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, float radius, float start, float sweep, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Imported after the sector functions but paired with MakeEllipseBearingDistance; unit
        /// precedes rot here, as in the bearing-distance arc.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeEllipse_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, float rad_w, float rad_h, short unit, float rot,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// The text is marshalled as a null-terminated UTF-8 string because of LPUTF8Str, which
        /// overrides CharSet.Ansi for that parameter. text_color is a plain uint value, separate
        /// from the oc color pointer, so a text object receives both.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeText(
            LayerHandle layer, [MarshalAs(UnmanagedType.LPUTF8Str)] string text, double lon, double lat,
            uint id, int order, uint owner, short text_type, short text_pos, short text_size, uint text_color, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// Text placed by bearing and distance from owner; the string and the four text settings
        /// come before the id/order tail.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeText_BearingDistance(
            LayerHandle layer, uint owner, [MarshalAs(UnmanagedType.LPUTF8Str)] string text, double bearing, double dist, short unit, short text_type, short text_pos, short text_size, uint text_color,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Offset form of the text creator: off_x and off_y stand where bearing and distance sit in
        /// the previous import, with the same unit slot.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeText_Offset(
            LayerHandle layer, uint owner, [MarshalAs(UnmanagedType.LPUTF8Str)] string text, double off_x, double off_y, short unit, short text_type, short text_pos, short text_size, uint text_color,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Polygon vertices go as a PointD array plus an explicit count; the array reaches native
        /// code as a pointer, so count is the only length the native side receives.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakePoly(
            LayerHandle layer,
            PointD[] points,
            uint count,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// Vertices as BearingDistance entries relative to owner; that managed struct's layout has
        /// to line up with what the native side reads for each element.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakePoly_BearingDistance(
            LayerHandle layer,
            uint owner,
            BearingDistance[] bearingDistances,
            uint count,
            short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Same argument shape as the polygon import, for a curve through the given points.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeCurve(
            LayerHandle layer,
            PointD[] points,
            uint count,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// The bearing/distance entries travel as PointD values, and MakeCurveBearingDistance takes
        /// a PointD array to match.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeCurve_BearingDistance(
            LayerHandle layer,
            uint owner,
            PointD[] bearingDistances,
            uint count,
            short unit,
            uint id, int order, IntPtr oc, short f_show);

        #endregion

        #region P/Invoke - Object Creation (Offset)

        /// <summary>
        /// The offset creation functions position relative to owner by off_x/off_y and unit instead
        /// of bearing and distance; like the bearing forms, they carry no owner slot in the tail
        /// and no f_select.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakePoint_Offset(
            LayerHandle layer, uint owner,
            double off_x, double off_y, short unit,
            uint id, int order,
            short ext, float sz, IntPtr oc, short f_show);

        /// <summary>
        /// Both endpoints are given as offsets from owner under one unit.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeLine_Offset(
            LayerHandle layer, uint owner,
            double off_x1, double off_y1, double off_x2, double off_y2, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Rectangle edges as four offsets, followed by unit and rotation.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeRectangle_Offset(
            LayerHandle layer, uint owner,
            double off_l, double off_t, double off_r, double off_b, short unit, float rot,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Circle centre as an offset, with a float radius.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeCircle_Offset(
            LayerHandle layer, uint owner,
            double off_x, double off_y, float radius, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Ellipse offset form; unit precedes rot, as in the bearing-distance ellipse.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeEllipse_Offset(
            LayerHandle layer, uint owner,
            double off_x, double off_y, float rad_w, float rad_h, short unit, float rot,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Arc offset form: offsets, radii, the two angles, then unit, then rotation.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeArc_Offset(
            LayerHandle layer, uint owner,
            double off_x, double off_y, float rad_w, float rad_h, float start, float sweep, short unit, float rot,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Sector offset form, with no rotation argument.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeSector_Offset(
            LayerHandle layer, uint owner,
            double off_x, double off_y, float radius, float start, float sweep, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Polygon vertices as PointD offsets from owner, with a count and one shared unit.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakePoly_Offset(
            LayerHandle layer, uint owner,
            PointD[] offsets,
            uint count,
            short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Curve counterpart of the offset polygon, with the same arguments.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeCurve_Offset(
            LayerHandle layer, uint owner,
            PointD[] offsets,
            uint count,
            short unit,
            uint id, int order, IntPtr oc, short f_show);

        #endregion

        #region P/Invoke - Sector2 and Donut

        /// <summary>
        /// Sector2 takes an inner and an outer radius along with start and sweep angles, in the
        /// same three placement styles as the other shapes: absolute, bearing-distance and offset.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeSector2(
            LayerHandle layer, double lon, double lat, float rad_i, float rad_o, float start, float sweep, short unit,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// Sector2 placed by bearing and distance from owner, without the f_select flag.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeSector2_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, float rad_i, float rad_o, float start, float sweep, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Sector2 placed by offsets from owner, without the f_select flag.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeSector2_Offset(
            LayerHandle layer, uint owner,
            double off_x, double off_y, float rad_i, float rad_o, float start, float sweep, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// The donut's arguments are those of Sector2 without start and sweep: centre, inner and
        /// outer radius, and unit.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeDonut(
            LayerHandle layer, double lon, double lat, float rad_i, float rad_o, short unit,
            uint id, int order, uint owner, IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// Donut placed by bearing and distance from owner.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeDonut_BearingDistance(
            LayerHandle layer, uint owner, double bearing, double dist, float rad_i, float rad_o, short unit,
            uint id, int order, IntPtr oc, short f_show);

        /// <summary>
        /// Donut placed by offsets from owner.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeDonut_Offset(
            LayerHandle layer, uint owner,
            double off_x, double off_y, float rad_i, float rad_o, short unit,
            uint id, int order, IntPtr oc, short f_show);

        #endregion

        #region P/Invoke - Image Objects

        /// <summary>
        /// The image functions take a file path string, marshalled as UTF-8, and have no oc color
        /// argument; cx and cy are int sizes.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeImage(
            LayerHandle layer,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string image,
            double lon, double lat,
            int cx, int cy,
            uint id, int order, uint owner,
            short f_show, short f_select);

        /// <summary>
        /// Image placed by a left, top, right, bottom rectangle instead of a point plus cx and cy.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeImage_Rect(
            LayerHandle layer,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string image,
            double l, double t, double r, double b,
            uint id, int order, uint owner,
            short f_show, short f_select);

        /// <summary>
        /// Rectangle image whose corners are two bearing/distance pairs from owner.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeImage_RectBearingDistance(
            LayerHandle layer, uint owner,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string image,
            double lt_bearing, double lt_dist, double rb_bearing, double rb_dist, short unit,
            uint id, int order, short f_show);

        /// <summary>
        /// Rectangle image whose edges are four offsets from owner.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeImage_RectOffset(
            LayerHandle layer, uint owner,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string image,
            double off_l, double off_t, double off_r, double off_b, short unit,
            uint id, int order, short f_show);

        /// <summary>
        /// Point-placed image by bearing and distance, with unit before cx and cy.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeImage_BearingDistance(
            LayerHandle layer, uint owner,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string image,
            double bearing, double dist, short unit, int cx, int cy,
            uint id, int order, short f_show);

        /// <summary>
        /// Point-placed image by offsets, in the same argument order as the bearing form.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeImage_Offset(
            LayerHandle layer, uint owner,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string image,
            double off_x, double off_y, short unit, int cx, int cy,
            uint id, int order, short f_show);

        /// <summary>
        /// The stream functions take raw image bytes instead of a path. A byte array is pinned and
        /// passed as a pointer to its first element, and its length is not among the arguments, so
        /// width, height and imgtype are what describe the bytes to the native side.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeStream(
            LayerHandle layer,
            byte[] image,
            int width, int height, double lon, double lat, short imgtype, int cx, int cy,
            uint id, int order, uint owner, short f_show, short f_select);

        /// <summary>
        /// Stream image by bearing and distance from owner; unit comes before imgtype.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeStream_BearingDistance(
            LayerHandle layer, uint owner,
            byte[] image,
            int width, int height, double bearing, double dist, short unit, short imgtype, int cx, int cy,
            uint id, int order, short f_show);

        /// <summary>
        /// Stream image by offsets from owner, in the same order as the bearing form.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeStream_Offset(
            LayerHandle layer, uint owner,
            byte[] image,
            int width, int height, double off_x, double off_y, short unit, short imgtype, int cx, int cy,
            uint id, int order, short f_show);

        #endregion

        #region P/Invoke - Functional Objects

        /// <summary>
        /// The label takes owner, the UTF-8 text and an int index where the other creators take a
        /// new object id, then order and the text settings.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeLabel(
            LayerHandle layer, uint owner, [MarshalAs(UnmanagedType.LPUTF8Str)] string label,
            int index, int order, short type, short pos, short tsz, uint tcolor,
            IntPtr oc, short f_show);

        /// <summary>
        /// The ownship creator takes a symbol name plus speed, course and heading floats and the
        /// cx/cy size, with no owner, order or color pointer.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeOwnship(
            LayerHandle layer, [MarshalAs(UnmanagedType.LPUTF8Str)] string sym,
            double lon, double lat, float speed, float course, float heading,
            int cx, int cy, uint id, short f_show, short f_select);

        /// <summary>
        /// The symbol creator has the ownship signature with an extra ttype short after the
        /// position.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeSymbol(
            LayerHandle layer, [MarshalAs(UnmanagedType.LPUTF8Str)] string sym,
            double lon, double lat, short ttype, float speed, float course, float heading,
            int cx, int cy, uint id, short f_show, short f_select);

        /// <summary>
        /// Track positions go as two parallel double arrays sharing one count; lons[i] and lats[i]
        /// form point i, so both arrays must be at least count long.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeTrack(
            LayerHandle layer,
            double[] lons,
            double[] lats,
            uint count,
            uint id, uint owner, IntPtr oc,
            short h_gap, short f_line, short f_text, short f_show, short f_select);

        /// <summary>
        /// text is a single byte, not a string; the wrappers narrow a char into it.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeBearingTrack(
            LayerHandle layer, double bearing, byte text, float radius, short unit,
            uint id, short tsz, uint tcolor,
            IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// Owner form of the bearing track, inserting the owner id right after the layer.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeBearingTrack_Owner(
            LayerHandle layer, uint owner, double bearing, byte text, float radius, short unit,
            uint id, short tsz, uint tcolor,
            IntPtr oc, short f_show, short f_select);

        /// <summary>
        /// Position form adds longitude/latitude, an ext code after id, and an int ext_sz as the
        /// very last argument.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeBearingTrack_Position(
            LayerHandle layer, double lon, double lat, double bearing, byte text, float radius, short unit,
            uint id, short ext, short tsz, uint tcolor,
            IntPtr oc, short f_show, short f_select, int ext_sz);

        /// <summary>
        /// The bearing symbol functions end with maxrange and unit after the flags, unlike the
        /// other creators, where unit sits in the middle.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeBearingSymbol(
            LayerHandle layer, double bearing, [MarshalAs(UnmanagedType.LPUTF8Str)] string sym, short ttype, float speed, float course, float heading,
            int cx, int cy, uint id,
            IntPtr oc, short f_show, short f_select, double maxrange, short unit);

        /// <summary>
        /// Owner form of the bearing symbol, with the owner id after the layer.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeBearingSymbol_Owner(
            LayerHandle layer, uint owner, double bearing, [MarshalAs(UnmanagedType.LPUTF8Str)] string sym, short ttype, float speed, float course, float heading,
            int cx, int cy, uint id,
            IntPtr oc, short f_show, short f_select, double maxrange, short unit);

        /// <summary>
        /// Position form of the bearing symbol: ext follows id, and ext_sz comes after the flags
        /// and before maxrange and unit.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerObj_MakeBearingSymbol_Position(
            LayerHandle layer, double lon, double lat, double bearing, [MarshalAs(UnmanagedType.LPUTF8Str)] string sym, short ttype, float speed, float course, float heading,
            int cx, int cy, uint id, short ext,
            IntPtr oc, short f_show, short f_select, int ext_sz, double maxrange, short unit);

        #endregion

        #region Public Wrapper Methods - Object Attributes (IEncLayerObj)

        /// <summary>
        /// Checks the handle, then returns the native type code as is; no mapping from the short to
        /// any enum happens here.
        /// </summary>
        public static short GetObjectType(LayerHandle layer, uint id)
        {
            // A null handle and a non-null but invalid one both raise ArgumentNullException, which
            // derives from ArgumentException; the same guard opens each layer-handle wrapper
            // below, directly or through the overload it forwards to.
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The lambda closes over layer and id, and the name string is the label ExecuteSafe
            // receives for this call; each wrapper below passes its own method name the same way.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_Type(layer, id),
                "GetObjectType");
        }

        #endregion

        #region Public Wrapper Methods - Color/Appearance

        /// <summary>
        /// 색상 설정
        /// </summary>
        public static bool SetColor(LayerHandle layer, uint id, IntPtr colorInfo)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Any positive native status means success; a zero or negative status gives false. For
            // example, a return of 1 yields true and 0 yields false.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetColor(layer, id, colorInfo),
                "SetColor") > 0;
        }

        /// <summary>
        /// 색상 조회
        /// </summary>
        public static bool GetColor(LayerHandle layer, uint id, out ColorInfo colorInfo)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // colorInfo is given a default first so the out parameter is definitely assigned
            // before the call.
            colorInfo = default(ColorInfo);
            // A lambda cannot capture an out parameter, so the native call writes into this local
            // and the value is copied to colorInfo after the call returns.
            ColorInfo outColorInfo = default(ColorInfo);
            bool result = PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_GetColor(layer, id, out outColorInfo),
                "GetColor") > 0;

            // The copy happens whether or not the call succeeded, so on failure colorInfo holds
            // whatever the local holds, starting from the default struct.
            colorInfo = outColorInfo;
            return result;
        }

        #endregion

        #region Public Wrapper Methods - Geometry

        /// <summary>
        /// Returns the raw point count; GetTopo reads 0 as no geometry.
        /// </summary>
        public static uint GetTopoSize(LayerHandle layer, uint id)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_GetTopoSize(layer, id),
                "GetTopoSize");
        }

        /// <summary>
        /// The id arrives as a ulong but the native function takes a uint, so the cast keeps only
        /// the low 32 bits in the default unchecked context; for example, 4294967297 is sent as 1.
        /// </summary>
        public static bool SetTopo(LayerHandle layer, ulong id, PointD[] points)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty array is refused with ArgumentException before any native call, so
            // the native side always receives at least one point from this method.
            if (points == null || points.Length == 0) throw new ArgumentException("Points array is empty", nameof(points));

            // points.Length becomes the count, so the array and its count cannot disagree.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetTopo(layer, (uint)id, points, (uint)points.Length),
                "SetTopo") > 0;
        }

        /// <summary>
        /// Reads geometry in two native calls: the size first, then the data into a buffer of
        /// exactly that size.
        /// </summary>
        public static PointD[] GetTopo(LayerHandle layer, ulong id)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // GetTopoSize repeats the handle check and makes its own ExecuteSafe call; the id is
            // narrowed to uint the same way as in SetTopo.
            uint count = GetTopoSize(layer, (uint)id);
            // No points yields null rather than an empty array, so callers have to test for null.
            if (count == 0) return null;

            // For a count of 4 this allocates four PointD slots and passes 4 as the buffer length.
            PointD[] points = new PointD[count];
            // points is captured by the lambda, and the [Out] marshalling writes the results into
            // this same array.
            bool result = PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_GetTopo(layer, (uint)id, points, count),
                "GetTopo") > 0;

            // A failed read also yields null, so null covers both an object with no points and a
            // read that did not succeed.
            return result ? points : null;
        }

        #endregion

        #region Public Wrapper Methods - Value Parameters

        /// <summary>
        /// Copies the five ellipse values out through locals because a lambda cannot capture out
        /// parameters; the id is narrowed to uint as in GetTopo.
        /// </summary>
        public static bool GetValueEllipse(LayerHandle layer, ulong id, out double lon, out double lat, out float radW, out float radH, out float rotation)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The out parameters are zeroed first and then overwritten from the locals once the
            // native call returns.
            lon = 0;
            lat = 0;
            radW = 0;
            radH = 0;
            rotation = 0;

            // These locals are what the lambda captures; the native call writes into them by
            // reference.
            double outLon = 0;
            double outLat = 0;
            float outRadW = 0;
            float outRadH = 0;
            float outRot = 0;

            // A positive status means success; the values are copied out either way, so check the
            // returned bool before using them.
            bool result = PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_GetValueEllipse(layer, (uint)id, out outLon, out outLat, out outRadW, out outRadH, out outRot),
                "GetValueEllipse") > 0;

            lon = outLon;
            lat = outLat;
            radW = outRadW;
            radH = outRadH;
            rotation = outRot;

            return result;
        }

        /// <summary>
        /// Same local-then-copy pattern as GetValueEllipse, for seven arc values: centre, two
        /// radii, start, sweep and rotation.
        /// </summary>
        public static bool GetValueArc(LayerHandle layer, ulong id, out double lon, out double lat, out float radW, out float radH, out float start, out float sweep, out float rotation)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            lon = 0;
            lat = 0;
            radW = 0;
            radH = 0;
            start = 0;
            sweep = 0;
            rotation = 0;

            // Locals for the lambda to capture, one per native out argument, in the native
            // argument order.
            double outLon = 0;
            double outLat = 0;
            float outRadW = 0;
            float outRadH = 0;
            float outStart = 0;
            float outSweep = 0;
            float outRot = 0;

            // A status of 1 returns true with the seven values copied; a status of 0 returns
            // false, but the locals are still copied out.
            bool result = PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_GetValueArc(layer, (uint)id, out outLon, out outLat, out outRadW, out outRadH, out outStart, out outSweep, out outRot),
                "GetValueArc") > 0;

            lon = outLon;
            lat = outLat;
            radW = outRadW;
            radH = outRadH;
            start = outStart;
            sweep = outSweep;
            rotation = outRot;

            return result;
        }

        /// <summary>
        /// Donut reader: six values, following the same zero, call, copy sequence as the ellipse
        /// and arc readers.
        /// </summary>
        public static bool GetValueDonut(LayerHandle layer, ulong id, out double lon, out double lat, out float radInner, out float radOuter, out float start, out float sweep)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            lon = 0;
            lat = 0;
            radInner = 0;
            radOuter = 0;
            start = 0;
            sweep = 0;

            // Locals mirroring the six out parameters so the lambda can capture them.
            double outLon = 0;
            double outLat = 0;
            float outRadIn = 0;
            float outRadOut = 0;
            float outStart = 0;
            float outSweep = 0;

            // The inner radius comes before the outer one, matching the native out order.
            bool result = PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_GetValueDonut(layer, (uint)id, out outLon, out outLat, out outRadIn, out outRadOut, out outStart, out outSweep),
                "GetValueDonut") > 0;

            lon = outLon;
            lat = outLat;
            radInner = outRadIn;
            radOuter = outRadOut;
            start = outStart;
            sweep = outSweep;

            return result;
        }

        #endregion

        #region Public Wrapper Methods - Specific Settings

        /// <summary>
        /// Works on a raw object pointer, the nint a Make method returns, rather than on a layer
        /// handle and id. unit defaults to 0 and both sides are shown by default.
        /// </summary>
        public static bool SetLineOffset(
            IntPtr obj,
            double distanceLeft,
            double distanceRight,
            ColorInfoHandle leftColorHandle,
            ColorInfoHandle rightColorHandle,
            short unit = 0,
            bool showLeft = true,
            bool showRight = true)
        {
            // Only IntPtr.Zero is refused; any other pointer value goes to native code as given.
            // The same check opens each pointer-based method below.
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            // The handles are converted with an explicit (IntPtr) cast and a null handle becomes
            // IntPtr.Zero; booleans become 1 or 0, so showLeft true with showRight false sends 1
            // and 0.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetLineOffset(
                    obj,
                    distanceLeft,
                    distanceRight,
                    leftColorHandle != null ? (IntPtr)leftColorHandle : IntPtr.Zero,
                    rightColorHandle != null ? (IntPtr)rightColorHandle : IntPtr.Zero,
                    unit,
                    (short)(showLeft ? 1 : 0),
                    (short)(showRight ? 1 : 0)),
                "SetLineOffset") > 0;
        }

        /// <summary>
        /// Returns the uint id recorded for an object pointer as the native function reports it,
        /// with no translation into a bool or an exception.
        /// </summary>
        public static uint GetMakeObjectId(IntPtr obj)
        {
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            // The pointer goes straight through; nothing here maps an id of 0 or any other value
            // to failure.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_GetMakeObjId(obj),
                "GetMakeObjectId");
        }

        /// <summary>
        /// Passes scaleMin and scaleMax through as given, without checking that the minimum is
        /// below the maximum.
        /// </summary>
        public static bool SetViewScale(IntPtr obj, double scaleMin, double scaleMax)
        {
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            // A positive native status is reported as true.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetViewScale(obj, scaleMin, scaleMax),
                "SetViewScale") > 0;
        }

        /// <summary>
        /// Four booleans become short flags in parameter order: fillArrow, startArrow, endArrow and
        /// show. For example, true, false, true, true sends 1, 0, 1, 1 after the float size.
        /// </summary>
        public static bool SetArrowLine(IntPtr obj, float size, bool fillArrow, bool startArrow, bool endArrow, bool show)
        {
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetArrowLine(obj, size, (short)(fillArrow ? 1 : 0), (short)(startArrow ? 1 : 0), (short)(endArrow ? 1 : 0), (short)(show ? 1 : 0)),
                "SetArrowLine") > 0;
        }

        /// <summary>
        /// rotatable true sends 1 and false sends 0 to the single native flag.
        /// </summary>
        public static bool SetRotate(IntPtr obj, bool rotatable)
        {
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetRotate(obj, (short)(rotatable ? 1 : 0)),
                "SetRotate") > 0;
        }

        /// <summary>
        /// The byte group goes through unchanged, so values from 0 to 255 reach native code.
        /// </summary>
        public static bool SetDisplayGroup(IntPtr obj, byte group)
        {
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetDisplayGroup(obj, group),
                "SetDisplayGroup") > 0;
        }

        /// <summary>
        /// The boolean named independent fills the native f_set flag: true sends 1, false sends 0.
        /// </summary>
        public static bool SetChildShow(IntPtr obj, bool independent)
        {
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetChildShow(obj, (short)(independent ? 1 : 0)),
                "SetChildShow") > 0;
        }

        /// <summary>
        /// rotate and self map to f_rotate and f_self in that order, each as 1 or 0.
        /// </summary>
        public static bool SetChildRotate(IntPtr obj, bool rotate, bool self)
        {
            if (obj == IntPtr.Zero) throw new ArgumentException("Invalid object pointer", nameof(obj));

            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_SetChildRotate(obj, (short)(rotate ? 1 : 0), (short)(self ? 1 : 0)),
                "SetChildRotate") > 0;
        }
        #endregion

        #region Public Wrapper Methods - Object Creation (Absolute Coordinates)

        /// <summary>
        /// 포인트 생성
        /// </summary>
        /// <returns>EncObj 포인터 (IntPtr.Zero 실패)</returns>
        public static nint MakePoint(
                                        LayerHandle layer,
                                        double lon,
                                        double lat,
                                        uint id = 0,
                                        int order = -1,
                                        uint owner = 0,
                                        short ext = 0xFF,
                                        float size = 5.0f,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            // The layer guard is the only validation; coordinates, id, order and size go to native
            // code unchecked.
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The signature's defaults pass straight through: id 0, order -1, owner 0, ext 0xFF
            // (255) and size 5.0. A null colorHandle becomes IntPtr.Zero, otherwise the handle is
            // converted to IntPtr; the nint result is whatever pointer the native function
            // returns.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakePoint(
                    layer,
                    lon,
                    lat,
                    id,
                    order,
                    owner,
                    ext,
                    size,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakePoint");
        }

        /// <summary>
        /// 포인트 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakePointBearingDistance(
                                                        LayerHandle layer,
                                                        uint ownerId,
                                                        double bearing,
                                                        double distance,
                                                        short unit = 0,
                                                        uint id = 0,
                                                        int order = -1,
                                                        short ext = 0,
                                                        float size = 5.0f,
                                                        ColorInfoHandle colorHandle = null,
                                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Unlike MakePoint, ext defaults to 0 here, and there is no selectable flag because
            // the native bearing-distance form takes none.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakePoint_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    unit,
                    id,
                    order,
                    ext,
                    size,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakePointBearingDistance");
        }

        /// <summary>
        /// 라인 생성
        /// </summary>
        public static nint MakeLine(
                                        LayerHandle layer,
                                        double lon1,
                                        double lat1,
                                        double lon2,
                                        double lat2,
                                        uint id = 0,
                                        int order = -1,
                                        uint owner = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The endpoints go in the order lon1, lat1, lon2, lat2; show and selectable each
            // become 1 or 0.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeLine(
                    layer,
                    lon1,
                    lat1,
                    lon2,
                    lat2,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeLine");
        }

        /// <summary>
        /// 라인 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeLineBearingDistance(
                                                        LayerHandle layer,
                                                        uint ownerId,
                                                        double bearing,
                                                        double distance,
                                                        short unit = 0,
                                                        uint id = 0,
                                                        int order = -1,
                                                        ColorInfoHandle colorHandle = null,
                                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // ownerId precedes bearing and distance, matching the native argument order; only the
            // show flag is sent.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeLine_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeLineBearingDistance");
        }

        /// <summary>
        /// 라인 생성 - 소유선박 ~ 목표 연결
        /// </summary>
        public static nint MakeLineOwnerTarget(
                                                    LayerHandle layer,
                                                    uint ownerId,
                                                    uint targetId,
                                                    uint id = 0,
                                                    ColorInfoHandle colorHandle = null,
                                                    bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Only the new id, the color and show accompany the two object ids; this form has no
            // order argument.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeLine_OwnerTarget(
                    layer,
                    ownerId,
                    targetId,
                    id,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeLineOwnerTarget");
        }

        /// <summary>
        /// 라인 생성 - 소유선박 ~ 위치 연결
        /// </summary>
        public static nint MakeLineOwnerPosition(
                                                    LayerHandle layer,
                                                    uint ownerId,
                                                    double lon,
                                                    double lat,
                                                    uint id = 0,
                                                    int order = -1,
                                                    ColorInfoHandle colorHandle = null,
                                                    bool show = true,
                                                    bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // ownerId and an absolute longitude/latitude go together; among the owner-relative
            // line creators this is the one that still carries selectable.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeLine_OwnerPosition(
                    layer,
                    ownerId,
                    lon,
                    lat,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeLineOwnerPosition");
        }

        /// <summary>
        /// 라인 생성 - 소유선박 기준 방위거리 2개
        /// </summary>
        public static nint MakeLineBearingDistance2(
                                                        LayerHandle layer,
                                                        uint ownerId,
                                                        double bearing1,
                                                        double distance1,
                                                        double bearing2,
                                                        double distance2,
                                                        short unit = 0,
                                                        uint id = 0,
                                                        int order = -1,
                                                        ColorInfoHandle colorHandle = null,
                                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Both bearing/distance pairs share one unit and are sent in the order bearing1,
            // distance1, bearing2, distance2.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeLine_BearingDistance2(
                    layer,
                    ownerId,
                    bearing1,
                    distance1,
                    bearing2,
                    distance2,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeLineBearingDistance2");
        }

        /// <summary>
        /// 사각형 생성
        /// </summary>
        public static nint MakeRectangle(
                                            LayerHandle layer,
                                            double left,
                                            double top,
                                            double right,
                                            double bottom,
                                            float rotation = 0,
                                            uint id = 0,
                                            int order = -1,
                                            uint owner = 0,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true,
                                            bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // left, top, right and bottom pass through in that order without being normalised, so
            // a left greater than right reaches native code as is. The RectD overload forwards
            // here with rect.Left, rect.Top, rect.Right and rect.Bottom.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeRectangle(
                    layer,
                    left,
                    top,
                    right,
                    bottom,
                    rotation,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeRectangle");
        }

        /// <summary>
        /// 사각형 생성 - RectD 구조체 사용
        /// </summary>
        public static nint MakeRectangle(
                                            LayerHandle layer,
                                            RectD rect,
                                            float rotation = 0,
                                            uint id = 0,
                                            int order = -1,
                                            uint owner = 0,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true,
                                            bool selectable = true)
           => MakeRectangle(layer, rect.Left, rect.Top, rect.Right, rect.Bottom, rotation, id, order, owner, colorHandle, show, selectable);

        /// <summary>
        /// 사각형 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeRectangleBearingDistance(
                                                            LayerHandle layer,
                                                            uint ownerId,
                                                            double ltBearing,
                                                            double ltDistance,
                                                            double rbBearing,
                                                            double rbDistance,
                                                            short unit = 0,
                                                            float rotation = 0,
                                                            uint id = 0,
                                                            int order = -1,
                                                            ColorInfoHandle colorHandle = null,
                                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The lt and rb pairs are passed before unit and rotation, the order the native
            // prototype expects.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeRectangle_BearingDistance(
                    layer,
                    ownerId,
                    ltBearing,
                    ltDistance,
                    rbBearing,
                    rbDistance,
                    unit,
                    rotation,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeRectangleBearingDistance");
        }

        /// <summary>
        /// 원 생성
        /// </summary>
        public static nint MakeCircle(
                                            LayerHandle layer,
                                            double lon,
                                            double lat,
                                            double radius,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            uint owner = 0,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true,
                                            bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // radius is a double in this absolute form, unlike the float radius of the
            // bearing-distance and offset circle creators.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeCircle(
                    layer,
                    lon,
                    lat,
                    radius,
                    unit,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeCircle");
        }

        /// <summary>
        /// 원 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeCircleBearingDistance(
                                                        LayerHandle layer,
                                                        uint ownerId,
                                                        double bearing,
                                                        double distance,
                                                        float radius,
                                                        short unit = 0,
                                                        uint id = 0,
                                                        int order = -1,
                                                        ColorInfoHandle colorHandle = null,
                                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The float radius sits after bearing and distance and before unit.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeCircle_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    radius,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeCircleBearingDistance");
        }

        /// <summary>
        /// 타원 생성
        /// </summary>
        public static nint MakeEllipse(
                                            LayerHandle layer,
                                            double lon,
                                            double lat,
                                            double radiusW,
                                            double radiusH,
                                            float rotation = 0,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            uint owner = 0,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true,
                                            bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // rotation precedes unit in this call, while the bearing-distance and offset ellipse
            // creators put unit first.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeEllipse(
                    layer,
                    lon,
                    lat,
                    radiusW,
                    radiusH,
                    rotation,
                    unit,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeEllipse");
        }

        /// <summary>
        /// 호(arc) 생성
        /// </summary>
        public static nint MakeArc(
                                        LayerHandle layer,
                                        double lon,
                                        double lat,
                                        double radiusW,
                                        double radiusH,
                                        float startAngle,
                                        float sweepAngle,
                                        float rotation = 0,
                                        short unit = 0,
                                        uint id = 0,
                                        int order = -1,
                                        uint owner = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // startAngle and sweepAngle precede rotation and unit; the angles are floats while the
            // centre and radii are doubles.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeArc(
                    layer,
                    lon,
                    lat,
                    radiusW,
                    radiusH,
                    startAngle,
                    sweepAngle,
                    rotation,
                    unit,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeArc");
        }

        /// <summary>
        /// 호(arc) 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeArcBearingDistance(
                                                    LayerHandle layer,
                                                    uint ownerId,
                                                    double bearing,
                                                    double distance,
                                                    float radiusW,
                                                    float radiusH,
                                                    float startAngle,
                                                    float sweepAngle,
                                                    short unit = 0,
                                                    float rotation = 0,
                                                    uint id = 0,
                                                    int order = -1,
                                                    ColorInfoHandle colorHandle = null,
                                                    bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // unit goes before rotation here, following the native bearing-distance arc order,
            // which is the reverse of MakeArc.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeArc_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    radiusW,
                    radiusH,
                    startAngle,
                    sweepAngle,
                    unit,
                    rotation,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeArcBearingDistance");
        }

        /// <summary>
        /// 부채꼴(sector) 생성
        /// </summary>
        public static nint MakeSector(
                                        LayerHandle layer,
                                        double lon,
                                        double lat,
                                        float radius,
                                        float startAngle,
                                        float sweepAngle,
                                        short unit = 0,
                                        uint id = 0,
                                        int order = -1,
                                        uint owner = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The sector passes a single float radius with its two angles and no rotation.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeSector(
                    layer,
                    lon,
                    lat,
                    radius,
                    startAngle,
                    sweepAngle,
                    unit,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeSector");
        }

        /// <summary>
        /// 부채꼴(sector) 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeSectorBearingDistance(
                                                    LayerHandle layer,
                                                    uint ownerId,
                                                    double bearing,
                                                    double distance,
                                                    float radius,
                                                    float startAngle,
                                                    float sweepAngle,
                                                    short unit = 0,
                                                    uint id = 0,
                                                    int order = -1,
                                                    ColorInfoHandle colorHandle = null,
                                                    bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Sector placed relative to ownerId; as in the other bearing-distance creators, only
            // show is sent and no selectable flag exists.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeSector_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    radius,
                    startAngle,
                    sweepAngle,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeSectorBearingDistance");
        }

        /// <summary>
        /// 타원 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeEllipseBearingDistance(
                                                    LayerHandle layer,
                                                    uint ownerId,
                                                    double bearing,
                                                    double distance,
                                                    float radiusW,
                                                    float radiusH,
                                                    short unit = 0,
                                                    float rotation = 0,
                                                    uint id = 0,
                                                    int order = -1,
                                                    ColorInfoHandle colorHandle = null,
                                                    bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // As in the bearing-distance arc, unit precedes rotation in this call.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeEllipse_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    radiusW,
                    radiusH,
                    unit,
                    rotation,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeEllipseBearingDistance");
        }

        /// <summary>
        /// 텍스트 생성
        /// </summary>
        public static nint MakeText(
                                        LayerHandle layer,
                                        string text,
                                        double lon,
                                        double lat,
                                        uint id = 0,
                                        int order = -1,
                                        uint owner = 0,
                                        short textType = 0,
                                        short textPos = 0,
                                        short textSize = 0,
                                        uint textColor = ColorConstants.DEFAULT_TEXT_COLOR,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // text goes to native code as UTF-8 with a terminating null. textColor defaults to
            // ColorConstants.DEFAULT_TEXT_COLOR while colorHandle defaults to null, so the two
            // color inputs are set independently.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeText(
                    layer,
                    text,
                    lon,
                    lat,
                    id,
                    order,
                    owner,
                    textType,
                    textPos,
                    textSize,
                    textColor,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeText");
        }

        /// <summary>
        /// 텍스트 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeTextBearingDistance(
                                                        LayerHandle layer,
                                                        uint ownerId,
                                                        string text,
                                                        double bearing,
                                                        double distance,
                                                        short unit = 0,
                                                        short textType = 0,
                                                        short textPos = 0,
                                                        short textSize = 0,
                                                        uint textColor = ColorConstants.DEFAULT_TEXT_COLOR,
                                                        uint id = 0,
                                                        int order = -1,
                                                        ColorInfoHandle colorHandle = null,
                                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The string comes right after ownerId, ahead of bearing and distance, matching the
            // native order.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeText_BearingDistance(
                    layer,
                    ownerId,
                    text,
                    bearing,
                    distance,
                    unit,
                    textType,
                    textPos,
                    textSize,
                    textColor,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeTextBearingDistance");
        }

        /// <summary>
        /// 텍스트 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeTextOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            string text,
                                            double offsetX,
                                            double offsetY,
                                            short unit = 0,
                                            short textType = 0,
                                            short textPos = 0,
                                            short textSize = 0,
                                            uint textColor = ColorConstants.DEFAULT_TEXT_COLOR,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // offsetX and offsetY stand where bearing and distance sit in MakeTextBearingDistance;
            // the other arguments follow the same order.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeText_Offset(
                    layer,
                    ownerId,
                    text,
                    offsetX,
                    offsetY,
                    unit,
                    textType,
                    textPos,
                    textSize,
                    textColor,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeTextOffset");
        }

        /// <summary>
        /// 폴리곤 생성
        /// </summary>
        public static nint MakePoly(
                                        LayerHandle layer,
                                        PointD[] points,
                                        uint id = 0,
                                        int order = -1,
                                        uint owner = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // Both a null and an empty array raise ArgumentNullException here, while SetTopo
            // raises ArgumentException for the same inputs.
            if (points == null || points.Length == 0) throw new ArgumentNullException(nameof(points));

            // points.Length is cast to uint as the native count, so a three-vertex array sends
            // count 3.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakePoly(
                    layer,
                    points,
                    (uint)points.Length,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakePoly");
        }

        /// <summary>
        /// 폴리곤 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakePolyBearingDistance(
                                                        LayerHandle layer,
                                                        uint ownerId,
                                                        BearingDistance[] bearingDistances,
                                                        short unit = 0,
                                                        uint id = 0,
                                                        int order = -1,
                                                        ColorInfoHandle colorHandle = null,
                                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty list is refused before the call, again with ArgumentNullException.
            if (bearingDistances == null || bearingDistances.Length == 0) throw new ArgumentNullException(nameof(bearingDistances));

            // The BearingDistance array and its own length go together, so the count never exceeds
            // the entries passed.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakePoly_BearingDistance(
                    layer,
                    ownerId,
                    bearingDistances,
                    (uint)bearingDistances.Length,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakePolyBearingDistance");
        }

        /// <summary>
        /// 곡선 생성
        /// </summary>
        public static nint MakeCurve(
                                        LayerHandle layer,
                                        PointD[] points,
                                        uint id = 0,
                                        int order = -1,
                                        uint owner = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // Same null-or-empty rule as MakePoly.
            if (points == null || points.Length == 0) throw new ArgumentNullException(nameof(points));

            // The vertex array and its length are passed together, exactly as for the polygon.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeCurve(
                    layer,
                    points,
                    (uint)points.Length,
                    id,
                    order,
                    owner,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeCurve");
        }

        /// <summary>
        /// 곡선 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeCurveBearingDistance(
                                                        LayerHandle layer,
                                                        uint ownerId,
                                                        PointD[] bearingDistances,
                                                        short unit = 0,
                                                        uint id = 0,
                                                        int order = -1,
                                                        ColorInfoHandle colorHandle = null,
                                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty list is refused before the native call.
            if (bearingDistances == null || bearingDistances.Length == 0) throw new ArgumentNullException(nameof(bearingDistances));

            // Each PointD in bearingDistances is handed to native code as one entry, with the
            // array length as the count.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeCurve_BearingDistance(
                    layer,
                    ownerId,
                    bearingDistances,
                    (uint)bearingDistances.Length,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeCurveBearingDistance");
        }

        #endregion

        #region Public Wrapper Methods - Object Creation (Offset)

        /// <summary>
        /// 포인트 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakePointOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX,
                                            double offsetY,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            short ext = 0,
                                            float size = 5.0f,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // ext defaults to 0 and size to 5.0, the same defaults as MakePointBearingDistance and
            // unlike MakePoint's 0xFF.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakePoint_Offset(
                    layer,
                    ownerId,
                    offsetX,
                    offsetY,
                    unit,
                    id,
                    order,
                    ext,
                    size,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakePointOffset");
        }

        /// <summary>
        /// 라인 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeLineOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX1,
                                            double offsetY1,
                                            double offsetX2,
                                            double offsetY2,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Both endpoints are offsets from the owner, passed as x1, y1, x2, y2 under one unit.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeLine_Offset(
                    layer,
                    ownerId,
                    offsetX1,
                    offsetY1,
                    offsetX2,
                    offsetY2,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeLineOffset");
        }

        /// <summary>
        /// 사각형 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeRectangleOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetLeft,
                                            double offsetTop,
                                            double offsetRight,
                                            double offsetBottom,
                                            short unit = 0,
                                            float rotation = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // The four edge offsets are followed by unit and then rotation; the RectD overload
            // forwards here with offset.Left, offset.Top, offset.Right and offset.Bottom.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeRectangle_Offset(
                    layer,
                    ownerId,
                    offsetLeft,
                    offsetTop,
                    offsetRight,
                    offsetBottom,
                    unit,
                    rotation,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeRectangleOffset");
        }

        /// <summary>
        /// 사각형 생성 - 오프셋으로 위치 지정 - RectD 사용
        /// </summary>
        public static nint MakeRectangleOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            RectD offset,
                                            short unit = 0,
                                            float rotation = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
           => MakeRectangleOffset(layer, ownerId, offset.Left, offset.Top, offset.Right, offset.Bottom, unit, rotation, id, order, colorHandle, show);

        /// <summary>
        /// 원 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeCircleOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX,
                                            double offsetY,
                                            float radius,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Centre offset, float radius and unit, then the shared id/order/color/show tail.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeCircle_Offset(
                    layer,
                    ownerId,
                    offsetX,
                    offsetY,
                    radius,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeCircleOffset");
        }

        /// <summary>
        /// 타원 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeEllipseOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX,
                                            double offsetY,
                                            float radiusW,
                                            float radiusH,
                                            short unit = 0,
                                            float rotation = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // unit precedes rotation, as in MakeEllipseBearingDistance.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeEllipse_Offset(
                    layer,
                    ownerId,
                    offsetX,
                    offsetY,
                    radiusW,
                    radiusH,
                    unit,
                    rotation,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeEllipseOffset");
        }

        /// <summary>
        /// 호(arc) 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeArcOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX,
                                            double offsetY,
                                            float radiusW,
                                            float radiusH,
                                            float startAngle,
                                            float sweepAngle,
                                            short unit = 0,
                                            float rotation = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Radii, then angles, then unit, then rotation, matching the native offset arc.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeArc_Offset(
                    layer,
                    ownerId,
                    offsetX,
                    offsetY,
                    radiusW,
                    radiusH,
                    startAngle,
                    sweepAngle,
                    unit,
                    rotation,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeArcOffset");
        }

        /// <summary>
        /// 부채꼴(sector) 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeSectorOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX,
                                            double offsetY,
                                            float radius,
                                            float startAngle,
                                            float sweepAngle,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Single float radius and two angles, with no rotation argument.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeSector_Offset(
                    layer,
                    ownerId,
                    offsetX,
                    offsetY,
                    radius,
                    startAngle,
                    sweepAngle,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeSectorOffset");
        }

        /// <summary>
        /// 폴리곤 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakePolyOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            PointD[] offsets,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // ThrowIfNull refuses only null; an empty array is not refused and goes to native code
            // with count 0.
            ArgumentNullException.ThrowIfNull(offsets);

            // The offsets array and its length travel together as the native array and count.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakePoly_Offset(
                    layer,
                    ownerId,
                    offsets,
                    (uint)offsets.Length,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakePolyOffset");
        }

        /// <summary>
        /// 곡선 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeCurveOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            PointD[] offsets,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // As in MakePolyOffset, only null is refused here; an empty array goes through with
            // count 0.
            ArgumentNullException.ThrowIfNull(offsets);

            // Curve offsets follow the same array-plus-count pairing as the polygon offsets.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeCurve_Offset(
                    layer,
                    ownerId,
                    offsets,
                    (uint)offsets.Length,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeCurveOffset");
        }

        #endregion

        #region Public Wrapper Methods - Sector2 and Donut

        /// <summary>
        /// 부채꼴2 생성 - 내부/외부 반경
        /// </summary>
        public static nint MakeSector2(
                                        LayerHandle layer,
                                        double lon,
                                        double lat,
                                        float radiusInner,
                                        float radiusOuter,
                                        float startAngle,
                                        float sweepAngle,
                                        short unit = 0,
                                        uint id = 0,
                                        int order = -1,
                                        uint ownerId = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // ownerId fills the native owner slot in the absolute tail, as owner does in
            // MakeSector; inner radius comes before outer.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeSector2(
                    layer,
                    lon,
                    lat,
                    radiusInner,
                    radiusOuter,
                    startAngle,
                    sweepAngle,
                    unit,
                    id,
                    order,
                    ownerId,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeSector2");
        }

        /// <summary>
        /// 부채꼴2 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeSector2BearingDistance(
                                                    LayerHandle layer,
                                                    uint ownerId,
                                                    double bearing,
                                                    double distance,
                                                    float radiusInner,
                                                    float radiusOuter,
                                                    float startAngle,
                                                    float sweepAngle,
                                                    short unit = 0,
                                                    uint id = 0,
                                                    int order = -1,
                                                    ColorInfoHandle colorHandle = null,
                                                    bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Placed by bearing and distance from ownerId, with inner and outer radius, then
            // angles, then unit.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeSector2_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    radiusInner,
                    radiusOuter,
                    startAngle,
                    sweepAngle,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeSector2BearingDistance");
        }

        /// <summary>
        /// 부채꼴2 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeSector2Offset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX,
                                            double offsetY,
                                            float radiusInner,
                                            float radiusOuter,
                                            float startAngle,
                                            float sweepAngle,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Offset form of Sector2, with the same order of radii, angles and unit as the bearing
            // form.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeSector2_Offset(
                    layer,
                    ownerId,
                    offsetX,
                    offsetY,
                    radiusInner,
                    radiusOuter,
                    startAngle,
                    sweepAngle,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeSector2Offset");
        }

        /// <summary>
        /// 도넛 생성
        /// </summary>
        public static nint MakeDonut(
                                        LayerHandle layer,
                                        double lon,
                                        double lat,
                                        float radiusInner,
                                        float radiusOuter,
                                        short unit = 0,
                                        uint id = 0,
                                        int order = -1,
                                        uint ownerId = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Inner and outer radius and unit, then the absolute tail with ownerId in the owner
            // slot.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeDonut(
                    layer,
                    lon,
                    lat,
                    radiusInner,
                    radiusOuter,
                    unit,
                    id,
                    order,
                    ownerId,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeDonut");
        }

        /// <summary>
        /// 도넛 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeDonutBearingDistance(
                                                    LayerHandle layer,
                                                    uint ownerId,
                                                    double bearing,
                                                    double distance,
                                                    float radiusInner,
                                                    float radiusOuter,
                                                    short unit = 0,
                                                    uint id = 0,
                                                    int order = -1,
                                                    ColorInfoHandle colorHandle = null,
                                                    bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Bearing and distance from ownerId precede the two radii.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeDonut_BearingDistance(
                    layer,
                    ownerId,
                    bearing,
                    distance,
                    radiusInner,
                    radiusOuter,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeDonutBearingDistance");
        }

        /// <summary>
        /// 도넛 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeDonutOffset(
                                            LayerHandle layer,
                                            uint ownerId,
                                            double offsetX,
                                            double offsetY,
                                            float radiusInner,
                                            float radiusOuter,
                                            short unit = 0,
                                            uint id = 0,
                                            int order = -1,
                                            ColorInfoHandle colorHandle = null,
                                            bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // Offsets from ownerId precede the two radii.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeDonut_Offset(
                    layer,
                    ownerId,
                    offsetX,
                    offsetY,
                    radiusInner,
                    radiusOuter,
                    unit,
                    id,
                    order,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeDonutOffset");
        }

        #endregion

        #region Public Wrapper Methods - Image Objects

        /// <summary>
        /// 이미지 생성
        /// </summary>
        public static nint MakeImage(
                                        LayerHandle layer,
                                        string imagePath,
                                        double lon,
                                        double lat,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        int order = -1,
                                        uint ownerId = 0,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // An empty path is refused as well as null; this check does not test whether the file
            // exists.
            if (string.IsNullOrEmpty(imagePath)) throw new ArgumentException("Image path cannot be null or empty", nameof(imagePath));

            // width and height default to -1 and go through unchanged as cx and cy; no color
            // argument exists for images.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeImage(
                    layer,
                    imagePath,
                    lon,
                    lat,
                    width,
                    height,
                    id,
                    order,
                    ownerId,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeImage");
        }

        /// <summary>
        /// 이미지 생성 - 사각형 영역 지정
        /// </summary>
        public static nint MakeImageRect(
                                        LayerHandle layer,
                                        string imagePath,
                                        double left,
                                        double top,
                                        double right,
                                        double bottom,
                                        uint id = 0,
                                        int order = -1,
                                        uint ownerId = 0,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // The same non-empty path rule as MakeImage.
            if (string.IsNullOrEmpty(imagePath)) throw new ArgumentException("Image path cannot be null or empty", nameof(imagePath));

            // The four rectangle values take the place of the position and size used by MakeImage.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeImage_Rect(
                    layer,
                    imagePath,
                    left,
                    top,
                    right,
                    bottom,
                    id,
                    order,
                    ownerId,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeImageRect");
        }

        /// <summary>
        /// 이미지 생성 - 사각형 영역 지정, 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeImageRectBearingDistance(
                                        LayerHandle layer,
                                        uint ownerId,
                                        string imagePath,
                                        double ltBearing,
                                        double ltDistance,
                                        double rbBearing,
                                        double rbDistance,
                                        short unit = 0,
                                        uint id = 0,
                                        int order = -1,
                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // The path has to be non-empty before the bearing-distance call.
            if (string.IsNullOrEmpty(imagePath)) throw new ArgumentException("Image path cannot be null or empty", nameof(imagePath));

            // ownerId precedes the path, and the two corner pairs precede unit, matching the
            // native order.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeImage_RectBearingDistance(
                    layer,
                    ownerId,
                    imagePath,
                    ltBearing,
                    ltDistance,
                    rbBearing,
                    rbDistance,
                    unit,
                    id,
                    order,
                    (short)(show ? 1 : 0)),
                "MakeImageRectBearingDistance");
        }

        /// <summary>
        /// 이미지 생성 - 사각형 영역 지정, 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeImageRectOffset(
                                        LayerHandle layer,
                                        uint ownerId,
                                        string imagePath,
                                        double offsetLeft,
                                        double offsetTop,
                                        double offsetRight,
                                        double offsetBottom,
                                        short unit = 0,
                                        uint id = 0,
                                        int order = -1,
                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty path is refused before the call.
            if (string.IsNullOrEmpty(imagePath)) throw new ArgumentException("Image path cannot be null or empty", nameof(imagePath));

            // Edge offsets from ownerId follow the path, then unit, id, order and show.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeImage_RectOffset(
                    layer,
                    ownerId,
                    imagePath,
                    offsetLeft,
                    offsetTop,
                    offsetRight,
                    offsetBottom,
                    unit,
                    id,
                    order,
                    (short)(show ? 1 : 0)),
                "MakeImageRectOffset");
        }

        /// <summary>
        /// 이미지 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeImageBearingDistance(
                                        LayerHandle layer,
                                        uint ownerId,
                                        string imagePath,
                                        double bearing,
                                        double distance,
                                        short unit = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        int order = -1,
                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty path is refused before the call.
            if (string.IsNullOrEmpty(imagePath)) throw new ArgumentException("Image path cannot be null or empty", nameof(imagePath));

            // unit comes before width and height here, following the native order.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeImage_BearingDistance(
                    layer,
                    ownerId,
                    imagePath,
                    bearing,
                    distance,
                    unit,
                    width,
                    height,
                    id,
                    order,
                    (short)(show ? 1 : 0)),
                "MakeImageBearingDistance");
        }

        /// <summary>
        /// 이미지 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeImageOffset(
                                        LayerHandle layer,
                                        uint ownerId,
                                        string imagePath,
                                        double offsetX,
                                        double offsetY,
                                        short unit = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        int order = -1,
                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty path is refused before the call.
            if (string.IsNullOrEmpty(imagePath)) throw new ArgumentException("Image path cannot be null or empty", nameof(imagePath));

            // Same order as MakeImageBearingDistance, with the offsets in place of bearing and
            // distance.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeImage_Offset(
                    layer,
                    ownerId,
                    imagePath,
                    offsetX,
                    offsetY,
                    unit,
                    width,
                    height,
                    id,
                    order,
                    (short)(show ? 1 : 0)),
                "MakeImageOffset");
        }

        /// <summary>
        /// 스트림 이미지 생성
        /// </summary>
        public static nint MakeStream(
                                        LayerHandle layer,
                                        byte[] imageData,
                                        int imageWidth,
                                        int imageHeight,
                                        double lon,
                                        double lat,
                                        short imageType = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        int order = -1,
                                        uint ownerId = 0,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // Null or zero-length data is refused; nothing else about the bytes or the declared
            // imageWidth and imageHeight is checked.
            if (imageData == null || imageData.Length == 0) throw new ArgumentException("Image data cannot be null or empty", nameof(imageData));

            // The byte array is pinned for the call and its length is not passed, so imageWidth,
            // imageHeight and imageType are what accompany the bytes; width and height default to
            // -1.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeStream(
                    layer,
                    imageData,
                    imageWidth,
                    imageHeight,
                    lon,
                    lat,
                    imageType,
                    width,
                    height,
                    id,
                    order,
                    ownerId,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeStream");
        }

        /// <summary>
        /// 스트림 이미지 생성 - 소유선박 기준 방위거리
        /// </summary>
        public static nint MakeStreamBearingDistance(
                                        LayerHandle layer,
                                        uint ownerId,
                                        byte[] imageData,
                                        int imageWidth,
                                        int imageHeight,
                                        double bearing,
                                        double distance,
                                        short unit = 0,
                                        short imageType = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        int order = -1,
                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // Same data rule as MakeStream.
            if (imageData == null || imageData.Length == 0) throw new ArgumentException("Image data cannot be null or empty", nameof(imageData));

            // unit precedes imageType in this call, following the native bearing-distance order.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeStream_BearingDistance(
                    layer,
                    ownerId,
                    imageData,
                    imageWidth,
                    imageHeight,
                    bearing,
                    distance,
                    unit,
                    imageType,
                    width,
                    height,
                    id,
                    order,
                    (short)(show ? 1 : 0)),
                "MakeStreamBearingDistance");
        }

        /// <summary>
        /// 스트림 이미지 생성 - 오프셋으로 위치 지정
        /// </summary>
        public static nint MakeStreamOffset(
                                        LayerHandle layer,
                                        uint ownerId,
                                        byte[] imageData,
                                        int imageWidth,
                                        int imageHeight,
                                        double offsetX,
                                        double offsetY,
                                        short unit = 0,
                                        short imageType = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        int order = -1,
                                        bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // Same data rule as MakeStream.
            if (imageData == null || imageData.Length == 0) throw new ArgumentException("Image data cannot be null or empty", nameof(imageData));

            // Offsets replace bearing and distance; otherwise the order matches
            // MakeStreamBearingDistance.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeStream_Offset(
                    layer,
                    ownerId,
                    imageData,
                    imageWidth,
                    imageHeight,
                    offsetX,
                    offsetY,
                    unit,
                    imageType,
                    width,
                    height,
                    id,
                    order,
                    (short)(show ? 1 : 0)),
                "MakeStreamOffset");
        }

        #endregion

        #region Public Wrapper Methods - Functional Objects

        /// <summary>
        /// 라벨 생성
        /// </summary>
        public static nint MakeLabel(
                                    LayerHandle layer,
                                    uint ownerId,
                                    string label,
                                    int index = 0,
                                    int order = -1,
                                    short textType = 0,
                                    short textPosition = 0,
                                    short textSize = 0,
                                    uint textColor = 0,
                                    ColorInfoHandle colorHandle = null,
                                    bool show = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // An empty label is refused as well as null.
            if (string.IsNullOrEmpty(label)) throw new ArgumentException("Label cannot be null or empty", nameof(label));

            // index fills the native index slot in place of an object id; textColor defaults to 0
            // here, unlike MakeText.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeLabel(
                    layer,
                    ownerId,
                    label,
                    index,
                    order,
                    textType,
                    textPosition,
                    textSize,
                    textColor,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    (short)(show ? 1 : 0)),
                "MakeLabel");
        }

        /// <summary>
        /// 소유선박 생성
        /// </summary>
        public static nint MakeOwnship(
                                        LayerHandle layer,
                                        string symbolName,
                                        double lon,
                                        double lat,
                                        float speed = 0,
                                        float course = 0,
                                        float heading = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // speed, course and heading default to 0 and go through as floats; width and height
            // default to -1.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeOwnship(
                    layer,
                    symbolName,
                    lon,
                    lat,
                    speed,
                    course,
                    heading,
                    width,
                    height,
                    id,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeOwnship");
        }

        /// <summary>
        /// 심벌 생성
        /// </summary>
        public static nint MakeSymbol(
                                        LayerHandle layer,
                                        string symbolName,
                                        double lon,
                                        double lat,
                                        short trackType = 0,
                                        float speed = 0,
                                        float course = 0,
                                        float heading = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty symbol name is refused before the call.
            if (string.IsNullOrEmpty(symbolName)) throw new ArgumentException("Symbol name cannot be null or empty", nameof(symbolName));

            // trackType is inserted after the position, the only difference from the ownship call.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeSymbol(
                    layer,
                    symbolName,
                    lon,
                    lat,
                    trackType,
                    speed,
                    course,
                    heading,
                    width,
                    height,
                    id,
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeSymbol");
        }

        /// <summary>
        /// 항적 생성
        /// </summary>
        public static nint MakeTrack(
                                        LayerHandle layer,
                                        (double Lon, double Lat)[] points,
                                        uint id = 0,
                                        uint ownerId = 0,
                                        ColorInfoHandle colorHandle = null,
                                        short highlightGap = 0,
                                        bool showAsLine = false,
                                        bool showText = false,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty point list is refused before any allocation.
            if (points == null || points.Length == 0) throw new ArgumentException("Points array is empty", nameof(points));

            // The tuple array is split into two parallel arrays because the native function takes
            // longitudes and latitudes separately.
            double[] lons = new double[points.Length];
            double[] lats = new double[points.Length];
            // For points [(126.9, 37.5), (127.0, 37.6)] the loop yields lons [126.9, 127.0] and
            // lats [37.5, 37.6], and count 2 is sent.
            for (int i = 0; i < points.Length; i++)
            {
                lons[i] = points[i].Lon;
                lats[i] = points[i].Lat;
            }

            // highlightGap passes through as a short; showAsLine and showText default to false and
            // become 0.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeTrack(
                    layer,
                    lons,
                    lats,
                    (uint)points.Length,
                    id,
                    ownerId,
                    colorHandle != null ? colorHandle : IntPtr.Zero,
                    highlightGap,
                    (short)(showAsLine ? 1 : 0),
                    (short)(showText ? 1 : 0),
                    (short)(show ? 1 : 0),
                    (short)(selectable ? 1 : 0)),
                "MakeTrack");
        }

        /// <summary>
        /// 방위 트랙 생성
        /// </summary>
        public static nint MakeBearingTrack(
                                        LayerHandle layer,
                                        double bearing,
                                        char text = 'B',
                                        float radius = 0,
                                        short unit = 0,
                                        uint id = 0,
                                        short textSize = 0,
                                        uint textColor = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // (byte)text keeps only the low 8 bits of the char in the default unchecked context,
            // so the default 'B' sends 66 and a character above U+00FF loses its high byte.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeBearingTrack(
                        layer,
                        bearing,
                        (byte)text,
                        radius,
                        unit,
                        id,
                        textSize,
                        textColor,
                        colorHandle != null ? colorHandle : IntPtr.Zero,
                        (short)(show ? 1 : 0),
                        (short)(selectable ? 1 : 0)),
                "MakeBearingTrack");
        }

        /// <summary>
        /// 방위 트랙 생성 - 소유선박 기준
        /// </summary>
        public static nint MakeBearingTrackOwner(
                                LayerHandle layer,
                                uint ownerId,
                                double bearing,
                                char text = 'B',
                                float radius = 0,
                                short unit = 0,
                                uint id = 0,
                                short textSize = 0,
                                uint textColor = 0,
                                ColorInfoHandle colorHandle = null,
                                bool show = true,
                                bool selectable = true)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // ownerId follows the layer, and the text char is narrowed to a byte the same way as
            // in MakeBearingTrack.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeBearingTrack_Owner(
                        layer,
                        ownerId,
                        bearing,
                        (byte)text,
                        radius,
                        unit,
                        id,
                        textSize,
                        textColor,
                        colorHandle != null ? colorHandle : IntPtr.Zero,
                        (short)(show ? 1 : 0),
                        (short)(selectable ? 1 : 0)),
                "MakeBearingTrackOwner");
        }

        /// <summary>
        /// 방위 트랙 생성 - 절대 위치
        /// </summary>
        public static nint MakeBearingTrackPosition(
                                LayerHandle layer,
                                double lon,
                                double lat,
                                double bearing,
                                char text = 'B',
                                float radius = 0,
                                short unit = 0,
                                uint id = 0,
                                short ext = 2,
                                short textSize = 0,
                                uint textColor = 0,
                                ColorInfoHandle colorHandle = null,
                                bool show = true,
                                bool selectable = true,
                                int extSize = 20)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));

            // ext defaults to 2 and extSize to 20; extSize is the last native argument, after the
            // show and select flags.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeBearingTrack_Position(
                        layer,
                        lon,
                        lat,
                        bearing,
                        (byte)text,
                        radius,
                        unit,
                        id,
                        ext,
                        textSize,
                        textColor,
                        colorHandle != null ? colorHandle : IntPtr.Zero,
                        (short)(show ? 1 : 0),
                        (short)(selectable ? 1 : 0),
                        extSize),
                "MakeBearingTrackPosition");
        }

        /// <summary>
        /// 방위 심벌 생성
        /// </summary>
        public static nint MakeBearingSymbol(
                                        LayerHandle layer,
                                        double bearing,
                                        string symbolName,
                                        short trackType = 0,
                                        float speed = 0,
                                        float course = 0,
                                        float heading = 0,
                                        int width = -1,
                                        int height = -1,
                                        uint id = 0,
                                        ColorInfoHandle colorHandle = null,
                                        bool show = true,
                                        bool selectable = true,
                                        double maxRange = 0,
                                        short unit = 0)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty symbol name is refused before the call.
            if (string.IsNullOrEmpty(symbolName)) throw new ArgumentException("Symbol name cannot be null or empty", nameof(symbolName));

            // maxRange and unit are passed last, after the flags, matching the native order.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeBearingSymbol(
                        layer,
                        bearing, symbolName, trackType, speed, course, heading,
                        width, height, id,
                        colorHandle != null ? colorHandle : IntPtr.Zero,
                        (short)(show ? 1 : 0),
                        (short)(selectable ? 1 : 0),
                        maxRange, unit),
                "MakeBearingSymbol");
        }

        /// <summary>
        /// 방위 심벌 생성 - 소유선박 기준
        /// </summary>
        public static nint MakeBearingSymbolOwner(
                                                LayerHandle layer,
                                                uint ownerId,
                                                double bearing,
                                                string symbolName,
                                                short trackType = 0,
                                                float speed = 0,
                                                float course = 0,
                                                float heading = 0,
                                                int width = -1,
                                                int height = -1,
                                                uint id = 0,
                                                ColorInfoHandle colorHandle = null,
                                                bool show = true,
                                                bool selectable = true,
                                                double maxRange = 0,
                                                short unit = 0)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty symbol name is refused before the call.
            if (string.IsNullOrEmpty(symbolName)) throw new ArgumentException("Symbol name cannot be null or empty", nameof(symbolName));

            // ownerId follows the layer; the rest matches MakeBearingSymbol.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeBearingSymbol_Owner(
                        layer,
                        ownerId,
                        bearing, symbolName, trackType, speed, course, heading,
                        width, height, id,
                        colorHandle != null ? colorHandle : IntPtr.Zero,
                        (short)(show ? 1 : 0),
                        (short)(selectable ? 1 : 0),
                        maxRange, unit),
                "MakeBearingSymbolOwner");
        }

        /// <summary>
        /// 방위 심벌 생성 - 절대 위치
        /// </summary>
        public static nint MakeBearingSymbolPosition(
                                LayerHandle layer,
                                double lon,
                                double lat,
                                double bearing,
                                string symbolName,
                                short trackType = 0,
                                float speed = 0,
                                float course = 0,
                                float heading = 0,
                                int width = -1,
                                int height = -1,
                                uint id = 0,
                                short ext = 2,
                                ColorInfoHandle colorHandle = null,
                                bool show = true,
                                bool selectable = true,
                                int extSize = 20,
                                double maxRange = 0,
                                short unit = 0)
        {
            if (layer == null || layer.IsInvalid) throw new ArgumentNullException(nameof(layer));
            // A null or empty symbol name is refused before the call.
            if (string.IsNullOrEmpty(symbolName)) throw new ArgumentException("Symbol name cannot be null or empty", nameof(symbolName));

            // ext follows id, and extSize sits after the flags, before maxRange and unit.
            return PInvokeHelper.ExecuteSafe(
                () => IEncLayerObj_MakeBearingSymbol_Position(
                        layer,
                        lon,
                        lat,
                        bearing, symbolName, trackType, speed, course, heading,
                        width, height, id, ext,
                        colorHandle != null ? colorHandle : IntPtr.Zero,
                        (short)(show ? 1 : 0),
                        (short)(selectable ? 1 : 0),
                        extSize,
                        maxRange, unit),
                "MakeBearingSymbolPosition");
        }

        #endregion
    }
}
