/*
 * A rectangle held as four 32-bit integer edges in Left, Top, Right, Bottom order, packed without
 * padding for native interop. Size comes from edge differences, and equality is exact per edge.
 * RectL and RectI convert into each other implicitly, so one can stand in for the other.
 */
using System.Runtime.InteropServices; 
 
namespace EnChart.Core.Infrastructure.Native.Model;

// 矩形結構 - 4 個整數表示左上右下角

// 整數型別 - 16 bytes (固定大小)
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RectL : IEquatable<RectL>
{
    public static readonly RectL Empty = new(0, 0, 0, 0);

    // Left (0-3), Top (4-7), Right (8-11), Bottom (12-15)
    public int Left;            // 0-3
    public int Top;             // 4-7
    public int Right;           // 8-11
    public int Bottom;          // 12-15

    public RectL(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    // 從寬高建立
    public RectL(int width, int height)
    {
        // Anchors the rectangle at the origin, so RectL(640, 480) has edges (0, 0, 640, 480).
        Left = 0; Top = 0; Right = width; Bottom = height;
    }

    #region Properties
    /// <summary>
    /// Computed in int arithmetic, which is unchecked by default, so extreme edges can wrap. For
    /// example, Left -10 and Right 30 give Width 40, and a Right below Left gives a negative value.
    /// </summary>
    public readonly int Width => Right - Left;

    public readonly int Height => Bottom - Top;
    #endregion

    #region Equality

    public readonly bool Equals(RectL other) =>
        Left == other.Left && Top == other.Top &&
        Right == other.Right && Bottom == other.Bottom;

    public override readonly bool Equals(object? obj) => obj is RectL other && Equals(other);

    public override readonly int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);

    public override readonly string ToString() => $"({Left}, {Top}, {Right}, {Bottom}) [{Width} x {Height}]";

    public static bool operator ==(RectL left, RectL right) => left.Equals(right);

    public static bool operator !=(RectL left, RectL right) => !left.Equals(right);

    #endregion

    #region Implicit/Explicit Conversions

    // RectI <-> RectL (雙向)
    public static implicit operator RectL(RectI rect) => new(rect.Left, rect.Top, rect.Right, rect.Bottom);
    public static implicit operator RectI(RectL rect) => new(rect.Left, rect.Top, rect.Right, rect.Bottom);
    #endregion
}
