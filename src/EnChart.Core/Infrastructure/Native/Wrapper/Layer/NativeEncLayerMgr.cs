/*
 * Manages a native layer manager through an EncLayerMgrSafeHandle that is either created from a
 * chart handle or wraps a pointer obtained elsewhere. Each public operation first calls
 * ThrowIfDisposed, then runs its extern call through PInvokeHelper.ExecuteSafe. For calls that
 * return a short status, a negative value becomes InvalidOperationException and zero or above
 * counts as success. Layer pointers returned by native are wrapped as LayerHandle objects marked
 * ownsHandle: false. The only shared state is the handle and the _disposed flag, which Dispose
 * sets after releasing the handle, so every later call fails with ObjectDisposedException.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer
{
    /// <summary>
    /// No finalizer is declared; release of the native manager goes through Dispose and the safe
    /// handle it forwards to.
    /// </summary>
    internal class NativeEncLayerMgr : IDisposable
    {
        private const string DllName = "EnChart.Native";
        /// <summary>
        /// Assigned once in a constructor and passed to every extern call; on the FromHandle path
        /// it wraps the pointer with whatever ownsHandle flag the caller gave.
        /// </summary>
        private readonly EncLayerMgrSafeHandle _handle;
        private bool _disposed = false;

        // P/Invoke declarations
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerMgr_AddLayerById(
            EncLayerMgrSafeHandle handle, uint id, short f_show, short type);
        
        /// <summary>
        /// This declaration and the two RemoveLayer ones return a short status, whereas
        /// AddLayerById and FindLayer return a raw pointer that the wrappers test against
        /// IntPtr.Zero.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_AddLayer(EncLayerMgrSafeHandle handle, LayerHandle layer);
        
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_RemoveLayer(EncLayerMgrSafeHandle handle, uint id);
        
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_RemoveLayerByHandle(
            EncLayerMgrSafeHandle handle, LayerHandle layer);
        
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerMgr_FindLayer(EncLayerMgrSafeHandle handle, uint id);
        
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_SetSelectColor(
            EncLayerMgrSafeHandle handle, uint lcolor, float lwidth);
        
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_SelectAllClear(EncLayerMgrSafeHandle handle, short f_delete);
        
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_SetImageFolder(
            EncLayerMgrSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string folder);
        
        /// <summary>
        /// Returns a pointer to a UTF-8 string, which GetImageFolder copies into a managed string
        /// with Marshal.PtrToStringUTF8.
        /// </summary>
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IEncLayerMgr_ImageFolder(EncLayerMgrSafeHandle handle);
        
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_LoadSymbol(
            EncLayerMgrSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string sfile);
        
        /// <summary>
        /// The float array is marshalled as a pointer to its elements, and the separate count tells
        /// native how many to read.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_AddLinePattern(
            EncLayerMgrSafeHandle handle, float[] interval, short count);
        
        [DllImport(DllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_AddFillPattern(
            EncLayerMgrSafeHandle handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string fname);
        
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerMgr_Render(
            EncLayerMgrSafeHandle handle, int width, int height);

        public NativeEncLayerMgr(EnChartSafeHandle chart)
        {
            _handle = EncLayerMgrSafeHandle.Create(chart);
        }
        
        internal NativeEncLayerMgr(EncLayerMgrSafeHandle handle)
        {
            // Reached from FromHandle; rejecting a null safe handle guarantees _handle is set on
            // this path.
            _handle = handle ?? throw new ArgumentNullException(nameof(handle));
        }
        
        /// <summary>
        /// 从EncLayerMgr句柄创建（包装已获取的原生句柄）
        /// </summary>
        public static NativeEncLayerMgr FromHandle(IntPtr handle, bool ownsHandle = false)
        {
            if (handle == IntPtr.Zero)
                throw new ArgumentException("Invalid handle", nameof(handle));
            
            // With the default ownsHandle false, the wrapper is told it does not own the pointer.
            var safeHandle = new EncLayerMgrSafeHandle(handle, ownsHandle);
            return new NativeEncLayerMgr(safeHandle);
        }

        public LayerHandle AddLayer(uint id, short fShow = 1, short type = 0)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_AddLayerById(_handle, id, fShow, type), nameof(AddLayer));
            
            // A zero pointer is the only failure signal from this call, so it becomes
            // InvalidOperationException rather than a null return, unlike FindLayer.
            if (result == IntPtr.Zero)
                throw new InvalidOperationException("Failed to add layer");
            
            // The same short type sent to native is cast to LayerType to tag the wrapper. For
            // example, AddLayer(5) with defaults shows the layer (fShow 1) and tags it as
            // (LayerType)0.
            return LayerHandle.WrapExisting(result, (Shared.Constants.LayerType)type, ownsHandle: false);
        }

        public void AddLayer(LayerHandle layer)
        {
            ThrowIfDisposed();
            if (layer == null || layer.IsInvalid)
                throw new ArgumentException("Invalid layer handle", nameof(layer));
            
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_AddLayer(_handle, layer), nameof(AddLayer));
            // Only negative values are errors: a result of 0 or 1 returns normally, and -2 throws
            // with "Error: -2" in the message.
            if (result < 0)
                throw new InvalidOperationException($"Failed to add layer. Error: {result}");
        }

        public void RemoveLayer(uint id)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_RemoveLayer(_handle, id), nameof(RemoveLayer));
            if (result < 0)
                throw new InvalidOperationException($"Failed to remove layer. Error: {result}");
        }

        public void RemoveLayer(LayerHandle layer)
        {
            ThrowIfDisposed();
            if (layer == null || layer.IsInvalid)
                throw new ArgumentException("Invalid layer handle", nameof(layer));
            
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_RemoveLayerByHandle(_handle, layer), nameof(RemoveLayer));
            if (result < 0)
                throw new InvalidOperationException($"Failed to remove layer. Error: {result}");
        }

        public LayerHandle FindLayer(uint id)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_FindLayer(_handle, id), nameof(FindLayer));
            // A missing layer yields null instead of an exception.
            if (result == IntPtr.Zero)
                return null;
            
            // Only the id is known here, so the layer type is read back from native with
            // NativeEncLayer.GetLayerType before wrapping, whereas AddLayer reuses the type it
            // passed in.
            var layerType = NativeEncLayer.GetLayerType(result);
            return LayerHandle.WrapExisting(result, (Shared.Constants.LayerType)layerType, ownsHandle: false);
        }

        public void SetSelectColor(uint lcolor = 0xFF00FF00, float lwidth = 1.0f)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_SetSelectColor(_handle, lcolor, lwidth), nameof(SetSelectColor));
            if (result < 0)
                throw new InvalidOperationException($"Failed to set select color. Error: {result}");
        }

        public void SelectAllClear(bool delete = false)
        {
            ThrowIfDisposed();
            // The bool becomes the short flag native expects: true sends 1 and false sends 0.
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_SelectAllClear(_handle, (short)(delete ? 1 : 0)), nameof(SelectAllClear));
            if (result < 0)
                throw new InvalidOperationException($"Failed to clear all selections. Error: {result}");
        }

        public bool SetImageFolder(string folder)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_SetImageFolder(_handle, folder), nameof(SetImageFolder));
            if (result < 0)
                throw new InvalidOperationException($"Failed to set image folder. Error: {result}");
            // A non-negative result other than exactly 1 still returns false: 1 gives true, 0 or 2
            // give false, and -1 throws before this line.
            return result == 1;
        }

        public string GetImageFolder()
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_ImageFolder(_handle), nameof(GetImageFolder));
            // A zero pointer gives null; otherwise the bytes are decoded as UTF-8 up to the first
            // zero byte.
            return result == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(result);
        }

        public bool LoadSymbol(string symbolFile)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_LoadSymbol(_handle, symbolFile), nameof(LoadSymbol));
            if (result < 0)
                throw new InvalidOperationException($"Failed to load symbol file. Error: {result}");
            // Uses the same three-way mapping as SetImageFolder.
            return result == 1;
        }

        public void AddLinePattern(float[] interval)
        {
            ThrowIfDisposed();
            // The count is interval.Length narrowed to short, and in the default unchecked context
            // a length above 32767 wraps, so 32768 becomes -32768. A null array throws when Length
            // is read inside the lambda.
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_AddLinePattern(_handle, interval, (short)interval.Length), nameof(AddLinePattern));
            if (result < 0)
                throw new InvalidOperationException($"Failed to add line pattern. Error: {result}");
        }

        public void AddFillPattern(string fileName)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_AddFillPattern(_handle, fileName), nameof(AddFillPattern));
            if (result < 0)
                throw new InvalidOperationException($"Failed to add fill pattern. Error: {result}");
        }

        public void Render(int width, int height)
        {
            ThrowIfDisposed();
            var result = PInvokeHelper.ExecuteSafe(() => IEncLayerMgr_Render(_handle, width, height), nameof(Render));
            if (result < 0)
                throw new InvalidOperationException($"Failed to render layers. Error: {result}");
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(NativeEncLayerMgr));
        }

        public void Dispose()
        {
            // Repeated calls return here, so this path disposes the handle at most once.
            if (_disposed)
                return;

            _handle?.Dispose();
            // The flag is set only after the handle's Dispose returns, so if that call throws, the
            // object is not marked disposed.
            _disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
