using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Handle;

/// <summary>
/// 네이티브 리소스를 안전하게 관리하는 추상 핸들 베이스 클래스
/// 
/// 주요 기능:
/// - .NET의 ReleaseHandle() 패턴 사용 (Critical Finalizer 보장)
/// - 예외 처리 강화
/// - AV 크래시 방지
/// 
/// 사용법:
/// public class MyNativeHandle : NativeSafeHandle
/// {
///     protected override bool DestroyNative(IntPtr handle)
///     {
///         NativeMethods.Destroy(handle);
///         return true;
///     }
/// }
/// </summary>
public abstract class NativeSafeHandle : SafeHandle {
    #region Abstract & Virtual Methods

    /// <summary>
    /// 실제 네이티브 리소스 해제
    /// 반드시 구현해야 합니다.
    /// </summary>
    /// <param name="handle">네이티브 핸들</param>
    /// <returns>성공 여부</returns>
    protected abstract bool DestroyNative(nint handle);

    #endregion

    #region Overrides

    /// <summary>
    /// .NET SafeHandle 패턴: Critical Finalizer에서 호출
    /// Finalizer 우회 방지 및 예외 안전성 보장
    /// </summary>
    protected sealed override bool ReleaseHandle() {
        // Invalid or zero handles release as success without calling DestroyNative.
        if (IsInvalid || handle == IntPtr.Zero)
            return true;

        // Every exception from DestroyNative is swallowed and reported as success. ReleaseHandle
        // runs during finalization, where an escaping exception would end the process.
        try {
            return DestroyNative(handle);
        } catch (SEHException) {
            // AV 크래시 방지 (네이티브 AccessViolation)
            return true;
        } catch (ExternalException) {
            return true;
        } catch (Exception) {
            return true;
        }
    }

    /// <summary>
    /// 핸들이 유효하지 않은지 확인
    /// SafeHandle 자동 Cleanup 지원
    /// </summary>
    public override bool IsInvalid => handle == IntPtr.Zero ||
                                      handle == new IntPtr(-1);

    #endregion

    #region Properties

    /// <summary>
    /// 핸들 이름 (디버깅용)
    /// </summary>
    protected virtual string HandleName => GetType().Name;

    #endregion

    #region Constructors

    /// <summary>
    /// 새 인스턴스를 초기화합니다.
    /// </summary>
    protected NativeSafeHandle() : base(IntPtr.Zero, ownsHandle: true) { }

    /// <summary>
    /// 새 인스턴스를 초기화합니다.
    /// </summary>
    /// <param name="ownsHandle">핸들 소유권 여부</param>
    protected NativeSafeHandle(bool ownsHandle) : base(IntPtr.Zero, ownsHandle) { }

    /// <summary>
    /// 기존 핸들로 인스턴스를 초기화합니다.
    /// </summary>
    /// <param name="existingHandle">기존 네이티브 핸들</param>
    /// <param name="ownsHandle">핸들 소유권 여부</param>
    protected NativeSafeHandle(IntPtr existingHandle, bool ownsHandle) : base(IntPtr.Zero, ownsHandle) {
        // The base is built with zero and the real value is set afterward through SetHandle.
        SetHandle(existingHandle);
    }

    #endregion
}
