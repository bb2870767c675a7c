using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Handle.Layer;

/// <summary>
/// IEncLayerMgr SafeHandle
/// 
/// 레이어 관리자 핸들
/// 
/// 특징:
/// - Chart Reference Counting으로 Chart Dispose 전까지 유지
/// - 생성 시 Chart 생성 완료 필수
/// - Lifecycle은 Chart에 종속
/// - Finalizer로 Chart Dispose 시 자동 정리
/// </summary>
public class EncLayerMgrSafeHandle : NativeSafeHandle {
    #region Fields

    private const string Dll = "EnChart.Native";

    /// <summary>
    /// Ownership is also kept here because DestroyNative decides from this flag whether to call the
    /// native destroy.
    /// </summary>
    private readonly bool _ownsHandle;

    #endregion

    #region Native Methods

    /// <summary>
    /// LayerMgr 생성
    /// 
    /// 중요: chart가 완전히 생성된 후에 호출해야 합니다.
    /// </summary>
    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern nint IEncLayerMgr_Create(EnChartSafeHandle chart);

    /// <summary>
    /// LayerMgr 파괴
    /// </summary>
    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern void IEncLayerMgr_Destroy(nint handle);

    #endregion

    #region Constructors

    /// <summary>
    /// EncLayerMgrSafeHandle 초기화
    /// </summary>
    public EncLayerMgrSafeHandle() : base(false) {
        // Starts with a zero handle and no ownership, so IsInvalid is true until a handle is set.
        _ownsHandle = false;
    }

    /// <summary>
    /// 기존 핸들로 초기화
    /// </summary>
    public EncLayerMgrSafeHandle(nint handle, bool ownsHandle = false) : base(ownsHandle) {
        // The handle is set as given. A zero or -1 value leaves the instance invalid.
        SetHandle(handle);
        _ownsHandle = ownsHandle;
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// 새 LayerMgr 생성
    /// 
    /// 주의:
    /// - chart는 완전히 생성되어 있어야 합니다 (이 메서드 호출 전)
    /// - 생성 후 chart가 Dispose 되면 이 핸들은 무효화됩니다
    /// </summary>
    public static EncLayerMgrSafeHandle Create(EnChartSafeHandle chart) {
        // The chart is passed as a SafeHandle, so the marshaller keeps its reference count raised
        // for the length of the call.
        var incompleteHandle = IEncLayerMgr_Create(chart);
        // Wrapping happens before the validity check. A failed create is then held by an invalid
        // handle, and ReleaseHandle skips it.
        var handle = new EncLayerMgrSafeHandle(incompleteHandle, true);

        // Both zero and -1 count as a failed create.
        if (handle.IsInvalid) {
            throw new InvalidOperationException("Failed to create IEncLayerMgr instance");
        }

        return handle;
    }

    #endregion

    #region DestroyNative

    protected override string HandleName => "EncLayerMgrSafeHandle";

    protected override bool DestroyNative(nint handle) {
        // A non-owning handle never calls IEncLayerMgr_Destroy but still reports a successful
        // release.
        if (_ownsHandle) {
            IEncLayerMgr_Destroy(handle);
        }
        return true;
    }

    #endregion
}
