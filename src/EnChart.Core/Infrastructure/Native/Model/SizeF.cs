/*
 * A width and height pair in floats, packed without padding for native interop, with
 * component-wise arithmetic and exact equality. It converts implicitly in both directions with
 * System.Drawing.SizeF, mapping CX to Width and CY to Height. It also accepts SizeI implicitly.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 浮點 - 8 bytes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SizeF : IEquatable<SizeF>
{
    public static readonly SizeF Empty = new(0, 0);

    // CX (0-3), CY (4-7)
    public float CX;            // 0-3
    public float CY;            // 4-7

    public SizeF(float cx, float cy)
    {
        CX = cx;
        CY = cy;
    }

    #region Equality

    public readonly bool Equals(SizeF other) => CX == other.CX && CY == other.CY;

    public override readonly bool Equals(object? obj) => obj is SizeF other && Equals(other);

    public override readonly int GetHashCode() => HashCode.Combine(CX, CY);

    public override readonly string ToString() => $"({CX:F3} x {CY:F3})";

    #endregion

    #region Operators

    public static SizeF operator +(SizeF a, SizeF b) => new(a.CX + b.CX, a.CY + b.CY);
    public static SizeF operator -(SizeF a, SizeF b) => new(a.CX - b.CX, a.CY - b.CY);
    public static SizeF operator *(SizeF size, float scalar) => new(size.CX * scalar, size.CY * scalar);
    /// <summary>
    /// Dividing by zero yields infinity or NaN rather than an exception. For example, (1, 0) / 0
    /// gives (infinity, NaN).
    /// </summary>
    public static SizeF operator /(SizeF size, float scalar) => new(size.CX / scalar, size.CY / scalar);

    public static bool operator ==(SizeF left, SizeF right) => left.Equals(right);

    public static bool operator !=(SizeF left, SizeF right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions

    // SizeF <-> System.Drawing.SizeF
    public static implicit operator SizeF(System.Drawing.SizeF size) => new(size.Width, size.Height);
    /// <summary>
    /// The System.Drawing type is written out in full because, inside this namespace, the bare name
    /// SizeF resolves to this struct rather than the imported one.
    /// </summary>
    public static implicit operator System.Drawing.SizeF(SizeF size) => new(size.CX, size.CY);

    // SizeF <- SizeI
    public static implicit operator SizeF (SizeI size) => new(size.CX, size.CY);

    #endregion
}
