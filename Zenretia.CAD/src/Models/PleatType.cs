/*
 * Pleat styles valued 0 to 3; Oneway is the default.
 */
namespace Zenretia.CAD.Models;

public enum PleatType
{
    Oneway,
    Inverted,
    Pivot,
    Square
}
