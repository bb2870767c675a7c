/*
 * Applies a track-display change to one chart layer. It finds the layer by id, builds an optional
 * paint from the two colours, then picks the ownship or symbol layer call by the layer's runtime
 * type. Options left unset are not skipped: they are passed on as fixed defaults.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// 궤적 정보 변경 명령
/// </summary>
public record SetTrackInfo : CommandBase, ISettingsCommand
{
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    [JsonPropertyName("trackType")]
    public TrackType? TrackType { get; init; }

    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    [JsonPropertyName("view")]
    public TrackViewMode? View { get; init; }

    [JsonPropertyName("dueTime")]
    public uint? DueTime { get; init; }

    [JsonPropertyName("count")]
    public short? Count { get; init; }

    [JsonPropertyName("lineColor")]
    public string? LineColor { get; init; }

    [JsonPropertyName("fillColor")]
    public string? FillColor { get; init; }

    public override void Execute(IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (layer == null)
            throw new InvalidOperationException($"Layer not found: {LayerId}");

        // Paint stays null unless at least one colour is non-empty. A missing colour is then
        // filled with dark red, so sending only LineColor "#00FF00" gives FillColor dark red.
        EncPaint? paint = null;
        if (!string.IsNullOrEmpty(LineColor) || !string.IsNullOrEmpty(FillColor))
        {
            paint = new EncPaint
            {
                LineColor = !string.IsNullOrEmpty(LineColor) ? LineColor : ColorConstants.DARK_RED_HEX,
                FillColor = !string.IsNullOrEmpty(FillColor) ? FillColor : ColorConstants.DARK_RED_HEX
            };
        }

        switch (layer)
        {
            case EncOwnshipLayer ownship:
                // Ownship takes no track type. An unset View becomes the enum default, DueTime the
                // default save interval, and Count 10; the last argument is always false here.
                ownship.SetTrackInfo(
                    View ?? default,
                    DueTime ?? TimeConstants.DEFAULT_TRACK_SAVE_INTERVAL_MS,
                    Count ?? 10,
                    paint,
                    false);
                // Visibility changes only when IsShow is present in the command.
                if (IsShow.HasValue)
                    ownship.SetShowTrack(IsShow.Value);
                break;

            case EncSymbolLayer symbol:
                symbol.SetTrackInfo(
                    TrackType ?? default,
                    View ?? default,
                    DueTime ?? TimeConstants.DEFAULT_TRACK_SAVE_INTERVAL_MS,
                    Count ?? 10,
                    paint);
                // Symbol visibility is set for one track type, using the same default as the call
                // above when TrackType is unset.
                if (IsShow.HasValue)
                    symbol.SetShowTrack(TrackType ?? default, IsShow.Value);
                break;

            // Any other layer type is rejected before any layer setting is changed.
            default:
                throw new InvalidOperationException("TrackInfo is only supported for Ownship and Symbol layers");
        }
    }
}
