/*
 * Integer counterpart of RectF, with the same field order and one-byte packing, so the four ints
 * take sixteen contiguous bytes.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 矩形結構 - 4 個整數表示左上右下角
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RectI
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

    public RectI(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }
}
