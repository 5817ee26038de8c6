/*
 * Reset flags: None 0, X 1, Y 2, and XY 3, equal to X|Y.
 */
namespace Zenretia.CAD.Models;

[Flags]
public enum CResetValueType
{
    None,
    X,
    Y,
    XY
}
