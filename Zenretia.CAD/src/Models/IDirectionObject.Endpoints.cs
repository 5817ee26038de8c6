/*
 * Start and End are nullable, so either endpoint can be absent.
 */
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial interface IDirectionObject
{
    #region Public Properties

    Vector2d? Start { get; }
    Vector2d? End { get; }

    #endregion Public Properties
}
