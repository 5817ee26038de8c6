/*
 * Mouse event codes with explicit values 0 to 7; None is 0.
 */
namespace Zenretia.CAD.Picking;

public enum PickingEvent
{
    None = 0,
    Move = 1,
    LeftDown = 2,
    LeftDrag = 3,
    LeftUp = 4,
    RightUp = 5,
    RightDown = 6,
    RightDrag = 7
}
