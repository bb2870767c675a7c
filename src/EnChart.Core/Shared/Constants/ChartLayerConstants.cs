/*
 * Declares layer kinds with fixed uint values, where None is the maximum uint, plus a short-backed
 * set of data kinds.
 */
namespace EnChart.Core.Shared.Constants;

/// <summary>
/// Layer type definitions.
/// </summary>
public enum LayerType : uint
{
    Radar = 0,
    TopLevel = 1,
    Symbol = 2,
    Ownship = 3,
    Area = 4,
    Shape = 5,
    Simulator = 6,
    Overlay = 7,
    VesselLayer = 8,
    User = 9,
    None = 0xFFFFFFFF,
}

public enum EncData : short
{
    None = 0,
    Soundg = 1,
    Route = 2,
}
