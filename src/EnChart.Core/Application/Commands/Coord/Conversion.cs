using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Coord;

/// <summary>
/// Converts lon/lat to screen coordinates
/// </summary>
public record LLToScreen : GetCommandBase<ScreenPoint?>
{
    /// <summary>
    /// Gets the location to convert
    /// </summary>
    [JsonPropertyName("location")]
    public required LatLng Location { get; init; }

    /// <inheritdoc/>
    public override ScreenPoint? ExecuteWithResult(IChartContext context)
    {
        if (context.LL2XY(Location.Lon, Location.Lat, out var x, out var y))
        {
            // The cast drops any fraction toward zero, so 12.7 becomes 12 and -0.5 becomes 0.
            return new ScreenPoint((int)x, (int)y);
        }
        // A failed projection gives null rather than throwing.
        return null;
    }
}

/// <summary>
/// Converts screen coordinates to lon/lat
/// </summary>
public record ScreenToLL : GetCommandBase<LatLng?>
{
    /// <summary>
    /// Gets the screen point to convert
    /// </summary>
    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }

    /// <inheritdoc/>
    public override LatLng? ExecuteWithResult(IChartContext context)
    {
        if (context.XY2LL(Point.X, Point.Y, out var lon, out var lat))
        {
            // XY2LL yields lon before lat, but LatLng takes lat first.
            return new LatLng(lat, lon);
        }
        return null;
    }
}
