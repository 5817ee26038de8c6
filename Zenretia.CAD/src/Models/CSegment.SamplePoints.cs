/*
 * Samples a segment's geometry as lazily yielded 2D points, either evenly by arc length, by a
 * per-edge point count, or by flattening each edge to a tolerance. When the segment is empty, the
 * first two methods yield one location: the first edge's start vertex if present, else the last
 * edge's end vertex. GetFullPoints and GetEndPoints drop each edge's last point so shared
 * junctions appear once.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.CAD.Models;

public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform
{
    public IEnumerable<Vector2d> GetPoints(int n)
    {
        int steps = n;

        if (Length <= 0 || steps < 1)
            yield break;

        if (IsEmpty)
        {
            CVertex start = EdgeCollection[0].StartVertex;
            if (start != null)
            {
                yield return start.GetLocation();
                yield break;
            }

            CVertex end = EdgeCollection[EdgeCollection.Count - 1].EndVertex;
            if (end != null)
                yield return end.GetLocation();

            yield break;
        }

        // A closed segment is not walked along its edges; points come from dividing the straight
        // line between the first start vertex and the last end vertex.
        if (IsClosed)
        {
            var first = EdgeCollection[0].StartVertex;
            var last = EdgeCollection[EdgeCollection.Count - 1].EndVertex;

            if (first == null || last == null)
                yield break;

            foreach (Vector2d v in first.GetLocation().DividedLine(last.GetLocation(), steps))
            {
                yield return v;
            }

            yield break;
        }

        // Spacing along the length; for example, Length 10 and n 4 give t 2.5, so positions 0,
        // 2.5, 5, 7.5 and 10 are sampled, which is steps + 1 points.
        double t = Length / steps;

        for (int i = 0; i < steps + 1; i++)
        {
            var maybePoint = GetPosition(t * i, true);

            // Positions that GetPosition cannot resolve are skipped, so fewer than steps + 1
            // points may come back.
            if (maybePoint.HasValue)
            {
                yield return maybePoint.Value;
            }
        }
    }

    public IEnumerable<Vector2d> GetFullPoints(int n)
    {
        if (IsEmpty)
        {
            CVertex start = EdgeCollection[0].StartVertex;
            if (start != null)
            {
                yield return start.GetLocation();
                yield break;
            }

            yield return EdgeCollection[EdgeCollection.Count - 1].EndVertex.GetLocation();
            yield break;
        }

        for (int i = 0; i < EdgeCollection.Count; i++)
        {
            CEdge edge = EdgeCollection[i];
            List<Vector2d> points = CEdge.EnumeratePoints(edge, n).ToList();

            // The last point of each edge is left out because it coincides with the next edge's
            // start; only the final edge adds it below.
            for (int j = 0; j < points.Count - 1; j++)
            {
                yield return points[j];
            }

            if (i == EdgeCollection.Count - 1)
            {
                yield return points[points.Count - 1];
            }
        }
    }

    public IEnumerable<Vector2d> GetEndPoints(double tolerance)
    {
        EdgeCollection edges = EdgeCollection;
        for (int i = 0; i < edges.Count; i++)
        {
            CEdge edge = edges[i];
            var poly = edge.GetFlattenPoints(tolerance);

            for (int j = 0; j < poly.Length - 1; j++)
            {
                yield return poly[j];
            }

            // The final end point is added only for a non-empty, non-curve segment; otherwise the
            // last flattened point is left out.
            if (IsEmpty || IsCurve || !ReferenceEquals(edge, edges[edges.Count - 1]))
                continue;

            yield return edges[edges.Count - 1].EndPoint.GetLocation();
        }
    }
}
