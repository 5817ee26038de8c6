/*
 * Simplifies a closed ring by rotating its vertices so that the longest edge becomes the gap
 * between the last and first entries. It then runs the open Douglas–Peucker pass, whose fixed
 * endpoints are therefore that edge's two vertices. The result keeps the rotated order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;
using UMath = System.Math;

namespace Zenretia.Geometrics;

public static class PolygonSimplifier
{
    /// <summary>
    /// Simplify points (samples) using Ramer–Douglas–Peucker algorithm.
    /// </summary>
    public static Vector2d[] Simplify(Vector2d[] samples, double distanceTolerance)
    {
        // For example, with four samples and the longest edge from index 1 to 2, iMax is 1, and an
        // offset of 2 gives the order a2, a3, a0, a1.
        var offset = GetOffsetIndex_MaxDistance(samples) + 1;
        samples = GetCircularShiftRightCopyArray(samples, offset);

        var bIndicesLR = DouglasPeuckerLineSimplifier.SimplifyIndex(samples, distanceTolerance);
        var vectorLeft = new List<Vector2d>();

        for(int i = 0; i < samples.Length; i++) {
            if(!bIndicesLR[i]) continue;
            vectorLeft.Add(samples[i]);
        }

        return vectorLeft.ToArray();
    }

    /// <summary>
    /// Get the offset index to adjust edges of polygon to make the farthest two points line-up in right-left.
    /// </summary>
    private static int GetOffsetIndex_MaxDistance(Vector2d[] samples)
    {
        int iMax = 0; 
        double distMax = double.NegativeInfinity;
        // Ties keep the earliest edge, and the closing edge below wins only when it is strictly
        // longer. At least one sample is required.
        for(int i = 0; i < samples.Length - 1; i++) {
            var vector = samples[i] - samples[i + 1];
            var distance = vector.LengthSquared();
            if(distMax >= distance) continue;
            distMax = distance;
            iMax = i;
        }

        var vectorLast = samples[samples.Length - 1] - samples[0];
        if(vectorLast.LengthSquared() > distMax) {
            iMax = samples.Length - 1;
        }

        return iMax;
    }

    /// <summary>
    /// Circular shift right with copied array.
    /// </summary>
    private static T[] GetCircularShiftRightCopyArray<T>(T[] a, int offset)
    {
        // This happens when the closing edge is the longest, and the input array itself is
        // returned rather than a copy.
        if(offset % a.Length == 0) return a;
        var b = new T[a.Length];
        for(int i = 0; i < b.Length; i++) {
            var iOffset = (offset + i ) % b.Length;
            b[i] = a[iOffset];
        }

        return b;
    }
}
