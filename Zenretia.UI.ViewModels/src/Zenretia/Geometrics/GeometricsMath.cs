using System;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

internal static class GeometricsMath
{
    public const double Eps = 1e-9;

    public static bool AlmostEqualsEps(Matrix3x2d a, Matrix3x2d b) =>
        Math.Abs(a.M11 - b.M11) <= Eps && Math.Abs(a.M12 - b.M12) <= Eps &&
        Math.Abs(a.M21 - b.M21) <= Eps && Math.Abs(a.M22 - b.M22) <= Eps &&
        Math.Abs(a.M31 - b.M31) <= Eps && Math.Abs(a.M32 - b.M32) <= Eps;
}
