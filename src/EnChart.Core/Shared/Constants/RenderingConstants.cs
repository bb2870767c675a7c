namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 렌더링 관련 상수
/// </summary>
public static class RenderingConstants
{
    /// <summary>SWIG/Rendering buffer용 최대 너비 (4K resolution)</summary>
    public const uint MAX_WIDTH = 4096u;
    
    /// <summary>SWIG/Rendering buffer용 최대 높이 (4K resolution)</summary>
    public const uint MAX_HEIGHT = 4096u;
    
    /// <summary>RGB 버퍼당 바이트 수</summary>
    public const int BYTES_PER_PIXEL_RGB = 3;
    
    /// <summary>ARGB 버퍼당 바이트 수</summary>
    public const int BYTES_PER_PIXEL_ARGB = 4;
}
