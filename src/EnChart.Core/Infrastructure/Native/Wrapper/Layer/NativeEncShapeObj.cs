/*
 * Wraps the native shape-object functions: it creates shape objects from a shape file, optionally
 * with name labels, sets and reads their colour, and reads the object id behind a returned object
 * pointer. Public methods turn bools into 1/0 shorts and a null colour handle into
 * ColorInfoHandle.Null. Every method except GetColor goes through PInvokeHelper.ExecuteSafe, and
 * the bool results count as success only when the native return value is greater than zero.
 */
using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer;

/// <summary>
/// P/Invoke Shape 객체 관리 인터페이스 (IEncShapeObj.h 참조)
/// </summary>
internal static class NativeEncShapeObj
{
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncShapeObj_SetColor(
        LayerHandle layer,
        uint id,
        nint oc);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncShapeObj_GetColor(
        LayerHandle layer,
        uint id,
        out ColorInfo oc);

    /// <summary>
    /// Takes a raw object pointer rather than a layer and id, so it fits the nint returned by
    /// MakeShape or MakeShapeWithName.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint IEncShapeObj_GetMakeObjId(nint obj);

    /// <summary>
    /// The shape file path is marshalled as UTF-8, while epsg falls back to the ANSI CharSet of the
    /// attribute.
    /// </summary>
    [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern nint IEncShapeObj_MakeShape(
        LayerHandle layer,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string shapeFile,
        string? epsg,
        int simplify,
        uint id,
        nint oc,
        short fShow);

    [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern nint IEncShapeObj_MakeShapeWithName(
        LayerHandle layer,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string shapeFile,
        string? epsg,
        int nameField,
        short textType,
        int simplify,
        uint id,
        short textSize,
        uint textColor,
        nint oc,
        short fShow);

    /// <summary>
    /// Unlike the make methods, the colour handle here is not nullable, so there is no Null
    /// fallback.
    /// </summary>
    public static bool SetColor(LayerHandle layer, uint id, Handle.ColorInfoHandle colorHandle)
        => PInvokeHelper.ExecuteSafe(() => IEncShapeObj_SetColor(layer, id, (nint)colorHandle), "SetColor") > 0;

    public static bool GetColor(LayerHandle layer, uint id, out ColorInfo colorInfo)
    {
        // The out parameter must be assigned on every path, so the catch branch hands back a
        // zeroed ColorInfo.
        colorInfo = default;
        try
        {
            return IEncShapeObj_GetColor(layer, id, out colorInfo) > 0;
        }
        catch (Exception)
        {
            // Any exception, such as a missing native library or entry point, becomes false
            // instead of propagating.
            return false;
        }
    }

    public static uint GetMakeObjId(nint obj)
        => PInvokeHelper.ExecuteSafe(() => IEncShapeObj_GetMakeObjId(obj), "GetMakeObjId");

    public static nint MakeShape(LayerHandle layer, string shapeFile, string? epsg = null, int simplify = OverlayConstants.DEFAULT_SIMPLIFY_LEVEL, uint id = 0, Handle.ColorInfoHandle? colorHandle = null, bool show = true)
        => PInvokeHelper.ExecuteSafe(() => IEncShapeObj_MakeShape(layer, shapeFile, epsg, simplify, id, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null), (short)(show ? 1 : 0)), "MakeShape");

    public static nint MakeShapeWithName(LayerHandle layer, string shapeFile, string? epsg = null, int nameField = -1, short textType = 0, int simplify = OverlayConstants.DEFAULT_SIMPLIFY_LEVEL, uint id = 0, short textSize = 0, uint textColor = ColorConstants.DEFAULT_TEXT_COLOR, Handle.ColorInfoHandle? colorHandle = null, bool show = true)
        => PInvokeHelper.ExecuteSafe(() => IEncShapeObj_MakeShapeWithName(layer, shapeFile, epsg, nameField, textType, simplify, id, textSize, textColor, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null), (short)(show ? 1 : 0)), "MakeShapeWithName");
}
