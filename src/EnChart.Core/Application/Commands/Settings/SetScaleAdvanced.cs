using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// Устанавливает масштаб отображения карты.
/// </summary>
public record SetScaleAdvanced : CommandBase, IPriorityCommand, IAutoUpdateCommand
{
    /// <summary>
    /// Управляет отображением масштаба с использованием радиуса.
    /// </summary>
    [JsonPropertyName("scaleByRadius")]
    public ScaleByRadiusParams? ScaleByRadius { get; init; }

    /// <summary>
    /// Управляет отображением масштаба с использованием границ области и ширины и высоты окна.
    /// </summary>
    [JsonPropertyName("scaleByBounds")]
    public ScaleByBoundsParams? ScaleByBounds { get; init; }

    /// <summary>
    /// Устанавливает масштаб, чтобы в ширину отображения карты умещалось указанное количество метров.
    /// Центр отображения карты при этом не сдвигается.
    /// </summary>
    [JsonPropertyName("scaleInMeters")]
    public double? ScaleInMeters { get; init; }

    /// <summary>
    /// Устанавливает масштаб, как если бы границы окна были границами видимой области.
    /// Центр отображения карты при этом не сдвигается.
    /// </summary>
    [JsonPropertyName("scaleByWindowWidth")]
    public double? ScaleByWindowWidth { get; init; }

    /// <summary>
    /// Синхронизировать обновления со всеми окнами карты.
    /// </summary>
    [JsonPropertyName("sync")]
    public bool? Sync { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        // A missing "sync" is treated as false, so only this window is updated unless the caller
        // asks for all windows.
        var sync = Sync ?? false;

        // Only one mode is applied, in the order radius, bounds, meters, window width; if several
        // are sent, the later ones are ignored. If all are null, the command does nothing. A
        // missing unit becomes default(UnitType), which is 0, and is cast to short for the
        // settings call. A missing MoveCenter means false in both the radius and bounds modes.
        // Bounds are passed as left, top, right, bottom, then the window width and height in
        // pixels. Reordering these arguments changes the area shown without any error.
        if (ScaleByRadius is not null)
            context.Settings.SetScaleByRadius(
                ScaleByRadius.Center.Lon,
                ScaleByRadius.Center.Lat,
                ScaleByRadius.Radius,
                (short)ScaleByRadius.Unit.GetValueOrDefault(),
                ScaleByRadius.MoveCenter ?? false,
                sync);
        else if (ScaleByBounds is not null)
            context.Settings.SetScaleByBounds(
                ScaleByBounds.Bounds.Left,
                ScaleByBounds.Bounds.Top,
                ScaleByBounds.Bounds.Right,
                ScaleByBounds.Bounds.Bottom,
                ScaleByBounds.Width,
                ScaleByBounds.Height,
                ScaleByBounds.MoveCenter ?? false,
                sync);
        else if (ScaleInMeters is not null)
            context.Settings.SetScaleInMeters(ScaleInMeters.Value, sync);
        else if (ScaleByWindowWidth is not null)
            context.Settings.SetScaleByWindowWidth(ScaleByWindowWidth.Value, sync);
    }
}

/// <summary>
/// Параметры масштабирования по радиусу.
/// </summary>
public record ScaleByRadiusParams
{
    /// <summary>
    /// Координаты центра отображения.
    /// </summary>
    [JsonPropertyName("center")]
    public required LatLng Center { get; init; }

    /// <summary>
    /// Радиус отображаемой области от центра.
    /// </summary>
    [JsonPropertyName("radius")]
    public required double Radius { get; init; }

    /// <summary>
    /// Единица измерения радиуса.
    /// </summary>
    [JsonPropertyName("unit")]
    public UnitType? Unit { get; init; }

    /// <summary>
    /// Признак сдвига центра в соответствии с новыми габаритами или сохранения углов.
    /// true - сохраняется размер радиуса, вычисляются соответствующие параметры габаритов.
    /// false - вычисляется размер и центр габаритов.
    /// </summary>
    [JsonPropertyName("moveCenter")]
    public bool? MoveCenter { get; init; }
}

/// <summary>
/// Параметры масштабирования по границам области.
/// </summary>
public record ScaleByBoundsParams
{
    /// <summary>
    /// Площадь отображения.
    /// </summary>
    [JsonPropertyName("bounds")]
    public required LatLngBounds Bounds { get; init; }

    /// <summary>
    /// Ширина отображаемой области в экранных координатах (в пикселях).
    /// </summary>
    [JsonPropertyName("width")]
    public required int Width { get; init; }

    /// <summary>
    /// Высота отображаемой области в экранных координатах (в пикселях).
    /// </summary>
    [JsonPropertyName("height")]
    public required int Height { get; init; }

    /// <summary>
    /// Признак сдвига центра в соответствии с новыми габаритами или сохранения углов.
    /// true - сохраняется размер, габариты сдвигаются в соответствии с текущим смещением в навигационных
    /// координатх, либо высчитывается смещение для создания равновесия при смене по горизонтали и вертикали.
    /// false - вычисляется размер и центр габаритов при соотвтествующем размере отображения.
    /// </summary>
    [JsonPropertyName("moveCenter")]
    public bool? MoveCenter { get; init; }
}
