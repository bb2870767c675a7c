namespace EnChart.Core.Application.Models;

/// <summary>
/// パーティション統計
/// </summary>
public record FramePartitionStats(
    long FramesSent,
    long FramesDropped);
