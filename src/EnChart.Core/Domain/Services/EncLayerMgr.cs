/*
 * Fronts a native layer manager: every public member except Dispose first rejects use after
 * disposal, then checks its arguments where it has checks and forwards the call to the
 * NativeEncLayerMgr wrapper it holds. Layers can be given by numeric id, by raw LayerHandle, or as
 * an IChartLayer, which must be an EncLayer so that its handle can be taken. Disposing this object
 * disposes the wrapper, and from then on every other public member throws ObjectDisposedException.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Services;

/// <summary>
/// Layer manager - manages layers in the ENC chart
/// </summary>
public class EncLayerMgr : IEncLayerMgr
{
    /// <summary>
    /// Owned by this instance and disposed with it in Dispose.
    /// </summary>
    private readonly NativeEncLayerMgr _wrapper;
    private bool _disposed;

    /// <summary>
    /// Wraps the handle in a new NativeEncLayerMgr that this instance then owns.
    /// </summary>
    internal EncLayerMgr(EncLayerMgrSafeHandle handle)
    {
        _wrapper = new NativeEncLayerMgr(handle);
    }

    /// <summary>
    /// Takes a wrapper that already exists and rejects null when the object is built, so later
    /// calls can use _wrapper without checking it.
    /// </summary>
    internal EncLayerMgr(NativeEncLayerMgr wrapper)
    {
        _wrapper = wrapper ?? throw new ArgumentNullException(nameof(wrapper));
    }

    public LayerHandle AddLayerById(uint id, bool isShow = true, short type = 0)
    {
        ThrowIfDisposed();
        // The engine takes visibility as a short flag, so true becomes 1 and false becomes 0. The
        // handle the wrapper returns is passed straight back to the caller.
        return _wrapper.AddLayer(id, isShow ? (short)1 : (short)0, type);
    }

    public void AddLayer(IChartLayer layer)
    {
        ThrowIfDisposed();
        // A null layer also fails this pattern test, so it gets the same "must be an EncLayer"
        // error as any other layer type.
        if (layer is EncLayer encLayer)
        {
            var handle = encLayer.GetHandle();
            // An invalid handle is rejected here before it reaches the wrapper, whereas
            // RemoveLayer quietly skips one.
            if (handle.IsInvalid)
            {
                throw new ArgumentException("Layer handle is invalid", nameof(layer));
            }

            _wrapper.AddLayer(handle);
        }
        else
        {
            throw new ArgumentException("Layer must be an EncLayer", nameof(layer));
        }
    }

    public void AddLayer(LayerHandle handle)
    {
        ThrowIfDisposed();
        _wrapper.AddLayer(handle);
    }

    public void RemoveLayer(uint id)
    {
        ThrowIfDisposed();
        _wrapper.RemoveLayer(id);
    }

    public void RemoveLayer(IChartLayer layer)
    {
        ThrowIfDisposed();
        if (layer is EncLayer encLayer)
        {
            var handle = encLayer.GetHandle();
            // A null or invalid handle makes this call do nothing rather than throw, so removing
            // such a layer is quietly ignored.
            if (handle != null && !handle.IsInvalid)
            {
                _wrapper.RemoveLayer(handle);
            }
        }
        else
        {
            throw new ArgumentException("Layer must be an EncLayer", nameof(layer));
        }
    }

    public void RemoveLayer(LayerHandle handle)
    {
        ThrowIfDisposed();
        _wrapper.RemoveLayer(handle);
    }

    public LayerHandle FindLayer(uint id)
    {
        ThrowIfDisposed();
        return _wrapper.FindLayer(id);
    }

    public void SetSelectColor(uint color, float width = 1.0f)
    {
        ThrowIfDisposed();
        _wrapper.SetSelectColor(color, width);
    }

    public void SelectAllClear(bool delete = false)
    {
        ThrowIfDisposed();
        _wrapper.SelectAllClear(delete);
    }

    public void SetImageFolder(string folder)
    {
        ThrowIfDisposed();
        if (string.IsNullOrWhiteSpace(folder))
        {
            throw new ArgumentException("Folder path cannot be null or empty", nameof(folder));
        }
        _wrapper.SetImageFolder(folder);
    }

    public string GetImageFolder()
    {
        ThrowIfDisposed();
        return _wrapper.GetImageFolder();
    }

    public bool LoadSymbol(string symbolFile)
    {
        ThrowIfDisposed();
        if (string.IsNullOrWhiteSpace(symbolFile))
        {
            throw new ArgumentException("Symbol file path cannot be null or empty", nameof(symbolFile));
        }
        return _wrapper.LoadSymbol(symbolFile);
    }

    public void AddLinePattern(float[] intervals)
    {
        ThrowIfDisposed();
        if (intervals == null || intervals.Length == 0)
        {
            throw new ArgumentException("Intervals cannot be null or empty", nameof(intervals));
        }
        _wrapper.AddLinePattern(intervals);
    }

    public void AddFillPattern(string fileName)
    {
        ThrowIfDisposed();
        if (string.IsNullOrWhiteSpace(fileName))
        {
            throw new ArgumentException("File name cannot be null or empty", nameof(fileName));
        }
        _wrapper.AddFillPattern(fileName);
    }

    public void Render(int width, int height)
    {
        ThrowIfDisposed();
        // Zero is rejected along with negatives: for example, a 0×600 request throws before the
        // wrapper is reached.
        if (width <= 0 || height <= 0)
        {
            throw new ArgumentException("Width and height must be positive");
        }
        _wrapper.Render(width, height);
    }
    
    private void ThrowIfDisposed()
    {
        if (_disposed)
            throw new ObjectDisposedException(nameof(EncLayerMgr));
    }

    public void Dispose()
    {
        if (_disposed)
            return;

        // The flag is set only after the wrapper has been disposed, so if that call throws, a
        // later Dispose tries again.
        _wrapper?.Dispose();
        _disposed = true;
        GC.SuppressFinalize(this);
    }
}
