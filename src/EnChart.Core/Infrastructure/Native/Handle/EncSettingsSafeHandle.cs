/*
 * Holds a native settings interface that is either created here for a chart and owned, or obtained
 * elsewhere and only borrowed. Ownership is fixed at construction. Create builds an owning handle
 * and throws if the base reports it invalid. The parameterless constructor, and the other
 * constructor with its default argument, yield non-owning handles.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Handle;

/// <summary>
/// EncSettings 句柄 - 設定接口
/// </summary>
public class EncSettingsSafeHandle : NativeSafeHandle
{
    /// <summary>
    /// Kept alongside the value passed to the base so that DestroyNative can skip the native
    /// destroy call for borrowed handles. Borrowed handles still report success.
    /// </summary>
    private readonly bool _ownsHandle;

    protected override string HandleName => nameof(EncSettingsSafeHandle);

    #region Native P/Invoke

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr IEncSettings_Create(EnChartSafeHandle chart);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern void IEncSettings_Destroy(IntPtr handle);

    #endregion

    /// <summary>
    /// 建構函式（用於從 get_settings 獲取的非擁有句柄）
    /// </summary>
    public EncSettingsSafeHandle() : base(false)
    {
        _ownsHandle = false;
    }

    /// <summary>
    /// 建構函式（用於 Create 方式管理的句柄）
    /// </summary>
    public EncSettingsSafeHandle(IntPtr handle, bool ownsHandle = false) : base(ownsHandle)
    {
        SetHandle(handle);
        _ownsHandle = ownsHandle;
    }

    /// <summary>
    /// 建立新的 EncSettings 實例
    /// </summary>
    public static EncSettingsSafeHandle Create(EnChartSafeHandle chart)
    {
        var handle = new EncSettingsSafeHandle(
            IEncSettings_Create(chart),
            ownsHandle: true);

        if (handle.IsInvalid)
        {
            throw new InvalidOperationException("Failed to create IEncSettings instance");
        }

        return handle;
    }

    protected override bool DestroyNative(IntPtr handle)
    {
        if (_ownsHandle)
        {
            IEncSettings_Destroy(handle);
        }
        return true;
    }
}
