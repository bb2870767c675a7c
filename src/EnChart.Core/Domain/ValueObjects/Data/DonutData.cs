namespace EnChart.Core.Domain.ValueObjects.Data;

/// <summary>
/// ドーナツ型の描画データ
/// </summary>
public struct DonutData
{
    /// <summary>
    /// 中心点
    /// </summary>
    public LatLng Center { get; set; }

    /// <summary>
    /// 内側の半径
    /// </summary>
    public float InnerRadius { get; set; }

    /// <summary>
    /// 外側の半径
    /// </summary>
    public float OuterRadius { get; set; }

    /// <summary>
    /// 開始角度（度）
    /// </summary>
    public float StartAngle { get; set; }

    /// <summary>
    /// スパン角度（度）
    /// </summary>
    public float SweepAngle { get; set; }
}
