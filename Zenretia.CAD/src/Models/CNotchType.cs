/*
 * Notch shapes valued in order from None at 0. The last five members are aliases: Line equals I
 * (1), Triangle equals V (2), TShape equals T (4), Square equals Box (5) and UShape equals U (7).
 */
namespace Zenretia.CAD.Models;

public enum CNotchType
{
    None,
    I, //engineering notch
    V, //corresponding notch
    Out,
    T,
    Box,
    L,
    U,
    Left,
    Right,
    Top,
    Bottom,
    TopCenter,
    BottomCenter,
    CenterEdge,
    RightAngle,
    HalfTriangle,
    InvertedTriangle,
    Rectangle,
    Wedge,
    ThroatSquare,
    ThroatRound,
    Tab,
    Pocket,
    FreeFormShape,
    Slit,
    Line = I,
    Triangle = V,
    TShape = T,
    Square = Box,
    UShape = U,
}
