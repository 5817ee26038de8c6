/*
 * Delta kinds; None is 0, so unset values mean None.
 */
namespace Zenretia.CAD.Models;

public enum CDeltaType
{
    None,
    Regular,
    Irregular
}
