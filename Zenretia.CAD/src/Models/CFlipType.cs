/*
 * Flip flags: None 0, X 1, Y 2, and XY equals X|Y, 3.
 */
namespace Zenretia.CAD.Models;

[Flags]
public enum CFlipType
{
    None,
    X,
    Y,
    XY
}
