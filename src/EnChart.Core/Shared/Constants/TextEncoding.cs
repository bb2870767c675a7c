namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 텍스트 인코딩 (ENC_API.h)
/// </summary>
public enum TextEncoding : short
{
    UTF8 = 0,
    Unicode = 1,
    ASCII = 2,
}
