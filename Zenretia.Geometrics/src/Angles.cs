using Zenretia.Numerics;

namespace Zenretia.Geometrics;

/// <summary>
/// Radian forms of the angle helpers of <see cref="Vector2Extensions"/>.
/// </summary>
public static class AngleNormalizer
{
    /// <summary>
    /// The angle in [0, 2π).
    /// </summary>
    public static double Normalize(double radian) => radian.ToNormalize();
}

public static class SweepAngleOps
{
    /// <summary>
    /// The sweep from <paramref name="start"/> to <paramref name="end"/> (radians) in the given direction.
    /// </summary>
    public static double Sweep(double start, double end, bool ccw) => start.ToDegree().SweepAngle(end.ToDegree(), ccw).ToRadian();
}
