namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 이미지 색상 타입 (ENC_API.h)
/// </summary>
public enum ImageType : short
{
    bgra = 0,
    rgba = 1,
    abgr = 2,
    argb = 3,
    bgr = 4,
    rgb = 5,
}
