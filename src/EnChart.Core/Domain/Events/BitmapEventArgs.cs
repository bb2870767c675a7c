namespace EnChart.Core.Domain.Events;

/// <summary>
/// Event arguments for bitmap events
/// </summary>
public class BitmapEventArgs : EventArgs, IDisposable
{
    /// <summary>
    /// Bitmap width
    /// </summary>
    public int Width { get; }
    
    /// <summary>
    /// Bitmap height
    /// </summary>
    public int Height { get; }
    
    /// <summary>
    /// Bits per pixel
    /// </summary>
    public short Bit { get; }
    
    /// <summary>
    /// Data length
    /// </summary>
    public int DataLength { get; }
    
    /// <summary>
    /// Stride (bytes per row)
    /// </summary>
    public int Stride { get; }
    
    /// <summary>
    /// Pointer to bitmap data in native memory
    /// </summary>
    public nint Data { get; }

    private bool _disposed;

    internal BitmapEventArgs(int width, int height, short bit, nint data, int dataLength, int stride)
    {
        Width = width;
        Height = height;
        Bit = bit;
        DataLength = dataLength;
        Stride = stride;
        Data = data;
    }
    
    /// <summary>
    /// Releases resources
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
            return;
            
        _disposed = true;
    }
}
