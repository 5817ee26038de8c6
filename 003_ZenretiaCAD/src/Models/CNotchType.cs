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
}
