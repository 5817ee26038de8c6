/*
 * Three tolerance levels; Nearly is 0 and therefore the default.
 */
namespace Zenretia.CAD.Models;

public enum CToleranceType
{
    Nearly,
    Middle,
    Roughly,
}
