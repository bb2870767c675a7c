/*
 * Packed pair of floats laid out X then Y with no padding; an int pair widens into it implicitly,
 * converting each coordinate to float.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 單精度 - 8 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PointF
{
    public static readonly PointF Zero = new(0, 0);

    public float X;
    public float Y;

    public PointF(float x, float y)
    {
        X = x;
        Y = y;
    }

    #region Conversions
    public static implicit operator PointF(PointI point) => new(point.X, point.Y);
    #endregion
}
