/*
 * A line segment of two PointL endpoints, packed with no padding for native interop. Equality
 * checks each endpoint in order. LineL and LineI convert into each other implicitly in both
 * directions, so either can be passed where the other is expected.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 整數型別 - 16 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct LineL : IEquatable<LineL>
{
    public static readonly LineL Empty = new(PointL.Zero, PointL.Zero);

    // P1 (0-7), P2 (8-15)
    public PointL P1;           // 0-7 (8 bytes)
    public PointL P2;           // 8-15 (8 bytes)

    public LineL(PointL p1, PointL p2)
    {
        P1 = p1;
        P2 = p2;
    }

    public LineL(int x1, int y1, int x2, int y2)
    {
        P1 = new PointL(x1, y1);
        P2 = new PointL(x2, y2);
    }

    #region Equality

    public readonly bool Equals(LineL other) => P1.Equals(other.P1) && P2.Equals(other.P2);
    public override readonly bool Equals(object? obj) => obj is LineL other && Equals(other);
    public override readonly int GetHashCode() => HashCode.Combine(P1, P2);
    public override readonly string ToString() => $"[{P1} -> {P2}]";

    public static bool operator ==(LineL left, LineL right) => left.Equals(right);
    public static bool operator !=(LineL left, LineL right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions

    // LineI <-> LineL (雙向)
    public static implicit operator LineL(LineI line) => new((PointL)line.P1, (PointL)line.P2);
    /// <summary>
    /// Builds a LineI directly from the PointL endpoints, which needs an implicit conversion from
    /// PointL to the point type that LineI's constructor takes. The reverse direction casts each
    /// point to PointL explicitly.
    /// </summary>
    public static implicit operator LineI(LineL line) => new(line.P1, line.P2);

    #endregion
}
