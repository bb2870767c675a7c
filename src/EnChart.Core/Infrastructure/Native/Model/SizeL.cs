/*
 * An integer width and height pair with the same field layout as SizeI, offering addition,
 * subtraction and exact equality. Implicit conversions run in both directions with SizeI and copy
 * CX and CY unchanged, so no value is lost either way.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 整數型別 - 8 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SizeL : IEquatable<SizeL>
{
    public static readonly SizeL Empty = new(0, 0);

    // CX (0-3), CY (4-7)
    public int CX;              // 0-3
    public int CY;              // 4-7

    public SizeL(int cx, int cy)
    {
        CX = cx;
        CY = cy;
    }

    #region Equality

    public readonly bool Equals(SizeL other) => CX == other.CX && CY == other.CY;

    public override readonly bool Equals(object? obj) => obj is SizeL other && Equals(other);

    public override readonly int GetHashCode() => HashCode.Combine(CX, CY);

    public override readonly string ToString() => $"({CX} x {CY})";

    #endregion

    #region Operators

    /// <summary>
    /// Works per component in unchecked int arithmetic, so results can wrap on overflow. For
    /// example, (5, 7) - (2, 9) gives (3, -2).
    /// </summary>
    public static SizeL operator +(SizeL a, SizeL b) => new(a.CX + b.CX, a.CY + b.CY);
    public static SizeL operator -(SizeL a, SizeL b) => new(a.CX - b.CX, a.CY - b.CY);

    public static bool operator ==(SizeL left, SizeL right) => left.Equals(right);

    public static bool operator !=(SizeL left, SizeL right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions

    // SizeI <-> SizeL (雙向)
    public static implicit operator SizeL(SizeI size) => new(size.CX, size.CY);
    public static implicit operator SizeI(SizeL size) => new(size.CX, size.CY);

    #endregion
}
