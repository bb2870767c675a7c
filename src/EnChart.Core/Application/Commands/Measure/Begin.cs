/*
 * Starts a measurement at a screen point. The hex color string is first turned into a paint. That
 * paint and the other style options then go to the context, which reports success as a bool.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;

namespace EnChart.Core.Application.Commands.Measure
{
    public record Begin : CommandBase
    {
        [JsonPropertyName("point")]
        public required ScreenPoint Point { get; init; }
        
        [JsonPropertyName("color")]
        public string Color { get; init; } = ColorConstants.RED_HEX; // Default red
        
        [JsonPropertyName("unit")]
        public UnitType Unit { get; init; } = UnitType.NM; // Default nautical miles
        
        /// <summary>
        /// If this is left unset, it stays 0, the default value for short.
        /// </summary>
        [JsonPropertyName("textSize")]
        public short TextSize { get; init; } // Default to let C++ decide
        
        /// <summary>
        /// Unlike Color, this can be null when JSON sets it so, and it goes to the context
        /// unconverted as a string.
        /// </summary>
        [JsonPropertyName("textColor")]
        public string? TextColor { get; init; } = ColorConstants.BLACK_HEX; // Default black
        
        [JsonPropertyName("calcType")]
        public CalcType CalcType { get; init; } = CalcType.Line; // Default to let C++ decide
        
        [JsonPropertyName("showRect")]
        public bool ShowRect { get; init; }  // Default false
        
        public override void Execute(IChartContext context)
        {
            // Convert color string to paint
            System.Drawing.Color color = ColorUtil.HexToColor(Color);
            // The context takes a paint built from the parsed color, not the hex text.
            EncPaint paint = EncPaint.Make(color);
            
            // The arguments are positional, so their order must match the parameter order of the
            // context method.
            bool success = context.CalBegin(
                Point.X, 
                Point.Y, 
                paint, 
                Unit, 
                TextSize, 
                TextColor,
                CalcType, 
                ShowRect
            );
            
            // A failed start raises an exception, so the caller cannot go on as if the measurement
            // had begun.
            if (!success)
                throw new InvalidOperationException("Failed to begin measurement");
        }
    }
}
