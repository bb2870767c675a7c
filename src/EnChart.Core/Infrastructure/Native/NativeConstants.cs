/*
 * Keeps the native library name as a compile-time constant so attributes can reference it.
 */
namespace EnChart.Core.Infrastructure.Native;

internal static class NativeConstants
{
    public const string DllName = "EnChart.Native";
}
