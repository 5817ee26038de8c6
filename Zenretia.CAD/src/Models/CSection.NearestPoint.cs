using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// Represents a section within a CAD model, defined by a connected
/// sequence of edges and vertices.
/// </summary>
public partial class CSection : CObject, IDirectionObject
{
    /// <summary>
    /// Gets the nearest position on the section to the given point, 
    /// along with tangent, normal, and curvature information.
    /// </summary>
    /// <param name="position">The point to search from.</param>
    /// <param name="maxDistance">The maximum search distance.</param>
    /// <param name="nearestPoint">The nearest position on the section.</param>
    /// <param name="tangent">The tangent at the nearest position.</param>
    /// <param name="normal">The normal at the nearest position.</param>
    /// <param name="curvature">The curvature at the nearest position.</param>
    /// <param name="isStart">True if the nearest position is at the start.</param>
    /// <param name="startLength">The length from the start of the section.</param>
    /// <param name="nearestEdge">The edge containing the nearest position.</param>
    /// <returns>True if a nearest position is found.</returns>
    public bool GetNearest(
        Vector2d position, double maxDistance,
        out Vector2d? nearestPoint, out Vector2d? tangent,
        out Vector2d? normal, out double? curvature, 
        out bool isStart, out double startLength, out CEdge? nearestEdge)
    {
        nearestPoint = null;
        tangent = null;
        normal = null;
        curvature = null;
        double length = Length;
        double distance = double.MaxValue;
        isStart = true;
        nearestEdge = null;
        startLength = 0;
        bool pointFound = false;

        List<double> positions = [];
        double start = 0;
        foreach (CEdge edge in Edges)
        {
            // Record the offset before adding this edge's length, so positions[i] is where edge i
            // begins.
            positions.Add(start);
            start += edge.Length;
            if (edge.GetNearest(position, maxDistance,
                out Vector2d? nPoint, out Vector2d? t, out Vector2d? n, out double? c, out bool isS, out double sLen))
            {
                // An edge may report success without a point; such an edge is ignored.
                if (nPoint == null)
                    continue;

                Vector2d dir = nPoint.Value - position;
                double newDist = dir.Length;
                // Strict comparison keeps the earlier edge when two edges are equally near.
                if (newDist < distance)
                {
                    pointFound = true;
                    distance = newDist;
                    nearestPoint = nPoint;
                    tangent = t;
                    normal = n;
                    startLength = sLen;
                    curvature = c;
                    nearestEdge = edge;
                }
            }
        }

        if (pointFound && nearestEdge != null)
        {
            // The edge's start length is measured from that edge's own start. Adding the running
            // offset makes it section-relative: with edge lengths 3 and 5 and a hit 2 into the
            // second edge, positions is [0, 3], so startLength = 2 + 3 = 5.
            int index = Edges.IndexOf(nearestEdge);
            if (index > 0)
            {
                startLength += positions[index];
            }
            // The nearer end decides isStart; the exact midpoint counts as the start.
            isStart = startLength <= length / 2;
            return true;
        }

        // On failure, isStart stays true and startLength reports the full section length.
        startLength = length;
        return false;
    }

    /// <summary>
    /// Gets the perpendicular distance to the nearest point on the section,
    /// along with tangent, normal, and curvature information.
    /// </summary>
    /// <param name="point">The point to search from.</param>
    /// <param name="tangent">The tangent at the nearest position.</param>
    /// <param name="normal">The normal at the nearest position.</param>
    /// <param name="curvature">The curvature at the nearest position.</param>
    /// <param name="startLength">The length from the start of the section.</param>
    /// <returns>The nearest position, if found.</returns>
    public Vector2d? GetPerpendicular(Vector2d point,
        out Vector2d? tangent, out Vector2d? normal, out double? curvature, out double startLength)
    {
        // No distance limit, so any nearest point on the section is considered.
        double maxDistance = double.MaxValue;
        GetNearest(point, maxDistance,
            out Vector2d? nearestPoint, out tangent, out normal, out curvature, out bool isStart, out startLength, out CEdge? nearestEdge);

        if (nearestPoint != null && normal != null)
        {
            // Check the angle between the two
            if (Math.Abs(Vector2d.Cross(normal.Value, point - nearestPoint.Value)) < IndexConstants.DoubleConstant(1))
            {
                return nearestPoint;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the perpendicular position on the section from a given point,
    /// constrained by side and maximum distance.
    /// </summary>
    /// <param name="point">The point to find the perpendicular from.</param>
    /// <param name="referencePoint">The reference point for filtering.</param>
    /// <param name="isInside">True to consider only positions inside.</param>
    /// <param name="maxLength">The maximum length allowed.</param>
    /// <returns>The perpendicular position, if found.</returns>
    public Vector2d? GetPerpendicular(Vector2d point, Vector2d referencePoint, bool isInside = true, double maxLength = 10000)
    {
        if (IsClosed)
            return null;

        if (Path == null)
            return null;

        // Assumes the section has at least one edge.
        CVertex? start = Edges[0].StartVertex;
        CVertex? end = Edges[Edges.Count - 1].EndVertex;
        if (start == null || end == null)
            return null;

        // When every section has a matching segment, the segment through the first edge answers
        // the query instead.
        if (Path.Sections.Count == Path.Segments.Count)
        {
            CSegment? segment = Edges[0].Segment;
            if (segment == null)
                return null;

            return segment.GetPerpendicular(point, referencePoint, isInside, maxLength);
        }

        List<Vector2d> points = [];
        foreach (CEdge edge in Edges)
        {
            Vector2d? rPoint = edge.GetPerpendicular(point, out _);
            if (rPoint != null)
            {
                points.Add(rPoint.Value);
            }
        }

        // No edge has a foot. The point is then projected onto the lines extending beyond each
        // end, up to maxLength: backwards along the start tangent and forwards along the end
        // tangent.
        if (points.Count == 0)
        {
            Edges[0].GetPosition(0, out Vector2d? tangent, out _, out _, true);
            if (tangent != null)
            {
                Vector2d nStart1 = -tangent.Value.Normalize();
                Vector2d np1 = point.PerpendicularTo(start.P, start.P + nStart1);
                if (np1.IsBetween(start.P, start.P + nStart1 * maxLength))
                {
                    points.Add(np1);
                }
            }

            Edges[^1].GetPosition(0, out tangent, out _, out _, false);
            if (tangent != null)
            {
                Vector2d nStart2 = tangent.Value.Normalize();
                Vector2d np2 = point.PerpendicularTo(end.P, end.P + nStart2);
                if (np2.IsBetween(end.P, end.P + nStart2 * maxLength))
                {
                    points.Add(np2);
                }
            }
        }

        Vector2d? result = null;
        double distance = double.MaxValue;
        foreach (Vector2d p in points)
        {
            Vector2d v = p - referencePoint;
            double distanceFromRefPoint = v.Length;

            // The cheap distance check runs first. A point rejected by the inside test does not
            // lower the bound, so a farther point that is inside can still win.
            if (distanceFromRefPoint >= distance)
            {
                continue;
            }

            if (isInside && !GetNearest(p))
            {
                continue;
            }

            distance = distanceFromRefPoint;
            result = p;
        }

        if (result == null)
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Gets all positions on the section.
    /// </summary>
    /// <returns>The positions.</returns>
    public override IEnumerable<CPosition> Positions()
    {
        foreach (CPosition position in Vertices())
        {
            yield return position;
        }
    }

    /// <summary>
    /// Gets all grading positions on the section.
    /// </summary>
    /// <returns>The grading positions.</returns>
    public override IEnumerable<CPosition> GradingPositions()
    {
        foreach (CPosition position in Vertices().Where(v => v.IsGrading))
        {
            yield return position;
        }
    }

    /// <summary>
    /// Gets the grading position on the section from a 
    /// specific grading point id.
    /// </summary>
    /// <param name="id">The id of grading point.</param>
    /// <returns>The grading position.</returns>
    public override CPosition? GetGradingPosition(int id)
    {
        CPosition? found = null;
        // Returns the first grading position with the id, or null when none has it; enumeration
        // stops at the match.
        foreach (CPosition position in GradingPositions())
        {
            if (position.Id != id)
            {
                continue;
            }
            found = position;
            break;
        }
        return found;
    }

    /// <summary>
    /// Gets the vertex on the section for a specified position.
    /// </summary>
    /// <param name="position">The reference position.</param>
    /// <returns>The vertex.</returns>
    /// <param name="tolerance">The allowed tolerance.</param>
    public CVertex? GetVertex(Vector2d position, double tolerance = 0.01)
    {
        List<CVertex>? vertices = null;
        // Vertices keep their order, so the first one within tolerance is returned.
        foreach (CVertex vertex in Vertices().Where(v => v.P.IsNear(position, tolerance)))
        {
            vertices ??= [];
            vertices.Add(vertex);
        }

        if (vertices != null && vertices.Count > 0)
        {
            return vertices.ElementAt(0);
        }
        return null;
    }

    /// <summary>
    /// Gets the segment on the section, if the section has only a single segment.
    /// </summary>
    /// <returns>The segment.</returns>
    public CSegment? GetSegment()
    {
        List<CSegment> segments = GetSegments();
        // Edges without a segment are skipped, so a section partly covered by one segment still
        // gets past this check. The edge-count test below rejects it.
        if (segments.Count != 1)
        {
            return null;
        }

        CSegment segment = segments[0];

        // This segment should hold the same number of edges as the section
        if (segment.Edges.Count != Edges.Count)
        {
            return null;
        }
        return segment;
    }

    /// <summary>
    /// Gets the segments on the section.
    /// </summary>
    /// <returns>The segment.</returns>
    public List<CSegment> GetSegments()
    {
        List<CSegment> segments = [];
        foreach (CEdge edge in Edges)
        {
            CSegment? segment = edge.GetSegment();
            if (segment == null)
                continue;

            // Keeps each segment once, in the order its first edge appears.
            if (!segments.Contains(segment))
            {
                segments.Add(segment);
            }
        }
        return segments;
    }

    /// <summary>
    /// Gets the segment, if the section is connected to a single segment.
    /// </summary>
    /// <returns>The segment.</returns>
    public CSegment? GetSegment(List<CSection> connectedSections)
    {
        if (IsClosed)
            return null;

        CPath? path2 = Path;
        if (path2 == null)
            return null;

        // Notches are copied to a list before the new segment takes them.
        List<CNotch> notches = path2.Notches().ToList();

        // Points closer than Epsilon2 are treated as one; at least two are needed to form an edge.
        List<Vector2d> points = path2.GetFlattenPoints().ToList();
        if (points.Count < 2)
            return null;

        CSegment segment = CSegment.Create(points, false);
        segment.SetNotches(notches, true);

        CVertex? segmentStart = segment.Edges[0].StartVertex;
        CVertex? segmentEnd = segment.Edges[segment.Edges.Count - 1].EndVertex;
        if (segmentStart == null || segmentEnd == null)
            return null;

        // Ends within Epsilon2 are treated as a closed loop: the last edge is rewired to share the
        // first vertex, and Update runs after the change.
        if (segmentStart.P.IsNear(segmentEnd.P, IndexConstants.DoubleConstant(9)))
        {
            // The segment is closed, so the last edge ends at the first vertex
            segment.Edges[segment.Edges.Count - 1].EndVertex = segment.Edges[0].StartVertex;
            segment.Update();
        }

        return segment;
    }

    /// <summary>
    /// Gets the path, if the section has a valid point.
    /// </summary>
    /// <returns>The path.</returns>
    public CPath? GetPath()
    {
        if (Path == null)
        {
            return null;
        }

        // Assumes the section has at least one edge.
        CVertex? start = Edges[0].StartVertex;
        CVertex? end = Edges[Edges.Count - 1].EndVertex;
        if (start == null || end == null)
            return null;

        CPath? path;

        // A section that is its parent's only section converts the whole parent.
        if (Path.Sections.Count == 1 && Path.Sections[0] == this)
        {
            path = (CPath)Path.Clone(false);
        }
        else
        {
            CSegment? segment = GetSegment();
            if (segment == null)
            {
                // Without a single matching segment, the path is built from copies of the edges.
                CSegment copy = new();
                CVertex? joint = null;
                foreach (CEdge edge in Edges)
                {
                    copy.Edges.Add(edge.Clone(false, joint));
                    joint = copy.Edges[^1].EndVertex;
                }
                path = new CPath(copy);
            }
            else
            {
                path = new CPath(segment.Clone(false));
            }
        }

        if (path != null)
        {
            path.Parent = Path;

            // The path's first and last vertices are linked to the section's end vertices.
            // Interior vertices are marked unconnected but point at a section vertex within
            // Epsilon2, or null when none is that close. A path with one vertex only links the
            // start.
            List<CVertex> vertices = path.Vertices().ToList();
            int j = 0;
            for (; j < vertices.Count; j++)
            {
                CVertex item = vertices.ElementAt(j);
                if (j == 0)
                {
                    item.IsConnected = true;
                    item.ConnectedVertex = start;
                }
                else if (j == vertices.Count - 1)
                {
                    item.IsConnected = true;
                    item.ConnectedVertex = end;
                }
                else
                {
                    item.IsConnected = false;
                    item.ConnectedVertex = GetVertex(item.P, IndexConstants.DoubleConstant(9));
                }
            }
            // Sanitize runs after the links are set, so it sees the connected vertices.
            path.UpdateGeometry();
        }

        return path;
    }
}
