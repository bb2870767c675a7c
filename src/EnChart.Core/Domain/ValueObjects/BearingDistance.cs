/*
 * Holds a bearing in degrees clockwise from north and a distance, laid out sequentially so the two
 * doubles keep declaration order for native interop.
 */
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.ValueObjects;

/// <summary>
/// 方位・距離（ネイティブへは配列のまま渡す）
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct BearingDistance
{
    /// <summary>方位（度、北から時計回り）</summary>
    [JsonPropertyName("bearing")]
    public double Bearing { get; set; }

    /// <summary>距離</summary>
    [JsonPropertyName("distance")]
    public double Distance { get; set; }

    public BearingDistance(double bearing, double distance)
    {
        Bearing = bearing;
        Distance = distance;
    }
}
