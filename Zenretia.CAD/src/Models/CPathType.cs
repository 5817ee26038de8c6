/*
 * Path kinds valued 0 to 7 in order; Point is the default.
 */
namespace Zenretia.CAD.Models;

public enum CPathType
{
    Point,
    Line,
    Curve,
    Polyline,
    Path,
    Section,
    Cut,
    InnerCut
}
