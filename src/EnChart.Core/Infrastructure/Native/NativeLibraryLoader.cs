/*
 * Loads one platform-specific native library from a given directory and keeps its handle in one
 * static field, with a lock so Load and Unload calls cannot interleave. Load picks the file name
 * by operating system, checks that the file exists, then loads it. Unload frees the handle and
 * clears the field so a later Load can load again.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native
{
    public static class NativeLibraryLoader
    {
        private static IntPtr _libraryHandle = IntPtr.Zero;
        private static readonly object _lock = new();

        public static void Load(string libraryPath)
        {
            lock (_lock)
            {
                // Once a handle is held, later calls return at once, even with a different path,
                // so the path only matters for the first load after startup or after Unload.
                if (_libraryHandle != IntPtr.Zero)
                {
                    return;
                }

                var libraryName = GetLibraryName();
                var fullPath = Path.Combine(libraryPath, libraryName);

                // Checking first makes a missing file fail with FileNotFoundException, which
                // leaves DllNotFoundException for a file that exists but cannot be loaded.
                if (!File.Exists(fullPath))
                {
                    throw new FileNotFoundException(
                        $"Native library not found: {fullPath}. " +
                        "Please ensure EnChart.Native is built and placed in the correct location.");
                }

                if (!NativeLibrary.TryLoad(fullPath, out _libraryHandle))
                {
                    throw new DllNotFoundException(
                        $"Failed to load native library: {fullPath}. " +
                        "Ensure all dependencies (enchart.dll) are in the same directory.");
                }
            }
        }

        public static void Unload()
        {
            lock (_lock)
            {
                if (_libraryHandle != IntPtr.Zero)
                {
                    NativeLibrary.Free(_libraryHandle);
                    _libraryHandle = IntPtr.Zero;
                }
            }
        }

        private static string GetLibraryName()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "EnChart.Native.dll";
            }
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return "libEnChart.Native.so";
            }
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return "libEnChart.Native.dylib";
            }
            
            throw new PlatformNotSupportedException($"Unsupported platform: {RuntimeInformation.OSDescription}");
        }
    }
}
