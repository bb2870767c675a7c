/*
 * Packed pair of 32-bit ints laid out X then Y, with Pack = 1 so the struct is exactly two ints.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 整數型別 - 8 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PointI
{
    public static readonly PointI Zero = new(0, 0);

    public int X;
    public int Y;

    public PointI(int x, int y)
    {
        X = x;
        Y = y;
    }
}
