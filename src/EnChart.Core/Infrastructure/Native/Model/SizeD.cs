/*
 * A width and height pair in doubles, packed without padding for native interop, with
 * component-wise arithmetic and exact per-component equality. SizeF and SizeI widen implicitly.
 * Converting to SizeF is explicit because each component is cast to float and may lose precision.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 雙精度 - 16 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SizeD : IEquatable<SizeD>
{
    public static readonly SizeD Empty = new(0, 0);

    // CX (0-7), CY (8-15)
    public double CX;           // 0-7 (8 bytes)
    public double CY;           // 8-15 (8 bytes)
 
    public SizeD(double cx, double cy)
    {
        CX = cx;
        CY = cy;
    }

    #region Equality
    public readonly bool Equals(SizeD other) => CX == other.CX && CY == other.CY;
    public override readonly bool Equals(object? obj) => obj is SizeD other && Equals(other);
    public override readonly int GetHashCode() => HashCode.Combine(CX, CY);
    /// <summary>
    /// Only six decimals are printed, so values that differ below that precision look the same but
    /// still compare unequal.
    /// </summary>
    public override readonly string ToString() => $"({CX:F6} x {CY:F6})";

    #endregion

    #region Operators
    public static SizeD operator +(SizeD a, SizeD b) => new(a.CX + b.CX, a.CY + b.CY);
    public static SizeD operator -(SizeD a, SizeD b) => new(a.CX - b.CX, a.CY - b.CY);
    /// <summary>
    /// Scaling applies to both components, so (3, 4) * 2 gives (6, 8). Dividing by zero follows
    /// IEEE rules and yields infinity or NaN instead of throwing.
    /// </summary>
    public static SizeD operator *(SizeD size, double scalar) => new(size.CX * scalar, size.CY * scalar);
    public static SizeD operator /(SizeD size, double scalar) => new(size.CX / scalar, size.CY / scalar);

    public static bool operator ==(SizeD left, SizeD right) => left.Equals(right);

    public static bool operator !=(SizeD left, SizeD right) => !left.Equals(right);

    #endregion

    #region Conversions

    // SizeD <- SizeF (往上擴展)
    public static implicit operator SizeD(SizeF size) => new(size.CX, size.CY);

    // SizeD <- SizeI
    public static implicit operator SizeD(SizeI size) => new(size.CX, size.CY);

    // SizeF <- SizeD (往下轉換，可能失去精度)
    public static explicit operator SizeF (SizeD size) => new SizeF((float)size.CX, (float)size.CY);

    #endregion
}
