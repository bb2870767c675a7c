/*
 * A line segment of two single-precision points, packed with no padding for native interop.
 * Equality and hashing combine both endpoints in order, and == and != defer to Equals. LineI
 * converts in implicitly, and there is no conversion back to LineI.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 浮點型別 - 16 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct LineF : IEquatable<LineF>
{
    public static readonly LineF Empty = new(PointF.Zero, PointF.Zero);

    // P1 (0-7), P2 (8-15)
    public PointF P1;           // 0-7 (8 bytes)
    public PointF P2;           // 8-15 (8 bytes)

    public LineF(PointF p1, PointF p2)
    {
        P1 = p1;
        P2 = p2;
    }

    /// <summary>
    /// A convenience overload that builds both points from raw coordinates. For example, (0, 0, 3,
    /// 4) gives a segment from the origin to (3, 4).
    /// </summary>
    public LineF(float x1, float y1, float x2, float y2)
    {
        P1 = new PointF(x1, y1);
        P2 = new PointF(x2, y2);
    }

    #region Equality

    public readonly bool Equals(LineF other) => P1.Equals(other.P1) && P2.Equals(other.P2);
    public override readonly bool Equals(object? obj) => obj is LineF other && Equals(other);
    public override readonly int GetHashCode() => HashCode.Combine(P1, P2);
    public override readonly string ToString() => $"[{P1} -> {P2}]";

    public static bool operator ==(LineF left, LineF right) => left.Equals(right);
    public static bool operator !=(LineF left, LineF right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions

    // LineF <- LineI
    public static implicit operator LineF(LineI line) => new(line.P1, line.P2);

    // 不需要到 LineI 的自動轉換 (會損失精度)

    #endregion
}
