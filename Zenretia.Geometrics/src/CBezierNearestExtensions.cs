/*
 * Finds the parameter on a CBezier nearest to a point within max_distance: it samples the interval
 * evenly, keeps the closest in-range sample, and recurses into the span one step either side of it
 * until the interval narrows below 1e-10.
 */
using System;
using Zenretia.Numerics;

namespace Zenretia.Geometrics {
    public static class CBezierNearestExtensions {
        private static readonly double min_sq_dist = 1e-10;
        private static readonly int division_num = ResourceAccess.GetInt32Value(23);

        public static bool TryGetNearest(
            this CBezier bz,
            double ua, double ub,
            Vector2d pt,
            double max_distance,
            out double nearest_u,
            out Vector2d nearest_pt) {
            // Base case: once the interval is narrower than min_sq_dist, ua is the answer,
            // accepted only if strictly closer than max_distance.
            if (ub - ua < min_sq_dist) { nearest_u = ua; nearest_pt = bz.Evaluate(nearest_u); return (pt - nearest_pt).SQNorm2 < max_distance * max_distance; }

            double r = ub - ua;
            double min_dist = double.MaxValue;
            double max_sq_dist = max_distance * max_distance;
            int   min_i    = -1;
            // Samples division_num+1 parameters including both ends; only samples strictly inside
            // max_distance qualify, and ties keep the earlier one.
            for (int i = 0; i <= division_num; ++i) {
                double u = ua + r * (i / (double)division_num);
                var    g = (pt - bz.Evaluate(u));
                double dist = g.SQNorm2;
                if (dist < min_dist && dist < max_sq_dist) { min_dist = dist; min_i = i; }
            }

            if(min_i == -1) {
                nearest_pt = Vector2d.Invalid;
                nearest_u = double.NaN;
                return false;
            }

            // Refine to subdivision segment
            double su = Math.Max(ua, ua + r * ((min_i-1) / (double)division_num));
            // Clamping keeps the span inside [ua, ub]; for min_i 0, su would be ua -
            // r/division_num and becomes ua.
            double eu = Math.Min(ub, ua + r * ((min_i+1) / (double)division_num));

            // Start iteration
            if(TryGetNearest(bz, su, eu, pt, max_distance, out double refined_u, out Vector2d p)) {
                nearest_u = refined_u;
                nearest_pt = p;
                return true;
            } else {
                // Falls back to the coarse sample, which already passed the distance test, so this
                // path also reports success.
                nearest_u = ua + r * (min_i / (double)division_num);
                nearest_pt = bz.Evaluate(nearest_u);
                return true;
            }
        }
    }
}
