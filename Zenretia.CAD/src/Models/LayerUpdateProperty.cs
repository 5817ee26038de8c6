/*
 * Which layer property changed: color, visibility, lock state or line type.
 */
namespace Zenretia.CAD.Models;

public enum LayerUpdateProperty
{
    Color,
    IsVisible,
    IsLocked,
    LineType   // 线型变化（CLayer.LineType）
}
