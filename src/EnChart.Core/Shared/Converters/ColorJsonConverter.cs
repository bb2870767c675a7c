/*
 * Converts System.Drawing.Color to and from JSON. Writing always produces one packed unsigned ARGB
 * number. Reading accepts that number form, a #RRGGBB or #AARRGGBB string, or a color name. Every
 * other token kind reads as black.
 */
using System;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Shared.Converters
{
    /// <summary>
    /// JSON 颜色转换器，支持 "Color": 4286347318 格式
    /// </summary>
    public class ColorJsonConverter : JsonConverter<Color>
    {
        /// <summary>
        /// Only the current token is consumed, so reading a number or string leaves the reader
        /// where the serializer expects.
        /// </summary>
        public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                // 支持数字格式 (ARGB)
                case JsonTokenType.Number:
                    return ReadFromNumber(ref reader);
                case JsonTokenType.String:
                {
                    // 支持字符串格式（向后兼容）
                    var colorStr = reader.GetString();
                    return ReadFromString(colorStr);
                }
                default:
                    return Color.Black;
            }
        }

        public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options)
        {
            // Each channel is shifted into place by the ColorConstants shifts and ORed, with blue
            // in the lowest bits; ColorUtil.ArgbToColor unpacks the same layout.
            var argb = ((uint)value.A << ColorConstants.ALPHA_SHIFT) | ((uint)value.R << ColorConstants.RED_SHIFT) | ((uint)value.G << ColorConstants.GREEN_SHIFT) | value.B;
            writer.WriteNumberValue(argb);
        }

        private static Color ReadFromNumber(ref Utf8JsonReader reader)
        {
            try
            {
                uint argb;
                
                // A negative integer such as -1 fails the uint read and goes through Int64 before
                // the cast, while a fraction such as 1.5 falls through to GetDouble and truncates
                // to 1. Any exception on this path yields black.
                if (reader.TryGetUInt32(out var uintVal))
                {
                    argb = uintVal;
                }
                else if (reader.TryGetInt64(out var longVal))
                {
                    argb = (uint)longVal;
                }
                else
                {
                    argb = (uint)reader.GetDouble();
                }
                return ColorUtil.ArgbToColor(argb);
            }
            catch
            {
                return Color.Black;
            }
        }

        private static Color ReadFromString(string colorStr)
        {
            // A null or empty string yields black.
            if (string.IsNullOrEmpty(colorStr))
            {
                return Color.Black;
            }

            // 支持 "#FF0000" 格式
            if (colorStr.StartsWith('#'))
            {
                return ParseHexColor(colorStr);
            }
            
            // 支持颜色名称，如 "Red", "Blue" 等
            return Color.FromName(colorStr);
        }

        private static Color ParseHexColor(string hexStr)
        {
            // For example, "#FF0000" has length 7 and gives A=255, R=255, G=0, B=0, and
            // "#80FF0000" has length 9 and gives A=128 with the same red. Any other length gives
            // black. Non-hex digits make Convert.ToInt32 throw, and there is no catch on this
            // path.
            return hexStr.Length switch
            {
                // #RRGGBB
                7 => Color.FromArgb(255, Convert.ToInt32(hexStr.Substring(1, 2), 16),
                    Convert.ToInt32(hexStr.Substring(3, 2), 16),
                    Convert.ToInt32(hexStr.Substring(5, 2), 16)),
                // #AARRGGBB
                9 => Color.FromArgb(Convert.ToInt32(hexStr.Substring(1, 2), 16),
                    Convert.ToInt32(hexStr.Substring(3, 2), 16),
                    Convert.ToInt32(hexStr.Substring(5, 2), 16),
                    Convert.ToInt32(hexStr.Substring(7, 2), 16)),
                _ => Color.Black
            };
        }
    }
}
