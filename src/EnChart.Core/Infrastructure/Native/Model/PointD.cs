/*
 * Sequential, one-byte-packed pair of doubles for passing coordinates to native code; field order
 * X then Y fixes the 16-byte layout, and the float and int pairs widen into it implicitly.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 雙精度 - 16 bytes: X = lon, Y = lat
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PointD
{
    public static readonly PointD Zero = new(0, 0);

    public double X;
    public double Y;

    public PointD(double x, double y)
    {
        X = x;
        Y = y;
    }

    #region Conversions
    public static implicit operator PointD(PointF point) => new(point.X, point.Y);
    public static implicit operator PointD(PointI point) => new(point.X, point.Y);
    /// <summary>
    /// Explicit because narrowing each double to float can lose precision.
    /// </summary>
    public static explicit operator PointF(PointD point) => new((float)point.X, (float)point.Y);
    #endregion
}
