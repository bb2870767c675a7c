namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 심볼 확장 스타일 (SymbolExtStyle enum, ENC_API.h:206-217)
/// </summary>
public enum SymbolExtStyle : short
{
    None = 0,
    Rectangle,
    RectangleEdge,
    RectangleBack,
    Circle,
    Rhombus,
    Triangle,
    TriangleDouble,
    Tracking,
}
