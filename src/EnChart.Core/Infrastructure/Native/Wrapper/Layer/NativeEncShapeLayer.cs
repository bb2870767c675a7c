/*
 * Loads shape data into a layer through three native calls in EnChart.Native, each paired with a
 * public wrapper that runs it through PInvokeHelper.ExecuteSafe under the method's name. Each
 * wrapper turns a nullable color handle into a raw pointer, using ColorInfoHandle.Null when none
 * is given, and the show flag into 1 or 0.
 */
using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle.Layer;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer;

/// <summary>
/// P/Invoke Shape 레이어 관리 인터페이스 (IEncShapeLayer.h 참조)
/// </summary>
internal static class NativeEncShapeLayer
{
    [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    public static extern uint IEncShapeLayer_LoadFile(
        LayerHandle handle,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string fileName,
        nint oc,
        short fShow);

    /// <summary>
    /// Only shapeFile is marshaled as UTF-8; epsg has no MarshalAs, so it follows the CharSet.Ansi
    /// setting.
    /// </summary>
    [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    public static extern uint IEncShapeLayer_AddShape(
        LayerHandle handle,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string shapeFile,
        string epsg,
        int simplify,
        uint id,
        nint oc,
        short fShow);

    /// <summary>
    /// Argument order must match the native signature exactly, since Cdecl passes values by
    /// position and nothing checks names.
    /// </summary>
    [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    public static extern uint IEncShapeLayer_AddShapeWithName(
        LayerHandle handle,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string shapeFile,
        string epsg,
        int nameField,
        short textType,
        int simplify,
        uint id,
        short textSize,
        uint textColor,
        nint oc,
        short fShow);

    /// <summary>
    /// With colorHandle null and show true, the native call gets ColorInfoHandle.Null as a pointer
    /// and 1; the uint result is returned unchanged.
    /// </summary>
    public static uint LoadFile(LayerHandle handle, string fileName, Handle.ColorInfoHandle? colorHandle, bool show)
        => PInvokeHelper.ExecuteSafe(() => IEncShapeLayer_LoadFile(handle, fileName, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null), (short)(show ? 1 : 0)), "LoadFile");

    public static uint AddShape(LayerHandle handle, string shapeFile, string epsg, int simplify, uint id, Handle.ColorInfoHandle? colorHandle, bool show)
        => PInvokeHelper.ExecuteSafe(() => IEncShapeLayer_AddShape(handle, shapeFile, epsg, simplify, id, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null), (short)(show ? 1 : 0)), "AddShape");

    /// <summary>
    /// Uses the same conversions as AddShape; nameField, textType, textSize and textColor pass
    /// straight through.
    /// </summary>
    public static uint AddShapeWithName(LayerHandle handle, string shapeFile, string epsg, int nameField, short textType, int simplify, uint id, short textSize, uint textColor, Handle.ColorInfoHandle? colorHandle, bool show)
        => PInvokeHelper.ExecuteSafe(() => IEncShapeLayer_AddShapeWithName(handle, shapeFile, epsg, nameField, textType, simplify, id, textSize, textColor, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null), (short)(show ? 1 : 0)), "AddShapeWithName");
}
