/*
 * Exception signalling a crash of a native instance, with the standard three constructors; the
 * parameterless one supplies a fixed default message.
 */
using System;

namespace EnChart.Core.Shared.Exceptions
{
    public class NativeInstanceCrashException : Exception
    {
        public NativeInstanceCrashException()
            : base("Native instance crash occurred")
        {
        }

        public NativeInstanceCrashException(string message)
            : base(message)
        {
        }

        public NativeInstanceCrashException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
