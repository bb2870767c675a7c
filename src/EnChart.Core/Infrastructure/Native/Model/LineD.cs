/*
 * A line segment of two double-precision points laid out back to back with no padding, for
 * exchange with native code. Equality compares both endpoints in order, so a reversed segment is
 * not equal. LineF and LineI widen implicitly, while narrowing to LineF is explicit because
 * coordinates may lose precision.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 雙精度 - 32 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct LineD : IEquatable<LineD>
{
    public static readonly LineD Empty = new(PointD.Zero, PointD.Zero);

    public PointD P1;
    public PointD P2;

    public LineD(PointD p1, PointD p2)
    {
        P1 = p1;
        P2 = p2;
    }

    public LineD(double x1, double y1, double x2, double y2)
    {
        P1 = new PointD(x1, y1);
        P2 = new PointD(x2, y2);
    }

    #region Equality

    /// <summary>
    /// Direction matters here: a segment from A to B and one from B to A compare unequal.
    /// </summary>
    public readonly bool Equals(LineD other) => P1.Equals(other.P1) && P2.Equals(other.P2);
    public override readonly bool Equals(object? obj) => obj is LineD other && Equals(other);
    public override readonly int GetHashCode() => HashCode.Combine(P1, P2);
    public override readonly string ToString() => $"[{P1} -> {P2}]";

    public static bool operator ==(LineD left, LineD right) => left.Equals(right);
    public static bool operator !=(LineD left, LineD right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions

    // 往上擴展 (自動) - LineD 精度最高
    public static implicit operator LineD(LineF line) => new((PointD)line.P1, (PointD)line.P2);
    public static implicit operator LineD(LineI line) => new((PointD)line.P1, (PointD)line.P2);

    // 往下轉換 (需要 explicit 或 as)
    public static explicit operator LineF(LineD line) => new((PointF)line.P1, (PointF)line.P2);

    #endregion
}
