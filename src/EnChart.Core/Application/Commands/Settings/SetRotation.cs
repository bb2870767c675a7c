using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Устанавливает угол поворота карты в градусах.
/// </summary>
public record SetRotation : CommandBase, ISettingsCommand
{
    /// <summary>
    /// Угол поворота.
    /// </summary>
    /// <remarks>
    /// Имеет смысл в пределах от -360 до 360 градусов.
    /// Может быть значимо больше, что соответствует вращению карты.
    /// </remarks>
    [JsonPropertyName("rotation")]
    public required float Rotation { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        // Rotation is passed on as is, so values beyond ±360 reach the settings unnormalized.
        // Unlike the other setting commands, this one takes no sync flag.
        context.Settings.SetRotation(Rotation);
    }
}
