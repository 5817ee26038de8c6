namespace Zenretia.Geometrics;

/// <summary>
/// Represents the relative position of a point to a ring.
/// </summary>
public enum RingRegion
{
    /// <summary>
    /// The point is outside the ring with zero winding.
    /// </summary>
    Outside,
    /// <summary>
    /// The point lies on the ring boundary.
    /// </summary>
    On,
    /// <summary>
    /// The point is inside the ring with nonzero winding.
    /// </summary>
    Inside
}
