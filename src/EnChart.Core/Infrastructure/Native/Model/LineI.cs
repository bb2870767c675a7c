/*
 * Holds a line segment as two integer points in sequential, unpadded layout so it can cross the
 * native boundary as-is, and gives it value equality, hashing and a text form.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model
{
    /// <summary>
    /// 表示一条只包含起点与终点的简单线段 (用于与原生代码互操作的结构体)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LineI : IEquatable<LineI>
    {
        /// <summary>线段起点</summary>
        public PointI P1;

        /// <summary>线段终点</summary>
        public PointI P2;

        public LineI(PointI p1, PointI p2)
        {
            P1 = p1;
            P2 = p2;
        }

        public LineI(int x1, int y1, int x2, int y2)
        {
            P1 = new PointI(x1, y1);
            P2 = new PointI(x2, y2);
        }

        /// <summary>
        /// Both ends are PointI.Zero, so any segment whose two points both equal zero compares
        /// equal to this value through the field-wise Equals.
        /// </summary>
        public static readonly LineI Empty = new LineI(PointI.Zero, PointI.Zero);

        public readonly bool Equals(LineI other)
        {
            // Direction matters: a segment from A to B is not equal to one from B to A, because P1
            // and P2 are compared position by position.
            return P1.Equals(other.P1) && P2.Equals(other.P2);
        }

        public override readonly bool Equals(object? obj) => obj is LineI other && Equals(other);

        public override readonly int GetHashCode()
        {
            return HashCode.Combine(P1, P2);
        }

        public override readonly string ToString() => $"[{P1} -> {P2}]";

        public static bool operator ==(LineI left, LineI right) => left.Equals(right);
        public static bool operator !=(LineI left, LineI right) => !left.Equals(right);
    }
}
