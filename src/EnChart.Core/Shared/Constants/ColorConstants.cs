namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Color constant definitions.
/// </summary>
public static class ColorConstants
{
    // Basic color values (ARGB format)
    public const uint BLACK = 0xFF000000;
    public const uint RED = 0xFFFF0000;
    public const uint BLUE = 0xFF0000FF;
    public const uint LIGHT_BLUE_HIGHLIGHT = 0xFF80E0FF; // Highlight color (Light Blue)

    // Hex string format
    public const string BLACK_HEX = "#000000";
    public const string RED_HEX = "#FF0000";
    public const string BLUE_HEX = "#0000FF";
    public const string DARK_RED_HEX = "#8B0000";

    // ARGB bit operation constants
    public const int ALPHA_SHIFT = 24;
    public const int RED_SHIFT = 16;
    public const int GREEN_SHIFT = 8;
    public const int BLUE_SHIFT = 0;
    public const uint CHANNEL_MASK = 0xFF;

    // Default color values
    public const string DEFAULT_LINE_COLOR = RED_HEX;
    public const uint DEFAULT_TEXT_COLOR = BLACK; // BLACK_COLOR
    public const string DEFAULT_CONTOUR_COLOR = BLACK_HEX;
}
