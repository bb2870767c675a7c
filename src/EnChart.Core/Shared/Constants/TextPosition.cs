/*
 * Pairs nine numbered placements, 0 to 8, with letter codes whose values are the letters'
 * character codes, e.g. 'A' gives 65.
 */
namespace EnChart.Core.Shared.Constants;

/// <summary>
/// 텍스트 위치 (ENC_API.h)
/// </summary>
public enum TextPosition : short
{
    MIDDLE = 0,
    LEFT = 1,
    RIGHT = 2,
    TOP = 3,
    BOTTOM = 4,
    LEFT_TOP = 5,
    RIGHT_TOP = 6,
    LEFT_BOTTOM = 7,
    RIGHT_BOTTOM = 8,

    A = (short)'A', Q = (short)'Q', W = (short)'W',
    /// <summary>
    /// C and D equal B, so they cannot be told apart.
    /// </summary>
    B = (short)'B', C = B, D = B,
    E = (short)'E', F = E, X = (short)'X', Y = X,
    G = (short)'G', V = (short)'V',
    H = (short)'H', T = (short)'T',
    M = (short)'M', Z = (short)'Z',
    R = (short)'R',
    J = (short)'J', K = J, L = J, N = J, P = J,// TopPosition(Label LineType Only)
}
