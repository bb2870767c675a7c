/*
 * Command that moves the chart center to a given coordinate through the settings object, with an
 * optional sync flag.
 */
namespace EnChart.Core.Application.Commands.Settings;

using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

public record SetCenter : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    [JsonPropertyName("center")]
    public required LatLng Center { get; init; }

    /// <summary>
    /// Optional; false when the JSON omits the sync key.
    /// </summary>
    [JsonPropertyName("sync")]
    public bool Sync { get; init; }

    public override void Execute(IChartContext context)
    {
        // Passes longitude before latitude, then the sync flag.
        context.Settings.SetPosition(this.Center.Lon, this.Center.Lat, this.Sync);
    }
}
