/*
 * Corner styles valued 0 to 14 in order; None is the default.
 */
namespace Zenretia.CAD.Models;

public enum CCornerType
{
    None,
    Extend,
    Flip,
    Vertical,
    Step,
    Round,
    Edge,
    Linear,
    Split,
    Point,
    Straight,
    Notch,
    Custom,
    Chamfered,
    Bumped
}
