/*
 * Applies track line display settings to one layer, found by its id. Any field left out gets a
 * default: red color, repeat 1, the default stroke width, arrow and opposite off, and shown on.
 * Only ownship and symbol layers accept these settings. An unknown id or any other layer type
 * throws before anything changes.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Application.Commands.Settings
{
    public record SetVslineInfo : CommandBase, ISettingsCommand
    {
        [JsonPropertyName("layerId")]
        public required uint LayerId { get; init; }
        
        /// <summary>
        /// Only the symbol layer call uses this; the ownship branch does not pass it on.
        /// </summary>
        [JsonPropertyName("trackType")]
        public TrackType? TrackType { get; init; }
        
        [JsonPropertyName("lineType")]
        public TrackLineType? LineType { get; init; }
        
        [JsonPropertyName("isShow")]
        public bool? IsShow { get; init; }
        
        [JsonPropertyName("repeat")]
        public uint? Repeat { get; init; }
        
        [JsonPropertyName("color")]
        public string? Color { get; init; }
        
        [JsonPropertyName("width")]
        public float? Width { get; init; }
        
        [JsonPropertyName("showArrow")]
        public bool? ShowArrow { get; init; }
        
        [JsonPropertyName("showOpposite")]
        public bool? ShowOpposite { get; init; }
        
        public override void Execute(IChartContext context)
        {
            // The id must match an existing layer; a null lookup stops the command before any
            // settings are applied.
            var layer = context.FindLayer(LayerId);
            if (layer == null)
                throw new InvalidOperationException($"Layer not found: {LayerId}");
            
            // A null or empty hex string falls back to red as ARGB; any other text goes through
            // the hex converter.
            uint colorArgb = string.IsNullOrEmpty(Color) ? ColorConstants.RED : ColorUtil.HexToArgb(Color); // Default red
            
            if (layer is EncOwnshipLayer ownshipLayer)
            {
                // LineType passes through as given, possibly null, while the other optional values
                // are defaulted here.
                ownshipLayer.SetVslineInfo(
                    LineType,
                    Repeat ?? 1,
                    colorArgb,
                    Width ?? StyleConstants.DEFAULT_STROKE_WIDTH,
                    ShowArrow ?? false,
                    ShowOpposite ?? false,
                    IsShow ?? true
                );
            }
            else if (layer is EncSymbolLayer symbolLayer)
            {
                // This call takes the same defaults as the ownship branch and adds TrackType,
                // which may still be null.
                symbolLayer.SetVslineInfo(
                    TrackType,
                    LineType,
                    Repeat ?? 1,
                    colorArgb,
                    Width ?? StyleConstants.DEFAULT_STROKE_WIDTH,
                    ShowArrow ?? false,
                    ShowOpposite ?? false,
                    IsShow ?? true
                );
            }
            else
            {
                throw new InvalidOperationException("VslineInfo is only supported for Ownship and Symbol layers");
            }
        }
    }
}
