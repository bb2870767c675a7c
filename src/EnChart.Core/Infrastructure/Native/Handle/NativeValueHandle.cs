using System.Buffers;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Handle;

/// <summary>
/// GCHandle + Pinned을 래핑하여 값 타입을 네이티브에 전달
/// 
/// 주요 기능:
/// - 값 타입(structs)을 네이티브 함수에 전달할 수 있게 핀 고정
/// - GCHandle을 통한 수명 관리
/// - Dispose 패턴으로 명시적 수명 관리
/// - Finalizer로 이중 보호
/// 
/// 사용 예:
/// - chart_init(&amp;options): ref options로 핀 고정 후 전달
/// </summary>
public sealed class NativeValueHandle<T> : IDisposable
    where T : unmanaged {
    #region Fields

    private readonly T[] _array;
    private GCHandle _handle;
    private bool _disposed;

    #endregion

    #region Constructors

    /// <summary>
    /// 단일 값을 핀 고정합니다.
    /// </summary>
    /// <param name="value">핀 고정할 값</param>
    public NativeValueHandle(T value) {
        // The value is copied into a one-element array. Native writes go to that array and are
        // read back through Value, not through the caller's original variable.
        _array = new[] { value };
        // Pinned allocation keeps the array at a fixed address, so AddrOfPinnedObject stays valid
        // until Free.
        _handle = GCHandle.Alloc(_array, GCHandleType.Pinned);
    }

    #endregion

    #region Properties

    /// <summary>
    /// 첫 번째 요소의 포인터 (핀 고정된 메모리 주소)
    /// </summary>
    public nint Pointer {
        get {
            ObjectDisposedException.ThrowIf(_disposed, this);
            // The returned address is only usable until Dispose frees the GCHandle.
            return _handle.AddrOfPinnedObject();
        }
    }

    /// <summary>
    /// 리소스가 유효한지 확인
    /// </summary>
    public bool IsValid => !_disposed && _handle.IsAllocated;

    /// <summary>
    /// 핀 고정된 첫 번째 단일 값
    /// </summary>
    public T Value {
        get {
            ObjectDisposedException.ThrowIf(_disposed, this);
            return _array[0];
        }
        set {
            ObjectDisposedException.ThrowIf(_disposed, this);
            // Writes go into the pinned array, so native code reading Pointer sees the new value.
            _array[0] = value;
        }
    }

    #endregion

    #region Implicit Conversions

    /// <summary>
    /// 포인터로 암시적 변환 지원
    /// P/Invoke에서 NativeValueHandle를 함수 인자로 바로 사용 가능
    /// </summary>
    public static implicit operator nint(NativeValueHandle<T> handle) {
        // A null handle converts to zero. A disposed handle throws ObjectDisposedException.
        return handle?.Pointer ?? IntPtr.Zero;
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// 핀 고정된 리소스 명시적 해제
    /// </summary>
    public void Dispose() {
        if (_disposed) return;

        // Free is guarded by IsAllocated, so the array is released only once even if Dispose runs
        // from the finalizer.
        if (_handle.IsAllocated) {
            _handle.Free();
        }

        _disposed = true;

        // Finalizer 불필요 (이미 명시적 해제됨)
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Finalizer: Dispose()가 호출되지 않았을 경우 안전망
    /// </summary>
    ~NativeValueHandle() {
        // The finalizer frees the pinning GCHandle when Dispose was never called.
        Dispose();
    }

    #endregion
}
