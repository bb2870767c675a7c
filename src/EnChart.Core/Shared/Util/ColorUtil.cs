/*
 * Converts colors among hex strings, packed uint ARGB values and Color, packing the channels with
 * the ColorConstants shifts and mask.
 */
using System;
using System.Drawing;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Shared.Util
{
    public static class ColorUtil
    {
        public static Color HexToColor(string hexColor)
        {
            // An empty input gives opaque black.
            if (string.IsNullOrEmpty(hexColor))
                return Color.FromArgb(255, 0, 0, 0);
            
            // Trimming then re-adding '#' lets input with or without a leading '#' reach
            // ColorTranslator.FromHtml in the same form.
            hexColor = hexColor.TrimStart('#');
            
            return ColorTranslator.FromHtml("#" + hexColor);
        }
        
        public static uint HexToArgb(string hexColor)
        {
            var color = HexToColor(hexColor);
            return (uint)(color.A << ColorConstants.ALPHA_SHIFT | color.R << ColorConstants.RED_SHIFT | color.G << ColorConstants.GREEN_SHIFT | color.B);
        }
        
        public static Color ArgbToColor(uint argb)
        {
            var a = (byte)((argb >> ColorConstants.ALPHA_SHIFT) & ColorConstants.CHANNEL_MASK);
            var r = (byte)((argb >> ColorConstants.RED_SHIFT) & ColorConstants.CHANNEL_MASK);
            var g = (byte)((argb >> ColorConstants.GREEN_SHIFT) & ColorConstants.CHANNEL_MASK);
            var b = (byte)(argb & ColorConstants.CHANNEL_MASK);
            
            return Color.FromArgb(a, r, g, b);
        }
        
        public static string ArgbToHex(uint argb)
        {
            // Writes eight uppercase hex digits in AARRGGBB order, e.g. 4278190335 becomes
            // "#FF0000FF".
            return $"#{argb:X8}";
        }
        
        public static string ColorToHex(Color color)
        {
            // Uses the same AARRGGBB order that ColorJsonConverter's nine-character hex parsing
            // reads.
            return $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
        }
    }
}
