namespace EnChart.Core.Domain.ValueObjects.Data;

/// <summary>
/// 扇形描画データ
/// </summary>
public struct SectorData
{
    /// <summary>
    /// 中心点
    /// </summary>
    public LatLng Center { get; set; }

    /// <summary>
    /// 水平方向の半径
    /// </summary>
    public float HorizontalRadius { get; set; }

    /// <summary>
    /// 垂直方向の半径
    /// </summary>
    public float VerticalRadius { get; set; }

    /// <summary>
    /// 開始角度（度）
    /// </summary>
    public float StartAngle { get; set; }

    /// <summary>
    /// スパン角度（度）
    /// </summary>
    public float SweepAngle { get; set; }

    /// <summary>
    /// 回転角度（度）
    /// </summary>
    public float RotateAngle { get; set; }
}
