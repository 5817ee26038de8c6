/*
 * Estimates cubic Bezier arc length by splitting the curve at t=0.5 recursively and returning the
 * chord length once a piece is flat enough.
 */
using System;
using Zenretia.Numerics;

namespace Zenretia.Geometrics {
    public static class CubicBezierLength {
        public static double CalculateBezierArcLength(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, double tolerance = 0.001) {
            var sum = 0.0;
            return sum + CalculateBezierSegmentArc(p0, p1, p2, p3, tolerance);
        }

        private static double CalculateBezierSegmentArc(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, double tolerance) {
            // p0123 is the curve point at t=0.5, and the two calls below use the control polygons
            // of the halves.
            var p01 = (p0 + p1) / 2;
            var p12 = (p1 + p2) / 2;
            var p23 = (p2 + p3) / 2;
            var p012 = (p01 + p12) / 2;
            var p123 = (p12 + p23) / 2;
            var p0123 = (p012 + p123) / 2;

            var err = Math.Abs((p1 - p3).Cross(p3 - p0))
                + Math.Abs((p2 - p3).Cross(p3 - p0));
            // The second clause makes a zero-length chord count only when all four points
            // coincide; a closed loop with p3 equal to p0 is split instead.
            if (err * err <= tolerance * (p3-p0).SQNorm2
                && ((p3 - p0).SQNorm2 > 0 || ((p1 - p0).SQNorm2 == 0 && (p2 - p0).SQNorm2 == 0)))
                return (p3 - p0).Norm2;
            return CalculateBezierSegmentArc(p0, p01, p012, p0123, tolerance) +
                   CalculateBezierSegmentArc(p0123, p123, p23, p3, tolerance);
        }
    }
}
