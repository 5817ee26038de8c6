/*
 * Guide line orientations; Horizontal is 0 and therefore the default.
 */
namespace Zenretia.CAD.Models;

public enum CGuideLineType
{
    Horizontal,
    Vertical,
    Angle
}
