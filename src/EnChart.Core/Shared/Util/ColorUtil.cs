using System;
using System.Drawing;

namespace EnChart.Core.Shared.Util
{
    public static class ColorUtil
    {
        public static Color HexToColor(string hexColor)
        {
            if (string.IsNullOrEmpty(hexColor))
                return Color.FromArgb(255, 0, 0, 0);
            
            hexColor = hexColor.TrimStart('#');
            
            return ColorTranslator.FromHtml("#" + hexColor);
        }
        
        public static uint HexToArgb(string hexColor)
        {
            var color = HexToColor(hexColor);
            return (uint)(color.A << 24 | color.R << 16 | color.G << 8 | color.B);
        }
        
        public static Color ArgbToColor(uint argb)
        {
            var a = (byte)((argb >> 24) & 0xFF);
            var r = (byte)((argb >> 16) & 0xFF);
            var g = (byte)((argb >> 8) & 0xFF);
            var b = (byte)(argb & 0xFF);
            
            return Color.FromArgb(a, r, g, b);
        }
        
        public static string ArgbToHex(uint argb)
        {
            return $"#{argb:X8}";
        }
        
        public static string ColorToHex(Color color)
        {
            return $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
        }
    }
}
