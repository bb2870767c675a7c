/*
 * Copies a ColorInfo value into unmanaged memory so its address can be passed to native code, and
 * frees that memory on Dispose or finalization. A nullable value goes through Create, which maps
 * null to the shared Null instance whose pointer is zero. The implicit conversion turns both a
 * null reference and that instance into IntPtr.Zero.
 */
using EnChart.Core.Infrastructure.Native.Model;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Handle;

public sealed class ColorInfoHandle : IDisposable
{
    private IntPtr _ptr;
    private bool _disposed;

    public IntPtr Pointer => _ptr;
    public bool IsValid => _ptr != IntPtr.Zero && !_disposed;

    public static readonly ColorInfoHandle Null = new ColorInfoHandle();

    /// <summary>
    /// 從 ColorInfo 結構建立 handle（分配 unmanaged 內存）
    /// </summary>
    public ColorInfoHandle(ColorInfo colorInfo)
    {
        // 分配 unmanaged 內存
        _ptr = Marshal.AllocHGlobal(Marshal.SizeOf<ColorInfo>());
        // fDeleteOld is false because the block was just allocated and holds no earlier structure
        // to release.
        Marshal.StructureToPtr(colorInfo, _ptr, false);
    }

    private ColorInfoHandle()
    {
        _ptr = IntPtr.Zero;
    }

    /// <summary>
    /// 從可 null 的 ColorInfo 建立 handle
    /// </summary>
    public static ColorInfoHandle Create(ColorInfo? colorInfo)
    {
        if (colorInfo == null)
            return Null;
        
        return new ColorInfoHandle(colorInfo.Value);
    }

    public static implicit operator IntPtr(ColorInfoHandle? handle)
    {
        return handle?._ptr ?? IntPtr.Zero;
    }

    public void Dispose()
    {
        if (_disposed) return;

        if (_ptr != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(_ptr);
            _ptr = IntPtr.Zero;
        }

        _disposed = true;
        GC.SuppressFinalize(this);
    }

    ~ColorInfoHandle() => Dispose();
}
