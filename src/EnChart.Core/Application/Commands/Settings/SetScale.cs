using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Устанавливает масштаб отображения карты проста по коэффициенту масштабирования.
/// </summary>
public record SetScale : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    /// <summary>
    /// Коэффициент масштабирования.
    /// </summary>
    [JsonPropertyName("scale")]
    public required int Scale { get; init; }

    /// <summary>
    /// Синхронизировать обновления со всеми окнами карты.
    /// </summary>
    [JsonPropertyName("sync")]
    public bool Sync { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        // Scale is forwarded unchecked. Sync is a plain bool, so a request without "sync" acts on
        // this window only.
        context.Settings.SetScale(Scale, Sync);
    }
}
