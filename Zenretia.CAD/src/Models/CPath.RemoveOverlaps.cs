/*
 * Removes self-crossings from a list of PathPoint entries in place. RemoveOverlaps runs up to 30
 * rounds. Each round FindIntersections lists crossings between non-adjacent segments. The round
 * then tries three steps in turn: pushing nearly straight runs between two nested crossings to one
 * side of the line through those crossings; collapsing a hidden loop to its crossing point with
 * ApplyIntersections; and, through CheckDegenerateLoop and InsertOffsetPoint, inserting a point
 * that bends a short marked end around. The loop ends when a round finds no crossing or none of
 * the steps changes anything; IntersectSegments is the segment test the searches share.
 */
using System;
using System.Collections.Generic;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    /// <summary>
    /// Mutates points in place, possibly moving, removing or inserting entries, so any index into
    /// the list held by a caller is stale afterwards. After 30 rounds it returns even if crossings
    /// remain.
    /// </summary>
    internal static void RemoveOverlaps(List<PathPoint> points)
    {
        // Carries the current crossing entry and the unit normal into every DistanceToPoint call
        // below; the code treats its result as a signed offset, using both its sign and its size.
        DistanceState state = default;

        const double proximityThreshold = 0.01;
        const double crossingThreshold = 0.0001;

        for (int iteration = 0; iteration < 30; ++iteration)
        {
            // Crossings are recomputed every round because the previous round may have moved,
            // inserted or removed points.
            List<(int, int, Vector2d)> source = FindIntersections(points);

            if (source.Count == 0)
                return;
            bool result = false;
            // Every unordered pair of crossings is tried; both loops stop as soon as one pair has
            // moved a point.
            for (int index3 = 0; index3 < source.Count - 1 && !result; ++index3)
            {
                for (int index4 = index3 + 1; index4 < source.Count && !result; ++index4)
                {
                    state.entry = source[index3];
                    (int, int, Vector2d) other = source[index4];
                    // Orders the pair so entry has the smaller first-segment index; the continue
                    // statements below skip only to the next pair.
                    if (other.Item1 < state.entry.Item1)
                    {
                        (int, int, Vector2d) valueTuple = other;
                        other = state.entry;
                        state.entry = valueTuple;
                    }
                    // Keeps only nested pairs. For example, entry (2, 9) and other (4, 7) give the
                    // runs of points 3..4 and 8..9 that lie between the two crossings.
                    if (other.Item2 <= state.entry.Item2)
                    {
                        Vector2d vector2d = other.Item3 - state.entry.Item3;
                        double num1 = vector2d.Length;

                        // Crossings closer than 0.002 do not give a usable line direction.
                        if (num1 >= 0.002)
                        {
                            // Unit normal of the line through the two crossing points; offsets are
                            // measured along it.
                            state.point = (vector2d / num1).Normal(true).Normalize();

                            bool isConvex = true;
                            // Every point of both runs must lie within proximityThreshold of the
                            // line and be unmarked; a single far or marked point rejects the pair.
                            for (int index5 = state.entry.Item1 + 1; index5 <= other.Item1 && isConvex; ++index5)
                            {
                                isConvex = Math.Abs(DistanceToPoint(points[index5].position, ref state)) <= proximityThreshold && !points[index5].isMarked;
                            }
                            for (int index6 = other.Item2 + 1; index6 <= state.entry.Item2 && isConvex; ++index6)
                            {
                                isConvex = Math.Abs(DistanceToPoint(points[index6].position, ref state)) <= proximityThreshold && !points[index6].isMarked;
                            }
                            if (isConvex)
                            {
                                bool hasFirst = state.entry.Item1 + 1 <= other.Item1;
                                bool hasSecond = other.Item2 + 1 <= state.entry.Item2;

                                // Neither run has a point, so there is nothing to move.
                                if (!hasFirst && !hasSecond)
                                    continue;

                                int num2 = 0;
                                int num3 = 0;
                                if (hasFirst)
                                {
                                    // The points just outside the first run must lie strictly on
                                    // the same side of the line, and neither may be within
                                    // crossingThreshold of it; the side they share becomes the
                                    // target side num2.
                                    double before = DistanceToPoint(points[state.entry.Item1].position, ref state);
                                    double after = DistanceToPoint(points[other.Item1 + 1].position, ref state);
                                    if (before * after <= 0.0)
                                        continue;
                                    if (Math.Min(Math.Abs(before), Math.Abs(after)) < crossingThreshold)
                                        continue;
                                    num2 = Math.Sign(before);
                                }
                                if (hasSecond)
                                {
                                    // Same test for the second run, whose neighbours are
                                    // other.Item2 and state.entry.Item2 + 1.
                                    double before = DistanceToPoint(points[other.Item2].position, ref state);
                                    double after = DistanceToPoint(points[state.entry.Item2 + 1].position, ref state);
                                    if (before * after <= 0.0)
                                        continue;
                                    if (Math.Min(Math.Abs(before), Math.Abs(after)) < crossingThreshold)
                                        continue;
                                    num3 = Math.Sign(before);
                                }
                                // Moves points only when a single run exists or the two runs
                                // belong on opposite sides; two runs that belong on the same side
                                // are left alone.
                                if (!(hasFirst && hasSecond) || num2 != num3)
                                {
                                    if (hasFirst)
                                    {
                                        for (int index = state.entry.Item1 + 1; index <= other.Item1; ++index)
                                        {
                                            double offset = DistanceToPoint(points[index].position, ref state);
                                            // Pushes each point that is not at least
                                            // crossingThreshold onto its side out to exactly that
                                            // offset. With num2 = 1 and offset -0.003, the shift
                                            // is 0.0031 along the normal, ending at +0.0001.
                                            if (offset * num2 < crossingThreshold)
                                            {
                                                points[index].position += state.point * (num2 * crossingThreshold - offset);
                                                result = true;
                                            }
                                        }
                                    }
                                    if (hasSecond)
                                    {
                                        for (int index = other.Item2 + 1; index <= state.entry.Item2; ++index)
                                        {
                                            double num4 = DistanceToPoint(points[index].position, ref state);
                                            if (num4 * num3 < crossingThreshold)
                                            {
                                                points[index].position += state.point * (num3 * crossingThreshold - num4);
                                                result = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The fallbacks run only when no nudge happened, and each runs at most once per round.
            if (!result)
                result = ApplyIntersections(points, source);
            if (!result)
                result = CheckDegenerateLoop(points);
            if (!result)
                return;
        }
    }

    /// <summary>
    /// Collapses the points strictly between the two crossing segments into one point at the
    /// crossing. It does this only when at least one of those points is hidden and none is marked.
    /// </summary>
    private static bool ApplyIntersections(List<PathPoint> points, List<(int, int, Vector2d)> intersections)
    {
        foreach ((int, int, Vector2d) valueTuple in intersections)
        {
            int Item1 = valueTuple.Item1;
            int Item2 = valueTuple.Item2;
            Vector2d Item3 = valueTuple.Item3;

            int index1 = Item1 + 1;
            int index2 = Item2;
            if (index1 > index2)
                continue;

            // flag1 records whether any point is hidden and flag2 whether any is marked. The
            // closed flag and the vertex count consider only points that are not visited.
            bool flag1 = false;
            bool flag2 = false;
            bool mirror = false;
            CVertex cvertex = null;
            int num2 = 0;
            for (int num1 = index1; num1 <= index2; ++num1)
            {
                flag1 |= points[num1].isHidden;
                flag2 |= points[num1].isMarked;
                if (!points[num1].isVisited)
                {
                    if (points[num1].isClosed)
                        mirror = true;
                    // Counts changes of non-null vertex reference across the run, so the single
                    // vertex is kept only when every counted vertex is the same object; A, B, A
                    // counts 3.
                    if (points[num1].vertex != null && !ReferenceEquals(points[num1].vertex, cvertex))
                    {
                        ++num2;
                        cvertex = points[num1].vertex;
                    }
                }
            }

            if (flag1 && !flag2)
            {
                PathPoint psd = new PathPoint()
                {
                    position = Item3,
                    distance = points[index1].distance,
                    isVisited = false,
                    isClosed = mirror,
                    vertex = num2 == 1 ? cvertex : null,
                    isHidden = true
                };
                // Replaces the loop's points with one point. The method returns at once because
                // the indices in the remaining intersections no longer match the list.
                points.RemoveRange(index1, index2 - index1 + 1);
                points.Insert(index1, psd);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles crossings near a marked first or last point: if the path from the crossing to that
    /// end point is short enough, it tries to insert a bend on the other crossing segment.
    /// </summary>
    private static bool CheckDegenerateLoop(List<PathPoint> points)
    {
        const double proximityThreshold = 0.01;
        const double crossingThreshold = 0.0001;
        double maxLoopLength = IndexConstants.kmr(45);

        foreach ((int first, int second, Vector2d crossing) in FindIntersections(points))
        {
            // Length runs from the crossing to the end of segment second, then along every later
            // segment to the last point.
            if (points[points.Count - 1].isMarked)
            {
                Vector2d segment = points[second + 1].position - crossing;
                double length = segment.Length;
                for (int index = second + 1; index + 1 < points.Count; ++index)
                {
                    segment = points[index + 1].position - points[index].position;
                    length += segment.Length;
                }
                // The target is the last point, and the new point goes into segment first, the
                // segment crossed by the tail.
                if (length <= maxLoopLength && InsertOffsetPoint(points, first, points[points.Count - 1].position, proximityThreshold, crossingThreshold))
                    return true;
            }
            if (points[0].isMarked)
            {
                // Mirror case: length runs from the first point to the crossing, and the new point
                // goes into segment second, aimed at points[0].
                Vector2d segment = crossing - points[first].position;
                double length = segment.Length;
                for (int index = 0; index < first; ++index)
                {
                    segment = points[index + 1].position - points[index].position;
                    length += segment.Length;
                }
                if (length <= maxLoopLength && InsertOffsetPoint(points, second, points[0].position, proximityThreshold, crossingThreshold))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Inserts a hidden point after index, placed beside target perpendicular to the segment but
    /// offset further out by offset. Returns false when the segment is shorter than 0.002, or when
    /// target projects within 0.002 of either end or lies outside the allowed perpendicular range.
    /// </summary>
    private static bool InsertOffsetPoint(List<PathPoint> points, int index, Vector2d target, double maxOffset, double offset)
    {
        Vector2d start = points[index].position;
        Vector2d segment = points[index + 1].position - start;
        double length = segment.Length;
        if (length < 0.002)
            return false;

        Vector2d direction = segment / length;
        double along = Vector2d.Dot(target - start, direction);
        if (along <= 0.002)
            return false;
        if (along >= length - 0.002)
            return false;

        Vector2d normal = direction.Normal(true).Normalize();
        double across = Vector2d.Dot(target - start, normal);
        if (Math.Abs(across) < IndexConstants.kmr(25))
            return false;
        if (Math.Abs(across) > maxOffset)
            return false;

        // Projection of target onto the segment, moved out by its perpendicular distance plus
        // offset in the same direction. For along 0.5 and across 0.005, with offset 0.0001, the
        // point lies 0.5 along and 0.0051 out.
        Vector2d ae = start + direction * along + normal * (across + Math.Sign(across) * offset);

        PathPoint c = new PathPoint()
        {
            position = ae,
            distance = points[index].distance,
            isVisited = false,
            isClosed = false,
            isHidden = true
        };
        // The new point inherits the start point's distance and is marked hidden and not closed.
        points.Insert(index + 1, c);

        return true;
    }

    /// <summary>
    /// Returns every crossing between segments i and j with j at least i + 2, so adjacent segments
    /// that share an endpoint are never paired and each pair appears once with i &lt; j.
    /// </summary>
    private static List<(int, int, Vector2d)> FindIntersections(List<PathPoint> s)
    {
        List<(int, int, Vector2d)> _c = new List<(int, int, Vector2d)>();
        for (int index1 = 0; index1 + 1 < s.Count; ++index1)
        {
            for (int index2 = index1 + 2; index2 + 1 < s.Count; ++index2)
            {
                Vector2d? crossing = IntersectSegments(s[index1].position, s[index1 + 1].position, s[index2].position, s[index2 + 1].position);

                if (crossing is null)
                    continue;

                var cross = crossing.Value;
                // Crossings within 0.002 of any of the four endpoints are dropped, so touching
                // ends does not count as an overlap.
                if (!cross.IsEqual(s[index1].position, 0.002) &&
                    !cross.IsEqual(s[index1 + 1].position, 0.002) &&
                    !cross.IsEqual(s[index2].position, 0.002) &&
                    !cross.IsEqual(s[index2 + 1].position, 0.002))
                    _c.Add((index1, index2, cross));
            }
        }
        return _c;
    }

    /// <summary>
    /// Searches backwards from the end of path and forwards from the start of other. Each search
    /// stops once the accumulated distance exceeds maxDistance. It returns the first hit as the
    /// path segment index, the index of the point after the crossing on other, and the crossing
    /// point.
    /// </summary>
    private static (int, int, Vector2d)? FindFirstIntersection(List<PathPoint> path, List<PathPoint> other, double maxDistance)
    {
        double num1 = path[path.Count - 1].distance;
        double num2 = other[0].distance;
        for (int index1 = path.Count - 2; index1 >= 0; --index1)
        {
            if (num1 - path[index1 + 1].distance > maxDistance)
                break;
            for (int index3 = 0; index3 + 1 < other.Count; ++index3)
            {
                if (other[index3].distance - num2 > maxDistance)
                    break;
                Vector2d? nullable = IntersectSegments(path[index1].position, path[index1 + 1].position, other[index3].position, other[index3 + 1].position);
                if (nullable.HasValue)
                    return (index1, index3 + 1, nullable.Value);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a center and radius from three points, computing the center relative to a from the
    /// edge vectors and their squared lengths; near-collinear points make the scaled cross product
    /// too small and yield null.
    /// </summary>
    private static (Vector2d, double)? FindCircumcircle(Vector2d a, Vector2d b, Vector2d c)
    {
        Vector2d ab = b - a;
        Vector2d ac = c - a;
        double denominator = IndexConstants.kmr(17) * Vector2d.Cross(ab, ac);
        if (Math.Abs(denominator) < IndexConstants.kmr(37))
            return null;

        double abSquared = Vector2d.Dot(ab, ab);
        double acSquared = Vector2d.Dot(ac, ac);
        Vector2d center = a + new Vector2d((ac.Y * abSquared - ab.Y * acSquared) / denominator, (ab.X * acSquared - ac.X * abSquared) / denominator);
        Vector2d radius = center - a;
        return (center, radius.Length);
    }

    /// <summary>
    /// Parametric segment intersection. t and u are the positions along each segment, and both must
    /// lie in [0, 1] inclusive. For a=(0,0), b=(2,0), c=(1,-1), d=(1,1), the cross product is 4, t
    /// = u = 0.5, and the result is (1,0).
    /// </summary>
    private static Vector2d? IntersectSegments(Vector2d a, Vector2d b, Vector2d c, Vector2d d)
    {
        Vector2d direction1 = b - a;
        Vector2d direction2 = d - c;
        double num1 = Vector2d.Cross(direction1, direction2);
        // The parallel test uses the unnormalised cross product, so very short segments can also
        // be rejected as parallel.
        if (Math.Abs(num1) < 0.001)
            return null;

        Vector2d offset = c - a;
        double num2 = Vector2d.Cross(offset, direction2) / num1;
        double num3 = Vector2d.Cross(offset, direction1) / num1;
        if (num2 < 0.0 || num2 > 1.0 || num3 < 0.0 || num3 > 1.0)
            return null;

        return a + direction1 * num2;
    }
}
