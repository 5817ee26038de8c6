/*
 * Five direction choices valued 0 to 4; None is the default.
 */
namespace Zenretia.CAD.Models;

public enum CLengthDirection
{
    None,
    X,
    Y,
    Line,
    Tangent
}
