using System.Buffers;
using System.Runtime.InteropServices;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Frame;

/// <summary>
/// 프레임 데이터 컨텍스트
/// - 프레임 데이터 (픽셀 데이터)
/// - 메타데이터 (Width, Height, Timestamp 등)
/// - IDisposable로 메모리 명시적 해제
/// </summary>
public sealed class FrameContext : IDisposable {
    private bool _disposed;
    /// <summary>
    /// Every array listed here is returned to the shared pool on Dispose; adding one hands over its
    /// ownership.
    /// </summary>
    private readonly List<byte[]> _rentedBuffers = [];
    private static readonly ArrayPool<byte> Pool = ArrayPool<byte>.Shared;

    #region Properties

    /// <summary>
    /// 프레임 너비
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// 프레임 높이
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// 프레임 스트라이드
    /// </summary>
    public int Stride { get; set; }

    /// <summary>
    /// 프레임 픽셀 포맷
    /// </summary>
    public string Format { get; set; } = "bgra";

    /// <summary>
    /// 시퀀스 번호 (프레임 순서)
    /// </summary>
    public long Sequence { get; init; }

    /// <summary>
    /// 타임스탬프 (Unix milliseconds)
    /// </summary>
    public long Timestamp { get; init; }

    /// <summary>
    /// 프레임 데이터
    /// </summary>
    public ReadOnlyMemory<byte> Data { get; set; }

    /// <summary>
    /// 추가 메타데이터
    /// </summary>
    public Dictionary<string, object> Metadata { get; } = [];

    #endregion

    #region Factory Methods

    /// <summary>
    /// BitmapEventArgs를 사용하여 FrameContext 생성
    /// 
    /// ArrayPool을 사용하여 GC 압력 최소화:
    /// - 프레임 크기의 버퍼를 풀에서 대여
    /// - Data/DataLength 필드 사용하여 직접 메모리 접근
    /// Dispose() 시 풀에 반환됨.
    /// </summary>
    public static FrameContext FromBitmapEventArgs(Domain.Events.BitmapEventArgs args, long sequence) {
        // ArrayPool에서 버퍼 대여 (GC 압력 최소화)
        var managedData = Pool.Rent(args.DataLength);
        // Only DataLength bytes are copied; the rented array may be larger, so Data is sliced to
        // that length.
        Marshal.Copy(args.Data, managedData, 0, args.DataLength);

        // The collection initializer adds the rented array to _rentedBuffers, so Dispose returns
        // it.
        return new FrameContext {
            Width = args.Width,
            Height = args.Height,
            Stride = args.Stride > 0 ? args.Stride : args.Width * RenderingConstants.BYTES_PER_PIXEL_ARGB,
            Sequence = sequence,
            Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            Data = new ReadOnlyMemory<byte>(managedData, 0, args.DataLength),  // 풀에서 대여한 배열
            Format = "bgra",
            _rentedBuffers = { managedData }  // 나중에 반환 위해 저장
        };
    }

    #endregion

    #region Data Methods (ArrayPool)

    /// <summary>
    /// ArrayPool에서 대여한 버퍼로 데이터 설정
    /// (FromBitmapEventArgs에서 직접 대여한 버퍼는 보호)
    /// </summary>
    public void SetDataFromPool(ReadOnlySpan<byte> source) {
        var buffer = Pool.Rent(source.Length);
        source.CopyTo(buffer);
        // Earlier buffers stay listed until Dispose; Data points only at the newest one.
        _rentedBuffers.Add(buffer);
        Data = new ReadOnlyMemory<byte>(buffer, 0, source.Length);
    }

    /// <summary>
    /// ArrayPool 버퍼로 데이터 설정 (복사 포함)
    /// 버퍼 소유권을 FrameContext로 이전 (호출자는 반환하지 않음)
    /// </summary>
    public void SetDataFromPool(byte[] source, int length) {
        var buffer = Pool.Rent(length);
        // The caller keeps source; only the rented copy is tracked and returned.
        Array.Copy(source, buffer, length);
        _rentedBuffers.Add(buffer);
        Data = new ReadOnlyMemory<byte>(buffer, 0, length);
    }

    /// <summary>
    /// Pool 버퍼를 복사 없이 직접 설정 (소유권 이전)
    /// EncodedFrameHandler에서 10MB 미만 프레임에 사용
    /// </summary>
    public void SetDataDirect(byte[] data, int length, string format) {
        // Tracked without copying, so the caller must not return data to the pool itself.
        _rentedBuffers.Add(data);
        Data = new ReadOnlyMemory<byte>(data, 0, length);
        Format = format;
    }

    /// <summary>
    /// Pooled 버퍼를 소유권과 함께 설정 (Dispose 시 자동 반환됨)
    /// </summary>
    public void SetPooledBuffer(byte[] pooledBuffer, int length) {
        _rentedBuffers.Add(pooledBuffer);
        Data = new ReadOnlyMemory<byte>(pooledBuffer, 0, length);
    }

    /// <summary>
    /// 마지막 Pool 버퍼를 소유권과 함께 반환 (Dispose 시 반환 안 함)
    /// EncodedFrame으로 버퍼를 이전할 때 사용
    /// </summary>
    public (byte[]? Buffer, int Length) TakeLastBuffer() {
        if (_rentedBuffers.Count == 0) return (null, 0);
        int lastIndex = _rentedBuffers.Count - 1;
        var buffer = _rentedBuffers[lastIndex];
        // Removed from the list so Dispose skips it; the new holder must return it.
        _rentedBuffers.RemoveAt(lastIndex);
        return (buffer, Data.Length);
    }

    #endregion

    public void Dispose() {
        // A second Dispose does nothing, so no array is returned twice.
        if (_disposed) return;

        // 빌린 풀 버퍼 반환
        foreach (var buffer in _rentedBuffers) {
            Pool.Return(buffer);
        }
        _rentedBuffers.Clear();

        _disposed = true;
    }
}
