using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Устанавливает центр отображения карты.
/// </summary>
public record SetPosition : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Координаты центра отображения.
    /// </summary>
    [JsonPropertyName("position")]
    public required LatLng Position { get; init; }

    /// <summary>
    /// Синхронизировать обновления со всеми окнами карты.
    /// </summary>
    [JsonPropertyName("sync")]
    public bool Sync { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        // Longitude goes before latitude here, the reverse of the LatLng name. Swapping them moves
        // the center to the wrong place with no error.
        context.Settings.SetPosition(Position.Lon, Position.Lat, Sync);
    }
}
