/*
 * Reduces an ordered point sequence with the Ramer–Douglas–Peucker scheme. SimplifyIndex sets a
 * flag for every sample, and the recursive DouglasPeuckerD clears the flags of interior points
 * that lie within tolerance of a chord. Simplify then copies the still-flagged samples in their
 * original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;
using UMath = System.Math;

namespace Zenretia.Geometrics;

public class DouglasPeuckerLineSimplifier
{
    /// <summary>
    /// Simplify points (samples) using Ramer–Douglas–Peucker algorithm.
    /// </summary>
    public static Vector2d[] Simplify(Vector2d[] samples, double distanceTolerance)
    {
        // Whatever the variable names say, true means keep, and the first and last samples are
        // never cleared.
        var bIndices = SimplifyIndex(samples, distanceTolerance);
        var vectorList = new List<Vector2d>();

        for(int i = 0; i < samples.Length; i++) {
            if(!bIndices[i]) continue;
            vectorList.Add(samples[i]);
        }
        return vectorList.ToArray();
    }

    /// <summary>
    /// Simplify points (samples) using Ramer–Douglas–Peucker algorithm.
    /// </summary>
    public static bool[] SimplifyIndex(Vector2d[] samples, double distanceTolerance)
    {
        var removeIndices = new bool[samples.Length];
        for(int i = 0; i < samples.Length; i++) {
            removeIndices[i] = true;
        }
        DouglasPeuckerD(samples, 0, samples.Length - 1, distanceTolerance, removeIndices);
        return removeIndices;
    }

    private static void DouglasPeuckerD(Vector2d[] a, int from, int to, double distanceTolerance, bool[] removeIndices)
    {
        // Adjacent indices have no interior point to test.
        if(from + 1 == to) return;
        double distanceMax = 0.0;
        int iSplit = from; 
        for(int i = from + 1; i < to; i++) {
            var distance = OrthogonalDistance(a[i], a[from], a[to]);
            // The strict comparison keeps the earliest index on ties, so a span whose distances
            // are all zero leaves distanceMax at 0.
            if(distance <= distanceMax) continue;
            distanceMax = distance;
            iSplit = i;
        }

        // For example, with a tolerance of 0.5 and a largest interior distance of 0.1, every point
        // strictly between from and to is dropped. With a largest distance of 0.8, the span is
        // split at iSplit instead, and that point stays as an endpoint of both halves.
        if(distanceMax <= distanceTolerance) {
            for(int i = from + 1; i < to; i++) removeIndices[i] = false;
            return;
        }

        DouglasPeuckerD(a, from, iSplit, distanceTolerance, removeIndices);
        DouglasPeuckerD(a, iSplit, to, distanceTolerance, removeIndices);
    }

    public static double OrthogonalDistance(Vector2d p, Vector2d L0, Vector2d L1) => p.PerpendicularDistance(L0, L1);
}
