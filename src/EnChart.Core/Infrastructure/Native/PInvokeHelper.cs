/*
 * Wraps calls into the EnChart.Native library so that native crashes surface as managed
 * exceptions, and exposes the errors the native side records. Native errors reach managed code in
 * two ways. They are pushed through a callback, registered once, that logs each one and raises
 * NativeErrorOccurred. They can also be pulled by querying the last recorded error fields and then
 * clearing them. Log output goes through the optional delegates given to SetLogger; until it is
 * called, messages are dropped.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Shared.Exceptions;

namespace EnChart.Core.Infrastructure.Native
{
    public static class PInvokeHelper
    {
        public const short ENCHART_ERROR_SEH_EXCEPTION = -99;
        public const short ENCHART_ERROR_CPP_EXCEPTION = -98;
        public const short ENCHART_ERROR_INVALID_HANDLE = -1;

        private static Action<string>? _logError;
        private static Action<string>? _logInfo;

        /// <summary>
        /// Keeps the delegate handed to native code reachable, so the garbage collector cannot
        /// collect it while native code may still call through its function pointer.
        /// </summary>
        private static NativeErrorCallback? _nativeErrorCallbackDelegate;

        /// <summary>
        /// Read and written only under _callbackLock, so registration happens at most once; a
        /// failed attempt leaves it false and a later call retries.
        /// </summary>
        private static bool _callbackRegistered = false;
        private static readonly object _callbackLock = new();

        /// <summary>
        /// Cdecl and the UTF-8 string marshalling must match the signature the native side calls
        /// back with.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void NativeErrorCallback(
            [MarshalAs(UnmanagedType.LPUTF8Str)] string funcName,
            uint errorCode,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string message);

        /// <summary>
        /// Raised with a null sender because the class is static.
        /// </summary>
        public static event EventHandler<NativeErrorEventArgs>? NativeErrorOccurred;

        /// <summary>
        /// Replaces both loggers, so omitting logInfo clears an info logger set earlier.
        /// </summary>
        public static void SetLogger(Action<string> logError, Action<string>? logInfo = null)
        {
            _logError = logError;
            _logInfo = logInfo;
        }

        public static void RegisterNativeErrorCallback()
        {
            lock (_callbackLock)
            {
                if (_callbackRegistered)
                {
                    return;
                }

                try
                {
                    NativeErrorCallback callback = OnNativeErrorCallback;
                    // Stored before the native call, so the delegate is rooted before native code
                    // receives its pointer.
                    _nativeErrorCallbackDelegate = callback;
                    
                    EnChart_SetNativeErrorCallback(callback);
                    // Set only after the native call returns without throwing.
                    _callbackRegistered = true;
                    _logInfo?.Invoke("Native error callback registered");
                }
                catch (Exception ex)
                {
                    // Load or entry-point failures such as DllNotFoundException are logged and
                    // swallowed, leaving the flag false.
                    _logError?.Invoke($"Failed to register native error callback: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Runs on whichever thread native code invokes it from, so event handlers may run off the
        /// UI thread; the code prints as eight hex digits, e.g. 5 becomes 0x00000005.
        /// </summary>
        private static void OnNativeErrorCallback(string funcName, uint errorCode, string message)
        {
            _logError?.Invoke($"Native error in {funcName}: Code=0x{errorCode:X8}, Message={message}");
            NativeErrorOccurred?.Invoke(null, new NativeErrorEventArgs(funcName, errorCode, message));
        }

        public static NativeErrorInfo? GetLastNativeError()
        {
            try
            {
                // The other error fields are read only when the native side reports that an error
                // is recorded.
                if (!EnChart_HasNativeError())
                {
                    return null;
                }

                var errorCode = EnChart_GetLastNativeErrorCode();
                var messagePtr = EnChart_GetLastNativeErrorMessage();
                var funcNamePtr = EnChart_GetLastNativeErrorFuncName();

                // A null pointer becomes an empty string, so the returned record never holds null
                // text; the text is copied and the pointer is not freed here.
                var message = messagePtr != IntPtr.Zero 
                    ? Marshal.PtrToStringUTF8(messagePtr) ?? "" 
                    : "";
                var funcName = funcNamePtr != IntPtr.Zero 
                    ? Marshal.PtrToStringUTF8(funcNamePtr) ?? "" 
                    : "";

                return new NativeErrorInfo(funcName, errorCode, message);
            }
            catch
            {
                // Any failure, including the library not loading, yields null, the same result as
                // having no error.
                return null;
            }
        }

        public static void ClearNativeError()
        {
            try
            {
                // Exceptions are swallowed, so clearing does nothing if the library cannot be
                // called.
                EnChart_ClearNativeError();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only SEHException and the crash codes in IsNativeCrash are wrapped in
        /// NativeInstanceCrashException; every other exception propagates unchanged. SEHException
        /// derives from ExternalException, so its clause runs first whatever its error code.
        /// </summary>
        public static void ExecuteSafe(Action action, string methodName)
        {
            try
            {
                action();
            }
            catch (SEHException sehEx)
            {
                _logError?.Invoke($"SEHException in {methodName}: {sehEx.Message}");
                throw new NativeInstanceCrashException(
                    $"Native crash in {methodName}: SEH Exception",
                    sehEx);
            }
            catch (ExternalException extEx) when (IsNativeCrash(extEx))
            {
                _logError?.Invoke($"ExternalException in {methodName}: 0x{extEx.ErrorCode:X8}");
                throw new NativeInstanceCrashException(
                    $"Native crash in {methodName}: External Exception (0x{extEx.ErrorCode:X8})",
                    extEx);
            }
        }

        public static T ExecuteSafe<T>(Func<T> func, string methodName)
        {
            // The default value only satisfies definite assignment: result is returned only after
            // func completes, because any exception leaves ExecuteSafe before the return.
            T result = default!;
            ExecuteSafe(() => { result = func(); }, methodName);
            return result;
        }

        /// <summary>
        /// Used as an exception filter, so codes that do not match are never caught. ErrorCode is
        /// an int, so each status is cast unchecked to its negative int form for comparison.
        /// </summary>
        private static bool IsNativeCrash(ExternalException ex)
        {
            return ex.ErrorCode switch
            {
                // STATUS_BREAKPOINT
                unchecked((int)0x80000003) => true,
                // STATUS_ACCESS_VIOLATION
                unchecked((int)0xC0000005) => true,
                // STATUS_STACK_OVERFLOW
                unchecked((int)0xC00000FD) => true,
                // STATUS_STACK_BUFFER_OVERRUN
                unchecked((int)0xC0000409) => true,
                _ => false
            };
        }

        #region Native Error Query

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern void EnChart_SetNativeErrorCallback(NativeErrorCallback callback);

        /// <summary>
        /// I1 marshals the return as a one-byte bool rather than the default four-byte BOOL.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool EnChart_HasNativeError();

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint EnChart_GetLastNativeErrorCode();

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr EnChart_GetLastNativeErrorMessage();

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr EnChart_GetLastNativeErrorFuncName();

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern void EnChart_ClearNativeError();

        #endregion
    }

    /// <summary>
    /// Snapshot returned by GetLastNativeError; both strings are non-null.
    /// </summary>
    public record NativeErrorInfo(string FuncName, uint ErrorCode, string Message);

    /// <summary>
    /// Carries the same three values the native callback passes to OnNativeErrorCallback.
    /// </summary>
    public class NativeErrorEventArgs : EventArgs
    {
        public string FuncName { get; }
        public uint ErrorCode { get; }
        public string Message { get; }

        public NativeErrorEventArgs(string funcName, uint errorCode, string message)
        {
            FuncName = funcName;
            ErrorCode = errorCode;
            Message = message;
        }
    }
}
