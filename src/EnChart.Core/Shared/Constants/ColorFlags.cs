namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Color flag / bit operation constant definitions.
/// </summary>
public static class ColorFlagsConstants
{
    // Color Flags (bit values)
    /// <summary>Stroke (line) color flag</summary>
    public const uint STROKE_FLAG = 0x00000001u;
    /// <summary>Fill (interior) color flag</summary>
    public const uint FILL_FLAG = 0x00000002u;

    // Bit Masks
    /// <summary>Type mask (4 bits)</summary>
    public const uint TYPE_MASK = 0x0000000Fu;
    /// <summary>Style mask (6 bits)</summary>
    public const uint STYLE_MASK = 0x0000003Fu;

    // Bit Shifts
    /// <summary>Line Type shift</summary>
    public const int LTYPE_SHIFT = 2;
    /// <summary>Line Style shift</summary>
    public const int LSTYLE_SHIFT = 6;
    /// <summary>Fill Type shift</summary>
    public const int FTYPE_SHIFT = 12;
    /// <summary>Fill Style shift</summary>
    public const int FSTYLE_SHIFT = 18;
}
