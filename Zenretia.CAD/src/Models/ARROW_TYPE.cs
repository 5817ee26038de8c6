/*
 * Two arrow placements; Both is 0, so unset values mean Both.
 */
namespace Zenretia.CAD.Models;

public enum ARROW_TYPE
{
    Both,
    End
}
