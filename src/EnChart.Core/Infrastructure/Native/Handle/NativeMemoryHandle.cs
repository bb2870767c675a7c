using System.Buffers;

namespace EnChart.Core.Infrastructure.Native.Handle;

/// <summary>
/// Memory&lt;T&gt; / ReadOnlyMemory&lt;T&gt;를 핀 고정하여 네이티브 포인터 제공
/// 
/// 주요 기능:
/// - 이미 할당된 배열/버퍼를 네이티브에 전달
/// - Memory&lt;T&gt; 기반으로 다양한 소스(ArrayPool, 배열 등) 지원
/// - Dispose 패턴으로 명시적 수명 관리
/// - Finalizer로 이중 보호
/// 
/// 사용 예:
/// - chart_load_user_area(data.Memory): 색상 팔레트 등 대용량 데이터
/// - chart_add_object_internal(data.ReadOnlyMemory): 피처 바이너리 데이터
/// </summary>
public sealed class NativeMemoryHandle<T> : IDisposable
    where T : unmanaged {
    #region Fields

    /// <summary>
    /// Not readonly, because Dispose is called on this struct field and must act on the stored
    /// value.
    /// </summary>
    private MemoryHandle _handle;
    private readonly int _count;
    private bool _disposed;

    #endregion

    #region Constructors

    /// <summary>
    /// Memory&lt;T&gt;를 핀 고정합니다.
    /// </summary>
    /// <param name="memory">핀 고정할 Memory</param>
    public NativeMemoryHandle(Memory<T> memory) {
        // The memory stays pinned until Dispose or finalization, so the GC cannot move it while
        // native code holds Pointer.
        _handle = memory.Pin();
        // Count is in elements, not bytes. For example, 256 ints give a Count of 256 and 1024
        // bytes.
        _count = memory.Length;
    }

    /// <summary>
    /// ReadOnlyMemory&lt;T&gt;를 핀 고정합니다.
    /// </summary>
    /// <param name="memory">핀 고정할 ReadOnlyMemory</param>
    public NativeMemoryHandle(ReadOnlyMemory<T> memory) {
        _handle = memory.Pin();
        _count = memory.Length;
    }

    #endregion

    #region Properties

    /// <summary>
    /// 핀 고정된 메모리의 포인터 (첫 번째 요소)
    /// </summary>
    public unsafe nint Pointer {
        get {
            ObjectDisposedException.ThrowIf(_disposed, this);
            // Valid only while this object is undisposed. A pointer kept past Dispose refers to
            // unpinned memory.
            return (nint)_handle.Pointer;
        }
    }

    /// <summary>
    /// 요소 개수
    /// </summary>
    public int Count => _count;

    /// <summary>
    /// 리소스가 유효한지 확인
    /// </summary>
    public bool IsValid => !_disposed;

    #endregion

    #region Implicit Conversions

    /// <summary>
    /// 포인터로 암시적 변환 지원
    /// P/Invoke에서 NativeMemoryHandle를 함수 인자로 바로 사용 가능
    /// </summary>
    public static implicit operator nint(NativeMemoryHandle<T> handle) {
        // A null handle converts to zero. A disposed handle throws ObjectDisposedException.
        return handle?.Pointer ?? IntPtr.Zero;
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// 핀 고정된 리소스 명시적 해제
    /// </summary>
    public void Dispose() {
        // Repeated Dispose calls, including the one from the finalizer, unpin only once.
        if (_disposed) return;

        _handle.Dispose();
        _disposed = true;

        // Finalizer 불필요 (이미 명시적 해제됨)
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Finalizer: Dispose()가 호출되지 않았을 경우 안전망
    /// </summary>
    ~NativeMemoryHandle() {
        // The finalizer unpins through the same path as Dispose when Dispose was never called.
        Dispose();
    }

    #endregion
}
