/*
 * Estimates cubic Bezier arc length by the same halving as the chord method, but integrates the
 * speed with a six-node weighted rule on each flat piece.
 */
using System;
using Zenretia.Numerics;

namespace Zenretia.Geometrics {
    public static class CubicBezierLengthGaussianQuadrature {
        private static readonly double[] t = [
            0.0, 0.11747233803526765,
            0.35738424175967745,
            0.64261575824032255, 0.88252766196473235,
            1.0
        ];
        /// <summary>
        /// Halving makes the weights sum to 1, since 2×(0.0667+0.3785+0.5549)=2, which rescales a
        /// rule on an interval of length 2 to t in [0,1].
        /// </summary>
        private static readonly double[] wt = {
            0.06666666666666667 / 2,
            0.3784749562978470 / 2, 0.5548583770354864 / 2, 0.5548583770354864 /2,
            0.3784749562978470 / 2,0.06666666666666667 / 2
        };

        public static double CalculateBezierArcLength(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, double tolerance = 0.001) {
            var sum = 0.0;
            return sum + CalculateBezierSegmentArc(p0, p1, p2, p3, tolerance);
        }

        private static double CalculateBezierSegmentArc(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, double tolerance) {
            var p01 = (p0 + p1) / 2;
            var p12 = (p1 + p2) / 2;
            var p23 = (p2 + p3) / 2;
            var p012 = (p01 + p12) / 2;
            var p123 = (p12 + p23) / 2;
            var p0123 = (p012 + p123) / 2;

            var err = Math.Abs((p1 - p3).Cross(p3 - p0)) + Math.Abs((p2 - p3).Cross(p3 - p0));
            // If p3 equals p0, err and the bound are both 0, so the test passes and the piece is
            // integrated without splitting.
            if (err * err <= tolerance * (p3 - p0).SQNorm2)
                return QuadraticIntegral(p0, p1, p2, p3);
            return CalculateBezierSegmentArc(p0, p01, p012, p0123, tolerance) +
                   CalculateBezierSegmentArc(p0123, p123, p23, p3, tolerance);
        }

        private static double QuadraticIntegral(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3) {
            double sum = 0;
            for (int i = 0; i < t.Length; ++i) {
                var p = B(t[i], p0, p1, p2, p3);
                sum += wt[i] * p.Norm2;
            }

            return sum;
        }

        /// <summary>
        /// Returns the curve's derivative at t, three times a quadratic Bezier of the control-point
        /// differences, so Norm2 gives the speed.
        /// </summary>
        private static Vector2d B(double t, Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3) {
            double invt = 1 - t;
            var ret =
                invt * invt * (p1 - p0) +
                2 * invt * t * (p2 - p1) +
                t * t * (p3 - p2);
            return 3 * ret;
        }
    }
}
