/*
 * Sends closed outlines to PolygonSimplifier and open polylines straight to the Douglas–Peucker
 * routine, with a default tolerance of 1.0.
 */
using System;
using Zenretia.Numerics;
using UMath = System.Math;

namespace Zenretia.Geometrics;

public class LineSimplifier
{
    public static Vector2d[] Simplify(Vector2d[] samples , bool isClosed, double distanceTolerance = 1.0)
    {
        return isClosed ? SimplifyPolygon(samples, distanceTolerance) : SimplifyPolyline(samples, distanceTolerance);
    }

    public static Vector2d[] SimplifyPolyline(Vector2d[] samples, double distanceTolerance)
    {
        return DouglasPeuckerLineSimplifier.Simplify(samples, distanceTolerance);
    }

    public static Vector2d[] SimplifyPolygon(Vector2d[] samples, double distanceTolerance)
    {
        // The polygon path rotates the vertices first, so its result may start at a different
        // vertex than the input.
        return PolygonSimplifier.Simplify(samples, distanceTolerance);
    }
}
