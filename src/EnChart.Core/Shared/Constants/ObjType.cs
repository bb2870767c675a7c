/*
 * Lists object kinds as int-backed values numbered without gaps from None = 0 to AIS_AirCraft =
 * 32; every value is explicit, so inserting or reordering members does not shift any existing
 * number.
 */
namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 객체 타입 (ENC_API.h)
/// </summary>
public enum ObjType : int
{
    None = 0,
    Point = 1,
    Line = 2,
    Rect = 3,
    Polygon = 4,
    Polyline = 5,
    Curve = 6,
    Circle = 7,
    Ellipse = 8,
    Arc = 9,
    Sector = 10,
    Sector2 = 11,
    Donus = 12,
    Image = 13,
    Stream = 14,
    Text = 15,
    Shape = 16,
    Scene = 17,
    Track = 18,
    Label = 19,
    Ownship = 20,
    Symbol = 21,
    BearingSymbol = 22,
    Grid = 23,
    Rangecircle = 24,
    RangeSector = 25,
    Azimuthcircle = 26,
    Radar = 27,
    BearingTrack = 28,
    RadarTrack = 29,
    AIS_Vessel = 30,
    AIS_Station = 31,
    AIS_AirCraft = 32,
}
