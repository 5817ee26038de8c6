/*
 * Symbol kinds numbered from 1; no member is 0, so default(CSymbolType) has no name. FoldingLine
 * aliases FoldLine.
 */
namespace Zenretia.CAD.Models;

public enum CSymbolType
{
    FoldLine = 1,
    Scissors = 2,
    PunchHole = 3,
    Button = 4,
    ButtonHole = 5,
    Drill = 6,
    Wave = 7,
    Zigzag = 8,
    DiagonalLine = 9,
    Perpendicular = 10,
    Arrow = 11,
    DiagonalStitch = 12,
    FoldingLine = FoldLine
}
