/*
 * Pins a managed array so the garbage collector cannot move it, and exposes the address of its
 * first element to native code together with an element count. The pin lasts until Dispose or
 * finalization frees the GCHandle. After that, Pointer throws ObjectDisposedException, and so does
 * the implicit conversion, while a null reference converts to IntPtr.Zero.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Handle;

/// <summary>
/// 原生陣列管理
/// </summary> 
public sealed class NativeArrayHandle<T> : IDisposable where T : unmanaged
{
    private GCHandle _handle;
    private readonly int _count;
    private bool _disposed;

    public NativeArrayHandle(T[] array)
    {
        ArgumentNullException.ThrowIfNull(array);

        _handle = GCHandle.Alloc(array, GCHandleType.Pinned);
        _count = array.Length;
    }

    public NativeArrayHandle(T[] array, int count)
    {
        ArgumentNullException.ThrowIfNull(array);

        // count may be 0 or the full length. For example, a 10-element array with count 4 yields
        // Count 4, but Pointer still addresses element 0.
        if (count < 0 || count > array.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(count));
        }

        _handle = GCHandle.Alloc(array, GCHandleType.Pinned);
        _count = count;
    }

    public IntPtr Pointer
    {
        get
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            return _handle.AddrOfPinnedObject();
        }
    }

    public int Count => _count;

    public bool IsValid => !_disposed && _handle.IsAllocated;

    public static implicit operator IntPtr(NativeArrayHandle<T>? handle) => handle?.Pointer ?? IntPtr.Zero;

    #region IDisposable

    public void Dispose()
    {
        if (_disposed) return;

        if (_handle.IsAllocated)
        {
            _handle.Free();
        }

        _disposed = true;
        GC.SuppressFinalize(this);
    }

    ~NativeArrayHandle() => Dispose();

    #endregion
}
