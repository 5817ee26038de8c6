/*
 * Turns conic curves into polylines and recognizes a circle or arc from a list of sample points.
 * ClonePath flattens the path the subclass builds in ConvertPath into a polyline on the same
 * layer. Create checks whether every point lies at one distance from a computed center. If so, it
 * returns an arc for open input or a circle otherwise; it returns null when the test fails or the
 * shape misses the given bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public abstract class CConic : CCurve, ISegmentSelect {
    public CPath ClonePath() {
        CPath path;
        // The points come from whatever path the subclass's ConvertPath builds with its default
        // count.
        var outs = ConvertPath().GetFlattenPoints().ToArray();
        switch (this) {
            case CCircle:
                // Repeat the first point at the end so the circle's path is closed by its points;
                // the polyline is built open so the closure is not applied a second time.
                var points = new Vector2d[outs.Length + 1];
                outs.CopyTo(points, 0);
                points[outs.Length] = outs.First();
                path = CPath.CreatePolyline(points, false);
                break;
            default:
                // Other conics take CreatePolyline's default for the closed flag.
                path = CPath.CreatePolyline(outs);
                break;
        }
        path.Layer = Layer;
        return path;
    }
    /// <summary>
    /// ClonePath calls this with count left null.
    /// </summary>
    public abstract CPath ConvertPath(int? count = default);
      public static CConic? Create(List<Vector2d> points, bool isClose, BoundsD? bound = default)
         {
             // Under three points gives null.
             if (points.Count < 3) {
                 return default;
             }

             var c1 = points[0].Centroid(points[2], points[6], IndexConstants.DoubleConstant(37));
             var c4 = points.Count > 3
                 ? points[1].Centroid(points[4], points[3], IndexConstants.DoubleConstant(37))
                 : points[1].Centroid(points[4], points[6], IndexConstants.DoubleConstant(37));

             // Both candidate centers must exist; their distances from the first point act as two
             // radius estimates.
             if (c1 is {} c2 && c4 is {} c5) {
                 var v = c2 - points[0];
                 var p = v.Length;
                 v = c5 - points[0];
                 var p3 = v.Length;
                 bool c3;
                 // The two radii must agree within 0.001, and then every point must lie within
                 // 0.001 of radius p around the first center; for p = 5, a point at distance
                 // 5.0008 passes but 5.002 fails.
                 if (!(Math.Abs(p - p3) < 0.001)) {
                     c3 = false;
                 } else {
                     c3 = true;
                     foreach (var v7 in points) {
                         v = v7 - c2;
                         if (Math.Abs(v.Length - p) > 0.001) {
                             c3 = false;
                             break;
                         }
                     }
                 }
                 if (c3) {
                     // Open input whose ends are apart becomes an arc from the first to the last
                     // point; closed input, or open input whose ends meet, becomes a full circle.
                     if ((!(isClose) && (points[0] - points[^1]).Length >= 1e-009)) {
                         var a = Arc.Create(c2, points[0], points[^1]);
                         // The third point picks the sweep: if it is not inside the built arc, the
                         // direction is flipped so the arc runs through the samples.
                         if (!a.IsInside(points[2], null)) {
                             a.IsCCW = !a.IsCCW;
                         }

                         if (bound is {} p2) {
                             // Bounds are widened by 1e-8 so a shape just touching the edge still
                             // intersects; a shape outside falls through to null.
                             var bound3 = p2.Expand(1e-008);
                             if (bound3.IntersectsWith(a.Bounds)) {
                                 return a;
                             }
                         } else {
                             return a;
                         }
                     } else {
                     var c = new CCircle {
                         Center = c2,
                         Radius = p,
                     };

                     if (bound is {} p2) {
                         var bound2 = p2.Expand(1e-008);

                         if (bound2.IntersectsWith(c.Bounds)) {
                             return c;
                         }
                     } else {
                         return c;
                     }
                 }
             }
         }
         return default;
     }

    // The drawing settings an arc hands on to the circle it closes into.
    public string? ColorName { get; set; }
    public bool ThicknessByLayer { get; set; }
    public bool LineTypeByLayer { get; set; }
    public double FrontMarkSize { get; set; }
    public double FrontMarkSpace { get; set; }
    public double FrontMarkThickness { get; set; }
    public double BackMarkSize { get; set; }
    public double BackMarkSpace { get; set; }
    public double BackMarkThickness { get; set; }
}
