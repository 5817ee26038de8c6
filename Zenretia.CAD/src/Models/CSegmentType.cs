/*
 * Segment kinds 0 to 2, matching the first three CSectionType members.
 */
namespace Zenretia.CAD.Models;

public enum CSegmentType
{
    Point,
    Line,
    Curve
}
