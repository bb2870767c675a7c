using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Application.Commands.Layer.Symbol;

/// <summary>
/// Add symbol to specified layer.
/// Matches JS: eLayerType.SYMBOL + addSymbol
/// </summary>
/// <remarks>
/// Parameters:
/// - [LayerID] Layer index (optional, if null then find first Symbol layer in Layers[])
/// - [SYM] Symbol file path (required)
/// - [LATLON] Lat/lon point (required)
/// - [{Track}] Track type (optional, default: default track type value)
/// - [{Speed}] Speed (optional, default: 0)
/// - [{Course}] Course direction (optional, default: 0)
/// - [{Heading}] Heading direction (optional, default: 0)
/// - [{Point}] Symbol center point offset (optional)
/// - [{ID}] Symbol ID (optional, if null then the layer assigns one)
/// - [{isShow}] Visible flag (optional, default: true)
/// - [{isSelectable}] Selectable flag (optional, default: true)
/// - [{isRotatable}] Rotatable flag (optional, default: true)
/// - [{ShowTrack}] Show track (optional)
/// - [{MinimapColor}] Minimap color (optional, hex string)
/// - [{IsLost}] Lost status (optional)
/// </remarks>
public record AddSymbol : CommandBase
{
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    [JsonPropertyName("symbolFile")]
    public required string SymbolFile { get; init; }

    [JsonPropertyName("position")]
    public required LatLng Position { get; init; }

    [JsonPropertyName("trackType")]
    public TrackType? TrackType { get; init; }

    [JsonPropertyName("speed")]
    public float? Speed { get; init; }

    [JsonPropertyName("course")]
    public float? Course { get; init; }

    [JsonPropertyName("heading")]
    public float? Heading { get; init; }

    [JsonPropertyName("centerOffset")]
    public ScreenOffset? CenterOffset { get; init; }

    [JsonPropertyName("id")]
    public uint? ID { get; init; }

    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    [JsonPropertyName("isSelectable")]
    public bool? IsSelectable { get; init; }

    [JsonPropertyName("isRotatable")]
    public bool? IsRotatable { get; init; }

    [JsonPropertyName("showTrack")]
    public bool? ShowTrack { get; init; }

    [JsonPropertyName("minimapColor")]
    public string? MinimapColor { get; init; }

    [JsonPropertyName("isLost")]
    public bool? IsLost { get; init; }

    public override void Execute(IChartContext context) { 
        EncSymbolLayer? layer = LayerId.HasValue 
            ? context.FindLayer(LayerId.Value) as EncSymbolLayer
            : context.FindLayerByType(EnChart.Core.Shared.Constants.LayerType.Symbol) as EncSymbolLayer;

        if (layer == null)
        {
            throw new System.InvalidOperationException(
                LayerId.HasValue 
                    ? $"Symbol layer not found: {LayerId}" 
                    : "No Symbol layer found in context"
            );
        }

        // An omitted TrackType becomes the enum's zero value, and a missing ID is sent as
        // uint.MaxValue.
        uint symbolId = layer.AddSymbol(
            SymbolFile,
            Position,
            TrackType.GetValueOrDefault(),
            Speed ?? 0f,
            Course ?? 0f,
            Heading ?? 0f,
            CenterOffset,
            ID ?? uint.MaxValue,
            IsShow ?? true,
            IsSelectable ?? true,
            IsRotatable ?? true
        );

        // A returned 0 skips every follow-up setting below.
        if (symbolId > 0)
        {
            // When an ID was requested, the setters use it rather than the returned symbolId. They
            // target the returned ID only when ID was omitted.
            uint actualId = ID ?? symbolId;
            
            // ShowTrack, MinimapColor and IsLost are set by separate calls after creation, each
            // made only when the value is supplied; omitted ones cause no call.
            if (ShowTrack.HasValue)
            {
                layer.SetShowTrackById(actualId, ShowTrack.Value);
            }

            // An empty string counts as absent, so HexToArgb only receives non-empty input.
            if (!string.IsNullOrEmpty(MinimapColor))
            {
                uint argb = ColorUtil.HexToArgb(MinimapColor);
                layer.SetMinimapColor(actualId, argb);
            }

            if (IsLost.HasValue)
            {
                layer.SetLostSymbol(actualId, IsLost.Value);
            }
        }
    }
}
