using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// One row of the point-match table: one atomic sample of one geometry.
/// <see cref="Target"/> is null when the atomic is unmatched.
/// </summary>
public sealed record PointMatch(
    CPosition Sample,
    Vector2d? Target,
    PointMatchSource Source);
