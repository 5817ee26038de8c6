using System;
using System.Collections.Generic;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

/// <summary>
/// Provides point-in-region queries for ordered rings using the nonzero winding rule.
/// </summary>
public static class RingRegionExtensions
{
    /// <summary>
    /// Classifies a point against a ring using the nonzero winding rule.
    /// </summary>
    /// <param name="ring">Ordered ring. Closed rings may repeat the first vertex at the end.</param>
    /// <param name="point">Point to classify.</param>
    /// <param name="tolerance">Distance tolerance for boundary hits.</param>
    /// <returns>The relative position of the point to the ring.</returns>
    public static RingRegion ClassifyRegion(
        this IReadOnlyList<Vector2d> ring,
        Vector2d point,
        double tolerance = 0.0001)
    {
        int vertexCount = GetEffectiveVertexCount(ring);
        if (vertexCount == 0)
        {
            return RingRegion.Outside;
        }

        double toleranceSquared = tolerance * tolerance;
        int windingNumber = 0;

        for (int i = 0; i < vertexCount; i++)
        {
            Vector2d start = ring[i];
            Vector2d end = ring[(i + 1) % vertexCount];

            if (DistanceSquaredToSegment(point, start, end) <= toleranceSquared)
            {
                return RingRegion.On;
            }

            AccumulateWinding(ref windingNumber, point, start, end);
        }

        return windingNumber == 0
            ? RingRegion.Outside
            : RingRegion.Inside;
    }

    /// <summary>
    /// Calculates the signed area of a ring.
    /// </summary>
    /// <param name="ring">Ordered ring.</param>
    /// <returns>
    /// Positive values indicate counter-clockwise winding, negative values indicate clockwise winding.
    /// </returns>
    public static double GetSignedArea(this IReadOnlyList<Vector2d> ring)
    {
        int vertexCount = GetEffectiveVertexCount(ring);
        if (vertexCount < 3)
        {
            return 0.0;
        }

        double areaSum = 0.0;
        for (int i = 0; i < vertexCount; i++)
        {
            Vector2d point = ring[i];
            Vector2d nextPoint = ring[(i + 1) % vertexCount];
            areaSum += (point.X * nextPoint.Y) - (nextPoint.X * point.Y);
        }

        return areaSum * 0.5;
    }

    /// <summary>
    /// Tests whether a ring is counter-clockwise by signed area.
    /// </summary>
    /// <param name="ring">Ordered ring.</param>
    /// <returns><c>true</c> if the ring reads counter-clockwise; otherwise <c>false</c>.</returns>
    public static bool IsCCWByArea(this IReadOnlyList<Vector2d> ring)
    {
        return ring.GetSignedArea() > 0.0;
    }

    internal static int GetEffectiveVertexCount(IReadOnlyList<Vector2d> ring)
    {
        if (ring.Count < 2
            || !ring[0].Equals(ring[ring.Count - 1]))
        {
            return ring.Count;
        }

        return ring.Count - 1;
    }

    internal static double DistanceSquaredToSegment(Vector2d point, Vector2d start, Vector2d end)
    {
        double deltaX = end.X - start.X;
        double deltaY = end.Y - start.Y;
        double offsetX = point.X - start.X;
        double offsetY = point.Y - start.Y;
        double lengthSquared = deltaX * deltaX + deltaY * deltaY;

        double projection = lengthSquared > 0.0
            ? Math.Clamp((offsetX * deltaX + offsetY * deltaY) / lengthSquared, 0.0, 1.0)
            : 0.0;

        double distanceX = offsetX - projection * deltaX;
        double distanceY = offsetY - projection * deltaY;
        return distanceX * distanceX + distanceY * distanceY;
    }

    internal static void AccumulateWinding(ref int windingNumber, Vector2d point, Vector2d start, Vector2d end)
    {
        if (start.Y <= point.Y)
        {
            if (end.Y > point.Y && CrossProduct(start, end, point) > 0.0)
            {
                windingNumber++;
            }

            return;
        }

        if (end.Y <= point.Y && CrossProduct(start, end, point) < 0.0)
        {
            windingNumber--;
        }
    }

    private static double CrossProduct(Vector2d a, Vector2d b, Vector2d c)
    {
        return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
    }
}
