namespace EnChart.Core.Domain.ValueObjects.Data;

/// <summary>
/// 楕円描画データ
/// </summary>
public struct EllipseData
{
    /// <summary>
    /// 中心点
    /// </summary>
    public LatLng Center { get; set; }

    /// <summary>
    /// 垂直方向の半径
    /// </summary>
    public float VerticalRadius { get; set; }

    /// <summary>
    /// 水平方向の半径
    /// </summary>
    public float HorizontalRadius { get; set; }

    /// <summary>
    /// 回転角度（度）
    /// </summary>
    public float RotateAngle { get; set; }
}
