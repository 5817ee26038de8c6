/*
 * Runs intersection, nearest-point and length queries on a section made of ordered edges. Most
 * methods loop over Edges, pass the work to each CEdge's own intersection or nearest-point
 * routine, and merge the results, dropping repeats with Cmp. The private static GetLength is the
 * shared core: it finds the closest point across all edges and that point's running length from
 * the section start. GetNearest, the public GetLength and the point-snapping GetIntersection
 * overload all build on it. Several methods read Edges[0] and Edges.Last() without checking the
 * count, so they expect at least one edge.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSection
    : CObject, IDirectionObject {
    public List<CPath> EqualDivideCurve(CSection section, List<bool> isStarts, int count) {
        // Rejects pairing a section with itself, either section having no edges, or anything other
        // than exactly one direction flag per section.
        if (this == section
            || this.Edges.Count < 1
            || section.Edges.Count < 1
            || isStarts.Count != 2) {
            return [];
        }

        var isStart1 = isStarts[0];
        var isStart2 = isStarts[1];
        // Works on copies, reversed when the flag is false, so both sections run from the chosen
        // end and the originals are not touched.
        var clonedSection1 = this.Clone(false);
        if (!isStart1) {
            clonedSection1 = this.CloneReversed();
        }
        var clonedSection2 = section.Clone(false);
        if (!isStart2) {
            clonedSection2 = section.CloneReversed();
        }

        if (clonedSection1 == null
            || clonedSection2 == null) {
            return [];
        }

        var startVertex1 = clonedSection1.Edges[0].StartVertex;
        var endVertex1 = clonedSection1.Edges.Last().EndVertex;
        var startVertex2 = clonedSection2.Edges[0].StartVertex;
        var endVertex2 = clonedSection2.Edges.Last().EndVertex;

        // Bails out unless both copies have a start and an end vertex.
        if (startVertex1 == null
            || endVertex1 == null
            || startVertex2 == null
            || endVertex2 == null) {
            return [];
        }

        // Both copies are sampled with the same 0.00001 setting so that their point counts can be
        // compared.
        var positions1 = clonedSection1.GetDivideBezierPoints(0.00001);
        var positions2 = clonedSection2.GetDivideBezierPoints(0.00001);

        // When the counts differ, the section with fewer points is resampled through
        // GetRatioPoints against the other's point list, so that each index pairs one point from
        // each section.
        if (positions1.Count > positions2.Count) {
            positions2 = clonedSection2.GetRatioPoints(clonedSection1, positions1);
        } else if (positions1.Count < positions2.Count) {
            positions1 = clonedSection1.GetRatioPoints(clonedSection2, positions2);
        }

        if (positions1.Count != positions2.Count) {
            return [];
        }
        var matrix = new List<List<Vector2d>>();

        // For pair i, DividedLine splits the segment between the two points. Point j (1 to
        // count-1) goes into row j-1, so each row gathers the j-th interior point across all
        // pairs. With count 3 there are two rows and the ends at j=0 and j=count are left out;
        // with count 1 or less no rows are built.
        for (var i = 0; i < positions1.Count; i++) {
            var posList = positions1[i].DividedLine(positions2[i], count).ToList();

            for (var j = 1; j < count; j++) {
                var pos = posList[j];
                if (i == 0) {
                    matrix.Add([pos]);
                } else {
                    matrix[j - 1].Add(pos);
                }
            }
        }

        return [];
    }

    /// <summary>
    /// Null or the section itself counts as no overlap. Otherwise the object's flattened points are
    /// tested against this section.
    /// </summary>
    public bool IsOverlapLine(CObject obj, double tolerance = 0.01) {
        if (obj == null) {
            return false;
        }

        if (obj == this) {
            return false;
        }

        var positions = obj.GetFlattenPoints();

        if (positions == null) {
            return false;
        }

        return this.IsClearOfPoints(positions, tolerance);
    }

    /// <summary>
    /// True only when every position lies within tolerance of the section body (via GetNearest) or
    /// of its start or end vertex. One stray point gives false, and an empty sequence gives true.
    /// </summary>
    private bool IsClearOfPoints(IEnumerable<Vector2d> positions, double tolerance) {
        var myStart = this.Edges[0].StartVertex;
        var myEnd = this.Edges.Last().EndVertex;

        if (myStart == null
            || myEnd == null) {
            return false;
        }

        foreach (var position in positions) {
            if (this.GetNearest(position, tolerance)) {
                continue;
            }
            if (myStart.Position.IsNear(position, tolerance)) {
                continue;
            }
            if (myEnd.Position.IsNear(position, tolerance)) {
                continue;
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// 交点を検出します
    /// </summary>
    /// <param name="obj">対象のシェイプ</param>
    /// <param name="positions">ツール側の方向に沿った頂点リスト</param>
    /// <param name="isInside">ツール側の内側を有効とする</param>
    /// <returns>交点座標</returns>
    public Vector2d? GetIntersection(CObject obj, List<Vector2d> positions, bool isInside = true) {
        // Among all intersections with obj, returns the one closest to any of the given tool-side
        // positions. It is null when there is no intersection or when positions is empty.
        var targetIntersections = this.GetIntersection(obj, out _, out _, isInside);

        if (targetIntersections.Count <= 0) {
            return null;
        }
        Vector2d? result = null;
        var min = double.MaxValue;

        foreach (var v1 in targetIntersections) {
            foreach (var v2 in positions) {
                var d = v1 - v2;
                var len = d.Length;

                if (len >= min) {
                    continue;
                }
                min = len;
                result = v1;
            }
        }

        return result;
    }

    /// <summary>
    /// Gathers intersections edge by edge. The three lists stay parallel, so index k of the result
    /// matches targetObjects[k] and toolObjects[k].
    /// </summary>
    public List<Vector2d> GetIntersection(CObject obj, out List<CObject> targetObjects, out List<CObject> toolObjects, bool isInside = true) {
        targetObjects = [];
        toolObjects = [];
        var vectors = new List<Vector2d>();

        foreach (var edge in this.Edges) {
            var positions = edge.GetIntersection(obj, out var targets, out var tools, isInside);

            foreach (var position in positions) {
                // A position for which Cmp against the gathered list gives 0 is skipped. Because
                // of this the object lists only grow together with the vector list.
                if (position.Cmp(vectors) == 0) {
                    continue;
                }
                vectors.Add(position);

                // IndexOf finds the first entry equal to this position in this edge's own result,
                // so the target and tool objects come from that same slot.
                var n = positions.IndexOf(position);

                targetObjects.Add(targets[n]);

                toolObjects.Add(tools[n]);
            }
        }

        return vectors;
    }

    /// <summary>
    /// Picks the crossing nearest to position. The winner is then snapped to the closest point on
    /// the section found within 1.0, if there is one.
    /// </summary>
    public Vector2d? GetIntersection(Vector2d start, Vector2d end, Vector2d position, bool isInside = true) {
        var vectors = this.GetIntersection(start, end, isInside);
        const double initDistance = double.MaxValue;
        Vector2d? result = default;
        var distance = initDistance;

        foreach (var vector in vectors) {
            var distanceVector = vector - position;
            var length = distanceVector.Length;

            // Only a strictly shorter distance replaces the current best, so on a tie the first
            // crossing wins.
            if (!(length < distance)) {
                continue;
            }
            distance = length;
            result = vector;

            GetLength(this, vector, 1.0d,
                out var lengthPoint,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _);

            if (lengthPoint.HasValue) {
                result = lengthPoint;
            }
        }

        return result;
    }

    /// <summary>
    /// Merges the crossings of every edge with the start–end segment, keeping each position only
    /// once.
    /// </summary>
    public List<Vector2d> GetIntersection(Vector2d start, Vector2d end, bool isInside = true) {
        var result = new List<Vector2d>();

        foreach (var edge in this.Edges) {
            var positions = edge.GetIntersection(start, end, isInside);

            foreach (var position in positions) {
                if (position.Cmp(result) == 0) {
                    continue;
                }
                result.Add(position);
            }
        }

        return result;
    }

    /// <summary>
    /// Same merge as the segment overload, but against a circle of the given radius.
    /// </summary>
    public List<Vector2d> GetIntersection(Vector2d center, double radius, bool isInside = true) {
        var result = new List<Vector2d>();

        foreach (var edge in this.Edges) {
            var positions = edge.GetIntersection(center, radius, isInside);

            foreach (var position in positions) {
                if (position.Cmp(result) == 0) {
                    continue;
                }
                result.Add(position);
            }
        }

        return result;
    }

    /// <summary>
    /// 交点算出する
    /// </summary>
    public Vector2d? GetIntersection(CSection section, bool isStart = true) {
        // Reads the other section's end vertices without a count check, so that section needs at
        // least one edge.
        var startVertex = section.Edges[0].StartVertex;
        var endVertex = section.Edges.Last().EndVertex;

        if (startVertex == null
            || endVertex == null) {
            return null;
        }
        var startPosition = startVertex.Position;
        var endPosition = endVertex.Position;

        // With isStart false the roles swap, so the search measures from the other end of the
        // section.
        if (isStart == false) {
            (startPosition, endPosition) = (endPosition, startPosition);
        }
        // First tries a direct intersection, taking the one nearest the chosen start point. A hit
        // at the opposite end (within 0.00001) is discarded, because that is only where the path
        // finishes.
        var result = this.GetIntersection(section, [startPosition], true);

        if (result.HasValue
            && result.Value.IsNear(endPosition, 0.00001)) {
            result = null;
        }

        switch (result is null) {
        case false: {
            return result;
        }
        }
        // Fallback when there is no direct hit. Only edges that yield a Bezier are used.
        var beziers = new List<CBezier>();

        foreach (var edge in section.Edges) {
            var bez = edge.GetBezier();

            switch (bez is not null) {
            case false: {
                continue;
            }
            }
            beziers.Add(bez);
        }

        switch (beziers.Count > 0) {
        case false: {
            return default;
        }
        }
        CBezier? bezier;

        // Extends the first Bezier when measuring from the start, or the last one otherwise, by
        // 1.25 times its length. Its p0–p3 chord then becomes a probe line.
        switch (isStart) {
        case true: {
            bezier = beziers[0].Extend(beziers[0].Length() * 1.25, true);
            break;
        }
        default: {
            bezier = beziers[^1].Extend(beziers[^1].Length() * 1.25, false);
            break;
        }
        }

        switch (bezier is null) {
        case false:
            // isInside false is passed here, unlike the direct attempt, which asked for the inside
            // only. The crossing nearest startPosition is returned.
            return this.GetIntersection(bezier.p0, bezier.p3, startPosition, false);
        }
        return default;
    }

    /// <summary>
    /// 対象のパスまでの距離を算出する
    /// </summary>
    public double GetLength(Vector2d position, double maxDistance,
        out Vector2d? lengthPoint,
        out Vector2d? tangent,
        out Vector2d? normal,
        out double? curvature,
        out CEdge? lengthEdge,
        bool isStart = true) {
        // Starts from the full section length, which is returned unchanged when no point is found
        // within maxDistance.
        var length = this.GetLength();

        if (GetLength(this, position, maxDistance,
            out lengthPoint,
            out tangent,
            out normal,
            out curvature,
            out var isPathAfter,
            out var len,
            out lengthEdge)) {
            // The nearest point's distance from the section start is used as is for isStart, or
            // subtracted from the total otherwise. For example, total 10 with the point 3 from the
            // start gives 3 or 7.
            if (isStart) {
                length = len;
            } else {
                length -= len;
            }
        }

        return length;
    }

    public Vector2d? GetPosition(double length, bool isStart = true) {
        return this.GetPosition(length, out _, out _, out _, out _, isStart);
    }

    public Vector2d? GetPosition(double length,
        out Vector2d? tangent,
        out Vector2d? normal,
        out double? curvature,
        out CEdge? positionEdge,
        bool isStart = true) {
        var result = default(Vector2d?);

        tangent = default;
        normal = default;
        positionEdge = default;
        curvature = default;

        // Walks the edges, taking off whole edge lengths until the rest fits. For example, with
        // edges 3, 4, 5 and length 5 from the start, edge 0 leaves 2 and edge 1 is chosen at 2.
        // The last edge walked always takes whatever is left, even past its end.
        if (isStart) {
            for (var i = 0; i < this.Edges.Count; i++) {
                var len = this.Edges[i].GetLength();

                if (i == this.Edges.Count - 1) {
                    positionEdge = this.Edges[i];
                    break;
                }
                if (len < length) {
                    length -= len;
                    continue;
                }
                positionEdge = this.Edges[i];
                break;
            }
        } else {
            // Mirror walk from the last edge. The remainder is handed to FromPath with isStart
            // false so it is measured on that edge from its end.
            for (var i = this.Edges.Count - 1; i >= 0; i--) {
                var len = this.Edges[i].GetLength();

                if (i <= 0) {
                    positionEdge = this.Edges[i];
                    break;
                }
                if (len < length) {
                    length -= len;
                    continue;
                }
                positionEdge = this.Edges[i];
                break;
            }
        }

        // With no edges positionEdge stays null and the result is null.
        switch (positionEdge is null) {
        case false:
            result = positionEdge.FromPath(length, out tangent, out normal, out curvature, isStart);
            break;
        }

        return result;
    }

    public bool GetNearest(Vector2d position, double? tolerance = default) {
        return this.GetNearest(position, out _, out _, tolerance);
    }

    public bool GetNearest(Vector2d position, out Vector2d? tangent, out Vector2d? normal, double? tolerance = default) {
        // A null tolerance becomes 0.00001. The candidate point is searched within 1.0, then
        // accepted only if it is closer than the tolerance.
        var tol = tolerance ?? 0;

        if (tolerance is null) {
            tol = 0.00001d;
            tolerance = tol;
        }
        var distance = 1.0d;
        var result = GetLength(this, position, distance,
            out var lengthPoint,
            out tangent,
            out normal,
            out _,
            out _,
            out tol,
            out _);

        switch (result) {
        case true:
            switch (lengthPoint is not null) {
            // An edge point was found but lies outside the tolerance, so it does not count as
            // near.
            case true when (lengthPoint!.Value - position).Length < tolerance.GetValueOrDefault() && tolerance.HasValue:
                result = true;
                break;
            case true:
                result = false;
                break;
            }
            break;
        }

        return result;
    }

    /// <summary>
    /// The point of the section nearest <paramref name="position"/>, searched within
    /// <paramref name="maxDistance"/> of each edge, with its length from the start of the section;
    /// <paramref name="isPathAfter"/> tells whether it lies in the second half.
    /// </summary>
    private static bool GetLength(CSection section, Vector2d position, double maxDistance,
        out Vector2d? point, out Vector2d? tangent, out Vector2d? normal, out double? curvature,
        out bool isPathAfter, out double length, out CEdge? edge) {
        // Every out value is reset first, so callers see nulls and 0 when no edge has a point
        // within maxDistance.
        point = tangent = normal = null;
        curvature = null;
        length = 0;
        edge = null;
        double before = 0, best = double.MaxValue;
        // before holds the summed length of the edges already passed. Adding the edge's own
        // startLength gives the distance from the section start. For example, with edges 3 and 4
        // and a hit 1 into the second edge, length is 4.
        foreach (var e in section.Edges) {
            if (e.GetNearest(position, maxDistance, out var p, out var t, out var n, out var c, out _, out var startLength)
                && p.HasValue && (p.Value - position).Length < best) {
                best = (p.Value - position).Length;
                (point, tangent, normal, curvature, edge, length) = (p, t, n, c, e, before + startLength);
            }
            before += e.Length;
        }
        // Here before is the total length. In the 3 + 4 example, 4 > 3.5, so isPathAfter is true.
        isPathAfter = length > before / 2;
        return edge is not null;
    }

    /// <summary>
    /// Returns null when Clone returns null, otherwise the reversed copy.
    /// </summary>
    public CSection? CloneReversed() {
        var clone = this.Clone(false);
        return clone?.Reverse();
    }
}
