/*
 * Edge kinds; Straight and Line are both 1, so ToString may print either name.
 */
namespace Zenretia.CAD.Models;

public enum CEdgeType
{
    Point,
    Line,
    Curve,
    Straight = Line
}
