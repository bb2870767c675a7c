/*
 * An integer width and height pair, packed without padding for native interop, with addition,
 * subtraction and exact equality. It converts implicitly in both directions with
 * System.Drawing.Size, mapping CX to Width and CY to Height.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 整數型別 - 8 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SizeI : IEquatable<SizeI>
{
    public static readonly SizeI Empty = new(0, 0);

    // CX (0-3), CY (4-7)
    public int CX;              // 0-3
    public int CY;              // 4-7

    public SizeI(int cx, int cy)
    {
        CX = cx;
        CY = cy;
    }

    #region Equality

    public readonly bool Equals(SizeI other) => CX == other.CX && CY == other.CY;

    public override readonly bool Equals(object? obj) => obj is SizeI other && Equals(other);

    public override readonly int GetHashCode() => HashCode.Combine(CX, CY);

    public override readonly string ToString() => $"({CX} x {CY})";

    #endregion

    #region Operators

    /// <summary>
    /// Uses component-wise int arithmetic in the default unchecked context, so overflow wraps
    /// rather than throwing. For example, (640, 480) + (10, 20) gives (650, 500).
    /// </summary>
    public static SizeI operator +(SizeI a, SizeI b) => new(a.CX + b.CX, a.CY + b.CY);
    public static SizeI operator -(SizeI a, SizeI b) => new(a.CX - b.CX, a.CY - b.CY);

    public static bool operator ==(SizeI left, SizeI right) => left.Equals(right);

    public static bool operator !=(SizeI left, SizeI right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions

    public static implicit operator SizeI(Size size) => new(size.Width, size.Height);
    public static implicit operator Size(SizeI size) => new(size.CX, size.CY);

    #endregion
}
