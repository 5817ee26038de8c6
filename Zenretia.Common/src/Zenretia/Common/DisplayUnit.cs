/*
 * Length units for showing values, each with a fixed integer code.
 */
namespace Zenretia.Common;

public enum DisplayUnit
{
    mm = 0,
    cm = 1,
    inch_fraction = 2,
    inch_decimal = 3,
    yd = 4,
    /// <summary>
    /// Implicitly 5, following yd.
    /// </summary>
    m,
}
