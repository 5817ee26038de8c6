namespace Zenretia.CAD.Models;

/// <summary>
/// As a flag set, X | Y equals XY (1 | 2 = 3); None is 0.
/// </summary>
[Flags]
public enum GradingAlignType
{
    None,
    X, //对齐在X方向
    Y, //对齐在Y方向
    XY, //对齐在XY方向
}
