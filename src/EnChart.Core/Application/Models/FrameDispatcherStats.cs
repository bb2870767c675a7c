namespace EnChart.Core.Application.Models;

/// <summary>
/// Dispatcher全体の統計情報
/// </summary>
public record FrameDispatcherStats(
    int ActiveInstances,
    long TotalFramesReceived,
    Dictionary<int, FramePartitionStats> PartitionStats);
