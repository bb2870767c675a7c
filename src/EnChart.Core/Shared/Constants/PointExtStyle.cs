namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 포인트 확장 스타일 (PointExtStyle enum, ENC_API.h:187-201)
/// </summary>
public enum PointExtStyle : short
{
    O = 0,
    X,
    Plus,
    Rect,
    Triangle,
    TriangleInv,
    Point = 0xFF,
}
