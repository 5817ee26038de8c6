namespace Zenretia.CAD.Models;

/// <summary>
/// Stroke is 0, so an unset value means stroke.
/// </summary>
public enum PaintType
{
    Stroke, //描边
    Fill // 封闭面
}
