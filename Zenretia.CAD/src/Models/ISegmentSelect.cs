using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// An object whose selected part (vertices, handles) can be moved on its own.
/// </summary>
public interface ISegmentSelect
{
    void SelectedGlobalTranslate(Vector2d v);
    void SelectedLocalTranslate(Vector2d v);
}
