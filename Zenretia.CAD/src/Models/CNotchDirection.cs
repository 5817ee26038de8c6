/*
 * Notch direction modes; Auto and In alias Default (1), and Custom aliases User (3).
 */
namespace Zenretia.CAD.Models;

public enum CNotchDirection
{
    None,
    Default,
    Grain, //3个方向需要一样
    User, //3个方向不一样
    Auto = Default,
    In = Default,
    Custom = User
}
