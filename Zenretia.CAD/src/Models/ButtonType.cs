namespace Zenretia.CAD.Models;

/// <summary>
/// 按钮形状类型（支持位标志组合）
/// </summary>
[Flags]
public enum ButtonType
{
    /// <summary>
    /// 圆形
    /// </summary>
    Circle = 1,

    /// <summary>
    /// 交叉形
    /// </summary>
    Cross = 2,

    /// <summary>
    /// 圆形+交叉形（两者都生成）
    /// </summary>
    All = Circle | Cross
}
