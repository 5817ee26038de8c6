/*
 * Cleans up a caller-owned list of tagged path points in place and builds a CPath from what
 * remains. ReducePath runs its passes in a fixed order: it drops flagged samples, merges hidden
 * points into corners, removes plain points sitting on hidden ones, snaps near-touching ends of
 * open paths, and prunes turning points. It then turns the survivors into vertices and a path.
 * SegmentIntersection supplies the corner for each merge, and CollapseSpan performs the marked-end
 * removals. Closed paths also get self-intersections removed, and remembered notches are reapplied
 * by position at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenretia.Numerics;

using Vector2 = Zenretia.Numerics.Vector2d;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    /// <summary>
    /// Normalizes a tagged point list into a clean <see cref="CPath"/> using the given
    /// parameters.
    /// </summary>
    private CPath? ReducePath(List<PathPoint> points, bool closed, HitTester hitTester,
        Func<double, double> radiusAt)
    {
        // When the debug log is set, the points are dumped before any pass changes them, using
        // invariant culture so numbers are written the same way in every locale.
        if (debugLog!=null)
        {
            StringBuilder log=debugLog;
            log.AppendLine($"// normalize("+
                $"closed:{closed})");
            foreach (PathPoint point in points)
                debugLog.AppendLine(string.Create(System.Globalization.CultureInfo.InvariantCulture,
                    $"m_ac({point.position.X},{point.position.Y})"+
                    $".m_xt({point.isVisited}).m_jt({point.isHidden}).m_gt({point.isClosed})."+
                    $"m_it({point.vertex!=null}).m_ut({point.isMarked}).m_bt({point.distance})"));
        }
        
        // Flagged samples are removed first, so every later pass and its index arithmetic sees
        // only the surviving points.
        points.RemoveAll(DelegateCache.Instance.IsSampleFlagged);
        
        // The one tolerance is used as the merge distance, the intersection margin and the
        // end-snapping distance.
        double tolerance=IntConstants.DoubleConstant(41);
        
        // Merge neighbouring hidden points into their common corner
        for (int index=points.Count-1; index>=1; index-=1)
        {
            // Walking backwards, a merge removes only the later point and keeps the earlier one,
            // so on the next step that kept point can merge again with its own predecessor. A run
            // of hidden points therefore collapses into one.
            if (index<points.Count && points[index].isHidden)
            {
                if (points[index-1].isHidden)
                {
                    Vector2 first=points[index-1].position, second=points[index].position;
                    // A corner needs a point on each side to give the incoming and outgoing
                    // directions, so the first and last pairs never get one.
                    Vector2? corner=index>=2 && index+1<points.Count?
                        SegmentIntersection(points[index-2].position, first, second, points[index+1].position, tolerance):null;
                    // The corner is rejected when the hit tester reports it within the radius
                    // taken at the earlier point's distance; the absolute value makes a negative
                    // radius count by its size.
                    if (corner.HasValue && hitTester.IsWithin(corner.Value, Math.Abs(radiusAt(points[index-1].distance))))
                        corner=null;
                    // Without a usable corner, the pair merges only if the two points lie within
                    // tolerance of each other; otherwise both are kept.
                    if (!corner.HasValue && (second-first).Length>tolerance)
                        continue;
                    
                    points[index-1].position=corner.HasValue?corner.Value:(first+second)*IntConstants.DoubleConstant(6);
                    // The earlier point keeps its own vertex if it has one; isClosed is ORed so a
                    // closed flag on either point survives.
                    if (points[index-1].vertex==null)
                        points[index-1].vertex=points[index].vertex;
                    points[index-1].isClosed=points[index-1].isClosed || points[index].isClosed;
                    points.RemoveAt(index);
                }
            }
        }
        
        // The wrap-around merge uses the second-to-last and second points as neighbours, and the
        // count check keeps those distinct from the merged pair.
        if (closed && points.Count>IntConstants.IntConstant(4) && points[0].isHidden && points[points.Count-1].isHidden)
        {
            // Merge last and first points into their common corner
            Vector2 last=points[points.Count-1].position;
            Vector2 first=points[0].position;
            Vector2? corner=SegmentIntersection(points[points.Count-2].position, last, first, points[1].position, tolerance);
            if (corner.HasValue && hitTester.IsWithin(corner.Value, Math.Abs(radiusAt(points[0].distance))))
                corner=null;
            // Here a merge happens when a corner was found or the ends are close, which is the
            // same test as the loop above, written in positive form.
            if (corner.HasValue || (first-last).Length<=tolerance)
            {
                points[0].position=corner.HasValue?corner.Value:(last+first)*IntConstants.DoubleConstant(6);
                if (points[0].vertex==null)
                    points[0].vertex=points[points.Count-1].vertex;
                points[0].isClosed=points[0].isClosed || points[points.Count-1].isClosed;
                // The last point is dropped and the first kept, so index 0 stays the start of the
                // ring.
                points.RemoveAt(points.Count-1);
            }
        }
        
        double distance=IntConstants.DoubleConstant(36);
        // Remove plain neighbours lying on a hidden point
        for (int index=points.Count-1; index>=0; index-=1)
        {
            if (index<points.Count && points[index].isHidden)
            {
                // The next neighbour is checked before the previous one, so removing index+1
                // leaves index and index-1 unshifted for the second check.
                foreach (int neighbour in new int[] {index+1, index-1})
                {
                    if (neighbour<0 || neighbour>=points.Count)
                        continue;
                    var point=points[neighbour];
                    // Only plain neighbours are removed; hidden, vertex-carrying or marked points
                    // always stay.
                    if (point.isHidden || point.vertex!=null || point.isMarked)
                        continue;
                    if (point.position.IsEqual(points[index].position, distance))
                        points.RemoveAt(neighbour);
                }
            }
        }
        
        if (!closed && points.Count>2)
        {
            if (points[0].position.IsEqual(points[points.Count-1].position, tolerance))
            {
                // Ends already equal within the duplicate-vertex threshold are left untouched;
                // ends that are only within tolerance are both moved to one shared position so
                // they coincide.
                if (!points[0].position.IsEqual(points[points.Count-1].position, IntConstants.DoubleConstant(2)))
                {
                    // Join start and end of path
                    Vector2 middle=(points[0].position+
                        points[points.Count-1].position)*IntConstants.DoubleConstant(6);
                    points[0].position=middle;
                    points[points.Count-1].position=middle;
                }
            }
        }
        
        bool changed=true;
        // Each pass removes at most one point and then restarts the scan, because removals shift
        // indices. The pass limit bounds the work, and a closed path leaves on its first pass, so
        // this pruning applies only to open paths.
        for (int pass=0; changed && pass<points.Count+IntConstants.IntConstant(34); pass+=1)
        {
            changed=false;
            if (closed)
                break;
            
            for (int index=points.Count-2; index>=1; index-=1)
            {
                Vector2 toCurrent=points[index].position-points[index-1].position;
                Vector2 toNext=points[index+1].position-points[index].position;
                double currentLength=toCurrent.Length;
                double nextLength=toNext.Length;
                // Segments shorter than the threshold are skipped so the division into unit
                // directions never uses a near-zero length.
                if (currentLength<IntConstants.DoubleConstant(2))
                    continue;
                if (nextLength<IntConstants.DoubleConstant(2))
                    continue;
                Vector2 currentDirection=toCurrent / currentLength;
                Vector2 nextDirection=toNext / nextLength;
                // A point is a candidate only when the dot product of its unit directions is
                // within one limit and the magnitude of their cross product is within another.
                if (Vector2.Dot(currentDirection, nextDirection)>IntConstants.DoubleConstant(42))
                    continue;
                if (Math.Abs(Vector2.Cross(currentDirection, nextDirection))>IntConstants.DoubleConstant(43))
                    continue;
                
                // When the candidate sits next to the last point and the final segment is no
                // longer than the current one plus tolerance, the end is removed instead of the
                // middle, or, if the end is marked, the points before it are collapsed while the
                // end is kept.
                if (index+1==points.Count-1 && nextLength<=currentLength+tolerance)
                {
                    if (points[index+1].isMarked)
                        CollapseSpan(points, index+1, index, currentDirection);
                    else
                        points.RemoveAt(index+1);
                }
                else if (index-1==0 && currentLength<=nextLength+tolerance)
                {
                    // This is the mirror case at the start: a marked first point is kept, and
                    // CollapseSpan removes points forward from index.
                    if (points[0].isMarked)
                        CollapseSpan(points, 0, index, currentDirection);
                    else
                        points.RemoveAt(index-1);
                }
                else
                    points.RemoveAt(index);
                
                changed=true;
                break;
            }
        }
        
        if (points.Count<2)
            return null;
        
        if (!closed)
            RemoveOverlaps(points);
            
        if (points.Count<2)
            return null;
            
        // Runs forward, so a newly set flag counts as a visited neighbour for the next point. For
        // example, visited, hidden, hidden, visited marks both hidden points.
        for (int index=1; index+1<points.Count; index+=1)
        {
            var point=points[index];
            if (point.isHidden && !point.isVisited && !point.isClosed && point.vertex==null
                && points[index-1].isVisited && points[index+1].isVisited)
                point.isVisited=true;
        }
        
        if (debugLog!=null)
        {
            debugLog.AppendLine("m_fc();");
            foreach (var point in points)
                debugLog.AppendLine(string.Create(System.Globalization.CultureInfo.InvariantCulture,
                    $"m_ac({point.position.X},{point.position.Y})"+
                    $".m_xt({point.isVisited}).m_jt({point.isHidden}).m_gt({point.isClosed})."+
                    $"m_it({point.vertex!=null}).m_ut({point.isMarked}).m_bt({point.distance})"));
        }
        
        // Create vertices of the path
        var vertices=new List<CVertex>();
        var visitedFlags=new List<bool>();
        var notches=new List<(Vector2,CNotch)>();
        foreach (PathPoint point in points)
        {
            // Consecutive points within the threshold give one vertex; the first point wins, and
            // the vertex and flags of the later points are ignored.
            if (vertices.Count<=0 || !vertices[vertices.Count-1].Position.IsEqual(point.position, IntConstants.DoubleConstant(2)))
            {
                var vertex=new CVertex(point.position);
                vertex.IsLinked = point.isClosed;
                if (point.vertex!=null)
                {
                    // Notches are remembered by position because the vertices may be rebuilt by
                    // CreatePath or by self-intersection removal.
                    vertex.CopyPattern(point.vertex);
                    if (point.vertex is CNotch notch)
                        notches.Add((point.position,notch));
                }
                vertices.Add(vertex);
                // visitedFlags stays parallel to vertices, which is why both lists are trimmed
                // together below.
                visitedFlags.Add(point.isVisited);
            }
        }
        
        if (closed && vertices.Count>2)
        {
            // Remove end vertex lying on the start vertex
            if (vertices[vertices.Count-1].Position.IsEqual(vertices[0].Position, IntConstants.DoubleConstant(2)))
            {
                vertices.RemoveAt(vertices.Count-1);
                visitedFlags.RemoveAt(visitedFlags.Count-1);
            }
        }
        
        if (vertices.Count<2)
            return null;
        
        // An end vertex whose point was not visited is marked as linked.
        if (!visitedFlags[0])
            vertices[0].IsLinked = true;
        if (!visitedFlags[visitedFlags.Count-1])
            vertices[vertices.Count-1].IsLinked = true;
        
        var path=CreatePath(vertices, visitedFlags, closed);
        if (path==null)
            return null;
            
        if (closed)
        {
            List<Vector2>? corners=null;
            if (path.HasSelfIntersection(out corners))
                path=path.RemoveClosedSelfIntersections(out corners);
        }
        
        bool notchesChanged=false;
        foreach ((Vector2,CNotch) pair in notches)
        {
            Vector2 position=pair.Item1;
            CNotch notch=pair.Item2;
            // Each notch is matched by position; a vertex that is already a notch is left alone,
            // and geometry is updated once, after all conversions, only if one happened.
            var found=path.GetVertex(position, IntConstants.DoubleConstant(2));
            if (found!=null)
            {
                if (found is not CNotch)
                {
                    found.ToNotch(notch);
                    notchesChanged=true;
                }
            }
        }
        if (notchesChanged)
            path.UpdateGeometry();
        
        return path;
    }
    
    /// <summary>
    /// Intersects the line through <paramref name="before"/> and <paramref name="first"/> with
    /// the line through <paramref name="after"/> and <paramref name="second"/>, accepting the
    /// point only if it lies near both inner points.
    /// </summary>
    private static Vector2? SegmentIntersection(
        Vector2 before,
        Vector2 first,
        Vector2 second,
        Vector2 after,
        double margin)
    {
        // Both directions point toward the gap between first and second.
        Vector2 firstDirection=first-before;
        Vector2 secondDirection=second-after;
        double firstLength=firstDirection.Length;
        double secondLength=secondDirection.Length;
        if (firstLength<IntConstants.DoubleConstant(2))
            return null;
        if (secondLength<IntConstants.DoubleConstant(2))
            return null;
        
        double denominator=Vector2.Cross(firstDirection, secondDirection);
        // The intersection is rejected as near-parallel when the cross product is small compared
        // with the product of the lengths.
        if (Math.Abs(denominator)<firstLength*secondLength*IntConstants.DoubleConstant(6))
            return null;
        
        // This solves before + firstDirection*t for the point on the other line. For example, with
        // before (-2,0), first (0,0), second (1,1) and after (1,3), t is -6/-4 = 1.5 and the point
        // is (1,0).
        double factor=Vector2.Cross(after-before, secondDirection)/denominator;
        Vector2 point=before+firstDirection*factor;
        Vector2 gap=second-first;
        double gapLength=gap.Length;
        // In that example the point (1,0) is 1 away from each inner point, which is within the gap
        // of about 1.414 plus the margin, so it is accepted.
        if (!point.IsEqual(first, gapLength+margin) ||
            !point.IsEqual(second, gapLength+margin))
            return null;
        return point;
    }
    
    /// <summary>
    /// Appends the point unless the current last point is within the threshold. In that case the
    /// new point is discarded after merging: its vertex and isClosed are adopted only if the last
    /// point has no vertex, isMarked is ORed and isDirty is ANDed.
    /// </summary>
    private static void AddOrMergePoint(List<PathPoint> points, PathPoint point)
    {
        if (points.Count>0)
        {
            if (points[points.Count-1].position.IsEqual(point.position, IntConstants.DoubleConstant(2)))
            {
                if (point.vertex!=null)
                {
                    if (points[points.Count-1].vertex==null)
                    {
                        points[points.Count-1].vertex=point.vertex;
                        points[points.Count-1].isClosed=point.isClosed;
                    }
                }
                points[points.Count-1].isMarked=points[points.Count-1].isMarked || point.isMarked;
                points[points.Count-1].isDirty=points[points.Count-1].isDirty && point.isDirty;
                return;
            }
        }
        points.Add(point);
    }
    
    private static void CollapseSpan(List<PathPoint> points, int linkIndex, int index, Vector2 direction)
    {
        // The state carries the list, the direction and the reference link into IsOutsideRange,
        // which receives it by reference.
        ChainLinkState state=default;
        state.links=points;
        state.anchor=direction;
        state.link=state.links[linkIndex];
        // A link at or before index extends the removal forward, stopping before the last point.
        // Otherwise the removal extends backward, stopping at index 1, so the first point is never
        // included.
        if (linkIndex<=index)
        {
            int end=index;
            while (end<=state.links.Count-2 && IsOutsideRange(end, ref state))
                end+=1;
            if (end>index)
            {
                state.links.RemoveRange(index, end-index);
                return;
            }
            // When nothing extends the range, only the point at index is removed.
            state.links.RemoveAt(index);
            return;
        }
        
        int start=index;
        while (start>=1 && IsOutsideRange(start, ref state))
            start-=1;
        if (start<index)
        {
            // This removes the points from start+1 through index, keeping the point at start.
            state.links.RemoveRange(start+1, index-start);
            return;
        }
        state.links.RemoveAt(index);
    }
}
