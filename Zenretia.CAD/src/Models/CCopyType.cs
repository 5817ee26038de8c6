/*
 * Flag copy options: XY is 3, equal to X|Y; All is 12, both directions only.
 */
namespace Zenretia.CAD.Models;

[Flags]
public enum CCopyType
{
    None,
    X,
    Y,
    XY,
    LeftToRight = 4,
    RightToLeft = 8,
    All = LeftToRight | RightToLeft
}
