/*
 * Holds a frame's bytes in a shared ArrayPool buffer, along with the width, height, stride,
 * format, sequence and timestamp copied from a FrameContext. FromContextNoCopy takes over the
 * context's last rented buffer, so the context no longer returns that buffer itself. FromContext
 * rents a fresh buffer and copies the context's Data into it. In both cases Dispose hands the
 * buffer back to the pool exactly once.
 */
using System.Buffers;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// 인코딩된 프레임 (메모리 풀 버퍼 관리 + Dispose 패턴)
/// </summary>
public sealed class EncodedFrame : IDisposable {
    private static readonly ArrayPool<byte> Pool = ArrayPool<byte>.Shared;

    private readonly byte[] _buffer;
    private readonly int _length;
    private readonly bool _isPooled;
    private bool _disposed;

    /// <summary>
    /// A rented array can be longer than requested, so only the first _length bytes are exposed.
    /// </summary>
    public ReadOnlyMemory<byte> Data => new ReadOnlyMemory<byte>(_buffer, 0, _length);
    public int Width { get; }
    public int Height { get; }
    public int Stride { get; }
    public string Format { get; }
    public long Sequence { get; }
    public long Timestamp { get; }

    #region Constructor

    private EncodedFrame(byte[] buffer, int length, bool isPooled, FrameContext context) {
        _buffer = buffer;
        _length = length;
        _isPooled = isPooled;
        Width = context.Width;
        Height = context.Height;
        // When the context stride is zero or negative, it is derived as width times the ARGB byte
        // count.
        Stride = context.Stride > 0 ? context.Stride : context.Width * RenderingConstants.BYTES_PER_PIXEL_ARGB;
        Format = context.Format;
        Sequence = context.Sequence;
        Timestamp = context.Timestamp;
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// FrameContext로부터 버퍼 복사 없이 EncodedFrame 생성
    /// 
    /// FrameContext의 버퍼를 직접 사용하므로 프레임 데이터 복사가 없습니다.
    /// </summary>
    public static EncodedFrame? FromContextNoCopy(FrameContext context) {
        (byte[]? buffer, int length) = context.TakeLastBuffer();
        // The context holds no rented buffer, so there is nothing to wrap.
        if (buffer == null) return null;
        // The length is the context's current Data length, not the rented array's length.
        return new EncodedFrame(buffer, length, isPooled: true, context);
    }

    /// <summary>
    /// FrameContext로부터 EncodedFrame 생성 (복사 필요 시에만 사용)
    /// </summary>
    public static EncodedFrame FromContext(FrameContext context) {
        ReadOnlySpan<byte> source = context.Data.Span;
        byte[] buffer = Pool.Rent(source.Length);
        source.CopyTo(buffer);
        return new EncodedFrame(buffer, source.Length, isPooled: true, context);
    }

    #endregion

    #region IDisposable

    public void Dispose() {
        if (_disposed) return;
        // Setting the flag first makes a repeated Dispose a no-op, so the array is never returned
        // twice.
        _disposed = true;

        if (_isPooled) {
            // Old pixel bytes stay in the array for whoever rents it next.
            Pool.Return(_buffer, clearArray: false);
        }
    }

    #endregion
}
