using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// A drawn shape that is moved, turned and reflected as a whole.
/// </summary>
public interface IDrawable
{
    void Transform(Matrix3x2d m);
    void Translate(Vector2d v);
    void Rotate(Vector2d v, double r);
    void Mirror(Vector2d v0, Vector2d v1);
}
