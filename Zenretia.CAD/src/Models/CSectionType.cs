/*
 * Section kinds 0 to 4, with the same names and values as the first five CPathType members.
 */
namespace Zenretia.CAD.Models;

public enum CSectionType
{
    Point,
    Line,
    Curve,
    Polyline,
    Path
}
