/*
 * Packed rectangle of four floats in left, top, right, bottom order; the constructor takes its
 * arguments in that same field order.
 */
using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

// 矩形結構 - 4 個單精度表示左上右下角
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RectF
{
    public float Left;
    public float Top;
    public float Right;
    public float Bottom;

    public RectF(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }
}
