/*
 * Wraps the native chart instance in a safe handle. Create calls the native constructor with the
 * config path, canvas size, background color and size limits, stores the returned pointer, and
 * throws if the base type reports it invalid. Release goes through DestroyNative, which calls the
 * native destroy function with the stored pointer.
 */
using System.Runtime.InteropServices;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Handle;

/// <summary>
/// EnChart 主句柄 - 管理 IEnChart 生命週期
/// </summary>
public class EnChartSafeHandle : NativeSafeHandle
{
    protected override string HandleName => nameof(EnChartSafeHandle);

    #region Native P/Invoke

    /// <summary>
    /// The parameter attribute marshals the config path as UTF-8, which overrides the Ansi CharSet
    /// for that argument.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern IntPtr IEnChart_Create(
        [MarshalAs(UnmanagedType.LPUTF8Str)] string cfgfile,
        uint width,
        uint height,
        uint bcolor,
        uint max_w,
        uint max_h);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern void IEnChart_Destroy(IntPtr handle);

    #endregion

    public EnChartSafeHandle() : base()
    {
    }

    /// <summary>
    /// 建立 EnChart 實例
    /// </summary>
    /// <param name="configFile">配置檔路徑</param>
    /// <param name="width">畫布寬度（像素）</param>
    /// <param name="height">畫布高度（像素）</param>
    /// <param name="bgColor">背景色 (ARGB)</param>
    /// <param name="maxW">最大寬度</param>
    /// <param name="maxH">最大高度</param>
    public static EnChartSafeHandle Create(
        string configFile,
        uint width,
        uint height,
        uint bgColor = 0,
        uint maxW = RenderingConstants.MAX_WIDTH,
        uint maxH = RenderingConstants.MAX_HEIGHT)
    {
        var handle = new EnChartSafeHandle();
        var ptr = IEnChart_Create(configFile, width, height, bgColor, maxW, maxH);
        // The pointer is stored before the validity check so that IsInvalid tests the value the
        // native call returned.
        handle.SetHandle(ptr);

        if (handle.IsInvalid)
        {
            throw new InvalidOperationException("Failed to create IEnChart instance. Check config file and native library.");
        }

        return handle;
    }

    protected override bool DestroyNative(IntPtr handle)
    {
        IEnChart_Destroy(handle);
        return true;
    }
}
