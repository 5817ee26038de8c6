/*
 * Declares a two-member enum, Five and Six, with implicit values 0 and 1.
 */
namespace Zenretia.UI.CustomControl;

public enum NumberOfRings
{
    Five,Six
}
