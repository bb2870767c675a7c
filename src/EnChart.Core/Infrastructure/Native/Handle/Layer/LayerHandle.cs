using System.Collections.Concurrent;
using EnChart.Core.Shared.Constants;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Handle.Layer;

/// <summary>
/// Layer 타입별 SafeHandle
/// 
/// 특징:
/// - LayerType에 따라 올바른 Native Destroy 함수 자동 호출
/// - Factory 메서드로 타입별 생성 안전성 보장
/// - 예외 처리 및 리소스 정리 자동화
/// </summary>
public sealed class LayerHandle : NativeSafeHandle {
    #region Static Fields

    /// <summary>
    /// LayerType별 Native Destroy 함수 매핑
    /// - 하나의 소스에서 관리
    /// - 새로운 LayerType 추가 시 쉽게 확장 가능
    /// </summary>
    private static readonly Dictionary<LayerType, DestroyFunc> DestroyFunctions = new() {
        { LayerType.None,      Native.IEncLayer_Destroy },
        { LayerType.User,      Native.IEncLayer_Destroy },
        { LayerType.Ownship,   Native.IEncOwnshipLayer_Destroy },
        { LayerType.Overlay,   Native.IEncOverlayLayer_Destroy },
        { LayerType.Symbol,    Native.IEncSymbolLayer_Destroy },
        { LayerType.Shape,     Native.IEncShapeLayer_Destroy }
    };

    #endregion

    #region Fields

    /// <summary>
    /// Fixed at construction. It chooses the destroy function and appears in HandleName.
    /// </summary>
    private readonly LayerType _type;
    private readonly DestroyFunc? _destroyFunc;

    #endregion

    #region Delegates

    /// <summary>
    /// Layer 파괴 함수 Delegate
    /// </summary>
    private delegate void DestroyFunc(nint handle);

    #endregion

    #region Constructors

    /// <summary>
    /// 기본 생성자 (무효 핸들)
    /// </summary>
    private LayerHandle() : base(false) {
        _type = LayerType.None;
        _destroyFunc = null;
    }

    /// <summary>
    /// Layer 핸들 생성
    /// </summary>
    private LayerHandle(nint handle, LayerType type, bool ownsHandle) : base(handle, ownsHandle) {
        _type = type;
        // Only owning handles resolve a destroy function. Non-owning handles keep null and rely on
        // the type fallback in DestroyNative.
        _destroyFunc = ownsHandle ? GetDestroyFunc(type) : null;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Layer 타입
    /// </summary>
    public LayerType Type => _type;

    /// <summary>
    /// 핸들 이름
    /// </summary>
    protected override string HandleName => $"LayerHandle({_type})";

    #endregion

    #region Factory Methods

    /// <summary>
    /// LayerType에 해당하는 파괴 함수 가져오기
    /// LayerType이 DestroyFunctions에 없으면 기본 Layer Destroy 사용
    /// </summary>
    private static DestroyFunc GetDestroyFunc(LayerType type) {
        // Area, Simulator and VesselLayer have no entry in DestroyFunctions. They fall back to
        // IEncLayer_Destroy, which matches the IEncLayer_Create used for them in Create.
        return DestroyFunctions.TryGetValue(type, out var func)
            ? func
            : Native.IEncLayer_Destroy;
    }

    /// <summary>
    /// Native 반환 핸들로 LayerHandle 생성
    /// </summary>
    internal static LayerHandle WrapExisting(nint handle, LayerType type, bool ownsHandle = false) {
        // A zero pointer gives a non-owning invalid handle of type None. The requested type and
        // ownsHandle are ignored in that case.
        if (handle == IntPtr.Zero)
            return CreateNull();

        // The default is non-owning, so a wrapped native-returned pointer is not destroyed unless
        // the caller passes ownsHandle true.
        return new LayerHandle(handle, type, ownsHandle);
    }

    /// <summary>
    /// 무효한 핸들 생성 (초기화만)
    /// </summary>
    public static LayerHandle CreateNull() {
        return new LayerHandle();
    }

    /// <summary>
    /// 타입별 LayerHandle 생성
    /// </summary>
    /// <param name="type">Layer 타입</param>
    /// <param name="id">Layer ID</param>
    /// <param name="fShow">Layer 표시 여부</param>
    /// <returns>LayerHandle</returns>
    /// <exception cref="InvalidOperationException">Native 생성 실패</exception>
    public static LayerHandle Create(LayerType type, uint id, bool fShow = true) {
        // The native create functions take the show flag as a short: 1 for shown, 0 for hidden.
        short fShowShort = (short)(fShow ? 1 : 0);

        // Each create must pair with the destroy that GetDestroyFunc returns for the same type.
        // For example, Ownship creates with IEncOwnshipLayer_Create and destroys with
        // IEncOwnshipLayer_Destroy.
        var incompleteHandle = type switch {
            LayerType.Ownship => Native.IEncOwnshipLayer_Create(id, fShowShort),
            LayerType.Overlay => Native.IEncOverlayLayer_Create(id, fShowShort),
            LayerType.Symbol => Native.IEncSymbolLayer_Create(id, fShowShort),
            LayerType.Shape => Native.IEncShapeLayer_Create(id, fShowShort),

            // 일반/기본 레이어 처리
            LayerType.User or
            LayerType.Area or
            LayerType.Simulator or
            LayerType.VesselLayer or
            LayerType.None => Native.IEncLayer_Create(id, fShowShort),

            _ => Native.IEncLayer_Create(id, fShowShort)  // fallback
        };

        // A null result from the native create becomes an exception, so Create never returns an
        // invalid handle.
        if (incompleteHandle == IntPtr.Zero) {
            throw new InvalidOperationException($"Failed to create {type} layer instance");
        }

        // Handles made by Create always own the native layer and destroy it on release.
        return new LayerHandle(incompleteHandle, type, true);
    }

    #endregion

    #region Type Verification

    /// <summary>
    /// Layer 타입 확인
    /// </summary>
    public bool IsType(LayerType type) => _type == type;

    /// <summary>
    /// Layer 타입 확인 및 예외 발생
    /// </summary>
    public void RequireType(LayerType type) {
        // The check is against the type recorded at wrap or create time, not a type queried from
        // native code.
        if (_type != type) {
            throw new InvalidOperationException(
                $"Expected layer type {type}, but got {_type}");
        }
    }

    #endregion

    #region Internal Methods (Used by LayerCache)

    /// <summary>
    /// 핸들을 무효화합니다 (LayerCache에서 전송 후 호출).
    /// 이미 SetHandle(IntPtr.Zero)로 설정된 핸들도 처리합니다.
    /// </summary>
    internal void MarkAsReleased() {
        // SetHandleAsInvalid만으로 충분
        // - handle != zero: 핸들 무효화
        // - handle == zero: SetHandleAsInvalid 내부에서 처리
        SetHandleAsInvalid();
    }

    #endregion

    #region DestroyNative

    /// <summary>
    /// Layer 타입별 적절한 Destroy 함수 호출
    /// </summary>
    protected override bool DestroyNative(nint handle) {
        // When _destroyFunc is set, it was resolved at construction for an owning handle.
        // Otherwise the function is looked up again from _type.
        if (_destroyFunc != null) {
            _destroyFunc(handle);
        } else {
            // Fallback: Type에서 Destroy 함수조회
            GetDestroyFunc(_type)(handle);
        }
        // Always reports success. Exceptions from the native destroy are handled in
        // NativeSafeHandle.ReleaseHandle.
        return true;
    }

    /// <summary>
    /// LayerType별 파괴 함수 (DestroyFunctions 딕셔너리 사용)
    /// </summary>
    private static class Native {
        /// <summary>
        /// Every LayerHandle entry point loads from this one library and uses the Cdecl convention.
        /// </summary>
        private const string Dll = "EnChart.Native";

        #region Layer (기본) Methods

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint IEncLayer_Create(uint id, short f_show);

        #endregion

        #region Destroy Methods (Cross-type)

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IEncLayer_Destroy(nint handle);

        #endregion

        #region Ownship Layer Methods

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint IEncOwnshipLayer_Create(uint id, short fShow);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IEncOwnshipLayer_Destroy(nint handle);

        #endregion

        #region Overlay Layer Methods

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint IEncOverlayLayer_Create(uint id, short fShow);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IEncOverlayLayer_Destroy(nint handle);

        #endregion

        #region Symbol Layer Methods

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint IEncSymbolLayer_Create(uint id, short fShow);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IEncSymbolLayer_Destroy(nint handle);

        #endregion

        #region Shape Layer Methods

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint IEncShapeLayer_Create(uint id, short fShow);

        [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void IEncShapeLayer_Destroy(nint handle);

        #endregion
    }

    #endregion
}
