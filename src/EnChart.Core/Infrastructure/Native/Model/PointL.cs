/*
 * Packed pair of ints laid out exactly like PointI; the two implicit conversions copy X and Y
 * across, so either type can be used where the other is expected.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 整數型別 - 8 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PointL
{
    public static readonly PointL Zero = new(0, 0);

    public int X;
    public int Y;

    public PointL(int x, int y)
    {
        X = x;
        Y = y;
    }

    #region Conversions
    // PointI <-> PointL (雙向)
    public static implicit operator PointL(PointI point) => new(point.X, point.Y);
    public static implicit operator PointI(PointL point) => new(point.X, point.Y);
    #endregion
}
