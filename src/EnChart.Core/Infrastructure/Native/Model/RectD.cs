/*
 * A rectangle stored as four double edges (Left, Top, Right, Bottom), packed without padding into
 * 32 bytes for native interop. Width and Height are derived from edge differences rather than
 * stored, and equality compares the four edges exactly. RectF and RectI widen implicitly.
 * Narrowing to RectF is explicit because each edge is cast to float.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 矩形結構 - 4 個雙精度表示左上右下角
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RectD : IEquatable<RectD>
{
    public static readonly RectD Empty = new(0, 0, 0, 0);

    // Left (0-7), Top (8-15), Right (16-23), Bottom (24-31)
    public double Left;         // 0-7
    public double Top;          // 8-15
    public double Right;        // 16-23
    public double Bottom;       // 24-31

    public RectD(double left, double top, double right, double bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    // 從寬高建立
    public RectD(double width, double height)
    {
        // The rectangle is anchored at the origin, so RectD(200, 100) gives edges (0, 0, 200,
        // 100).
        Left = 0; Top = 0; Right = width; Bottom = height;
    }

    #region Properties

    /// <summary>
    /// No ordering of edges is enforced, so a Right below Left gives a negative width. For example,
    /// edges (10, 20, 110, 70) give Width 100 and Height 50.
    /// </summary>
    public readonly double Width => Right - Left;

    public readonly double Height => Bottom - Top;

    #endregion

    #region Equality

    public readonly bool Equals(RectD other) =>
        Left == other.Left && Top == other.Top &&
        Right == other.Right && Bottom == other.Bottom;
    public override readonly bool Equals(object? obj) => obj is RectD other && Equals(other);

    public override readonly int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);

    public override readonly string ToString()
    {
        return $"({Left:F6}, {Top:F6}, {Right:F6}, {Bottom:F6}) [{Width:F6} x {Height:F6}]";
    }

    public static bool operator ==(RectD left, RectD right) => left.Equals(right);

    public static bool operator !=(RectD left, RectD right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions       
    // RectD <- RectF (往上擴展)
    public static implicit operator RectD(RectF rect) =>
        new(rect.Left, rect.Top, rect.Right, rect.Bottom);

    // RectD <- RectI
    public static implicit operator RectD(RectI rect) =>
        new(rect.Left, rect.Top, rect.Right, rect.Bottom);

    // RectF <- RectD (往下轉換，需要 explicit)
    public static explicit operator RectF(RectD rect) =>
        new((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom);
    #endregion
}
