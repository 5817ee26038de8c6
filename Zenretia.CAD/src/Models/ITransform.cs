/*
 * In-place geometric changes: a general matrix, a translation by a vector, a rotation and a
 * single-factor scale.
 */
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public interface ITransform
{
    #region Public Methods

    void Transform(Matrix3x2d m);
    void Translate(Vector2d v);
    void Rotate(Vector2d v, double r);
    void Scale(double scale);

    #endregion Public Methods
}
