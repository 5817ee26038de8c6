/*
 * Picking modes None, Object and Snap, valued 0 to 2.
 */
namespace Zenretia.CAD.Picking;

public enum PickingMode
{
    None,
    Object,
    Snap
}
