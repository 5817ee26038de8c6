/*
 * Builds one outline polygon around a set of drawing entities, and also sorts grading positions,
 * picks nearest values and computes grading deltas. GetOffsetBoundaryPolygon turns paths, circles
 * and arcs into paths and collects the points where the paths meet through difference. It splits
 * the paths at those points with findChildPaths and uses the pieces' grading positions as ring
 * corners, or a convex hull of sampled nodes when there are too few. The ring is then simplified,
 * checked as a polygon and optionally offset. GetPositionGroup sorts positions from Positions into
 * seven lists, and GetGradingDeltas turns per-size section values into differences against the
 * reference size.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public static partial class CExtensions
{
    /// <summary>
    /// Entities other than paths, circles and arcs add nothing; the result is null when fewer than
    /// four ring points survive simplification, or when the ring or its offset is not a valid
    /// polygon.
    /// </summary>
    public static CPath? GetOffsetBoundaryPolygon(this List<CEntity> entities, double distance = 0)
    {
        var paths = new List<CPath>();
        foreach (var x in entities)
        {
            CPath? path = null;
            switch (x)
            {
                case CPath a:
                    path = a.pathPolygon();
                    break;
                case CCircle b:
                    path = b.ConvertPath();
                    break;
                case Arc c:
                    path = c.ConvertPath();
                    break;
            }
            if (path != null) paths.Add(path);
        }
        var positions = new List<Vector2d>();
        // l0 and l1 are passed by ref to every difference call, so whatever one call leaves in
        // them is seen by the next.
        List<CObject>? l0 = null, l1 = null;
        foreach (var path in paths)
        {
            foreach (var item in path.difference(paths, ref l0, ref l1, true))
            {
                // Points found by all path comparisons are merged within CamXYDifference, so
                // near-coincident hits are kept only once.
                if (!positions.Contains(item, CSettings.CamXYDifference)) positions.Add(item);
            }
        }
        var childs = new List<CEntity>();
        foreach (var path in paths)
        {
            List<CEntity> l = path.findChildPaths(positions, false);
            // A path that splits into fewer than two pieces is kept whole.
            if (l.Count >= 2) childs.AddRange(l);
            else childs.Add(path);
        }
        var u = new List<Vector2d>();
        var i = childs.GradingPositions().ToList();
        // With two or fewer grading positions the corners are taken from a convex hull of the
        // sampled path nodes instead.
        if (i.Count <= 2) u = childs.Cast<CPath>().ToList().GetConvexHullPoints();
        else
        {
            foreach (var position in i) u.Add(position.Position);
        }
        // A repeated closing point is dropped so simplification sees distinct corners, e.g.
        // [A,B,C,D,A] becomes [A,B,C,D]; ToCoordinates closes the ring again for the validity
        // check.
        if (u.Count > 0 && u[0].Equals(u[^1], CSettings.CamXYDifference)) u.RemoveAt(u.Count - 1);
        u = LineSimplifier.Simplify(u.ToArray(), true, CSettings.CamXYDifference).ToList();
        // A three-corner ring, for example, returns null here.
        if (u.Count < 4) return null;
        var coordinates = u.ToCoordinates();
        if (!CSettings.Geometry.PolygonFactory.CreatePolygon(coordinates).IsValid) return null;
        if (distance > 0)
        {
            // The ring is closed explicitly before offsetting; only the first offset ring is used,
            // and if none comes back the unoffset points stay in u.
            var coords = u.Append(u[0]).ToList().GetParallelClosedPolyPoints(distance, false, JoinStyle.Mitre);
            if (coords.Count > 0) u = coords[0].ToList();
            if (u.Count < 4) return null;
            coordinates = u.ToCoordinates();
            if (!CSettings.Geometry.PolygonFactory.CreatePolygon(coordinates).IsValid) return null;
        }
        return CPath.CreatePolyline(u.ToArray(), true);
    }
    /// <summary>The points as a closed ring: the first point again at the end unless it is there already.</summary>
    private static Coordinate[] ToCoordinates(this List<Vector2d> points)
        => points.Count == 0 || points[0].Equals(points[^1]) ? points.ToCoordinate() : points.Append(points[0]).ToCoordinate();
    /// <summary>
    /// Samples each path with nodesPolygon(8), merges points within tolerance and takes the
    /// NetTopologySuite convex hull of them; a hull with fewer than four distinct corners gives an
    /// empty list.
    /// </summary>
    private static List<Vector2d> GetConvexHullPoints(this List<CPath> m)
    {
        var positions = new List<Vector2d>();
        foreach (var p0 in m)
        {
            foreach (var p1 in p0.nodesPolygon(8))
            {
                if (!positions.Contains(p1, CSettings.CamXYDifference)) positions.Add(p1);
            }
        }
        var coordinates = positions.ToCoordinates();
        var polygon = GeometryFactory.Default.CreatePolygon(coordinates).ConvexHull();
        var result = new List<Vector2d>();
        foreach (var coordinate in polygon.Coordinates)
            result.Add(coordinate.ToVector2d());
        // Removing the hull's closing point makes the count one of distinct corners: a triangular
        // hull (4 coordinates) leaves 3 and returns empty.
        if (result.Count > 0 && result[0].Equals(result[^1], CSettings.CamXYDifference)) result.RemoveAt(result.Count - 1);
        if (result.Count < 4) return [];
        return result;
    }
    /// <summary>
    /// Uses the same sampling as the convex hull, but buffers the polygon by CamXYDifference and
    /// reads the coordinates of all its rings in order.
    /// </summary>
    private static List<Vector2d> GetBufferedHullPoints(this List<CPath> m)
    {
        var positions = new List<Vector2d>();
        foreach (var p0 in m)
        {
            foreach (var p1 in p0.nodesPolygon(8))
            {
                if (!positions.Contains(p1, CSettings.CamXYDifference)) positions.Add(p1);
            }
        }
        var coordinates = positions.ToCoordinates();
        var polygon = GeometryFactory.Default.CreatePolygon(coordinates).Buffer(CSettings.CamXYDifference);
        var result = new List<Vector2d>();
        foreach (var coordinate in polygon.Coordinates)
            result.Add(coordinate.ToVector2d());
        if (result.Count > 0 && result[0].Equals(result[^1], CSettings.CamXYDifference)) result.RemoveAt(result.Count - 1);
        if (result.Count < 4) return [];
        return result;
    }
    /// <summary>
    /// The positions are produced lazily through yield, so no work runs until enumeration; the
    /// ToList at the call site forces it.
    /// </summary>
    public static IEnumerable<CPosition> GradingPositions(this IEnumerable<CEntity> entities)
    {
        foreach (var entity in entities)
        {
            foreach (var position in entity.Positions()) yield return position;
        }
    }
    /// <summary>
    /// A path yields its start, end and VTransform vertices, a circle its GradingHandle and an arc
    /// its Handle; any other entity yields nothing.
    /// </summary>
    public static IEnumerable<CPosition> Positions(this IEnumerable<CEntity> enitites)
    {
        foreach (var entity in enitites)
        {
            if (entity is CPath p)
            {
                var v0 = p.V0;
                // Vertices equal to default(CVertex), such as unset ones, are skipped.
                if (!Equals(v0, default(CVertex))) yield return v0;
                var vn = p.Vn;
                if (!Equals(vn, default(CVertex))) yield return vn;
                var vp = p.VTransform;
                if (!Equals(vp, default(CVertex))) yield return vp;
            }
            else if (entity is CCircle circle) yield return circle.GradingHandle;
            else if (entity is Arc arc) yield return arc.Handle;
        }
    }
    /// <summary>
    /// Slot meanings: 0 and 4 hold notched and plain vertices between two lines, 1 and 6 notched
    /// and plain vertices with a non-line edge, 5 vertices on Original layers whose previous edge
    /// is a line, and 2 and 3 notched and plain non-vertex positions; vertices on Temp layers are
    /// dropped.
    /// </summary>
    public static List<List<CPosition>> GetPositionGroup(this IEnumerable<CObject> objects, bool isDefault = false)
    {
        var positions = new List<List<CPosition>>(7);
        // SetCount grows the list to seven null slots so the span can fill each by index before
        // any Add.
        CollectionsMarshal.SetCount(positions, 7);
        Span<List<CPosition>> list = CollectionsMarshal.AsSpan(positions);
        list[0] = [];
        list[1] = [];
        list[2] = [];
        list[4] = [];
        list[6] = [];
        list[3] = [];
        list[5] = [];
        HashSet<CPosition> positionsz = [];
        foreach (var o in objects)
        {
            if (o is not CSection)
            {
                foreach (var position in o.Positions())
                {
                    // A position on a line path is taken as it is; any other vertex qualifies only
                    // if both neighbouring edges exist and at least one of them is a line.
                    if (position.ToEntity() is CPath { IsLine: true }) positionsz.Add(position);
                    else if (position is CVertex u)
                    {
                        var v0 = u.PrevEdge;
                        var vn = u.NextEdge;
                        if (v0 != null && vn != null)
                        {
                            if (v0.IsLine || vn.IsLine)
                            {
                                if (!positionsz.Contains(position)) positionsz.Add(position);
                            }
                        }
                    }
                }
            }
        }
        // With isDefault set, positions whose GRuleID equals int.MinValue are removed.
        if (isDefault)
        {
            HashSet<CPosition> psz0 = [];
            foreach (var position in positionsz.Where(x => x.GRuleID > int.MinValue))
                psz0.Add(position);
            positionsz = psz0;
        }
        foreach (var position in positionsz)
        {
            CObject? item = position.ToEntity();
            if (item is null) continue;
            // Positions that resolve to a section without a layer are skipped.
            if (item.Layer is null && item is CSection) continue;
            if (position is CVertex pv)
            {
                switch (item.GetLayerType())
                {
                    case CLayerType.Temp: break;
                    case CLayerType.Original:
                        if (pv.PrevEdge?.IsLine == true) list[5].Add(pv);
                        break;
                    default:
                        if (pv.PrevEdge?.IsLine == true && pv.NextEdge?.IsLine == true)
                        {
                            if (pv.IsNotch) list[0].Add(pv);
                            else list[4].Add(pv);
                        }
                        else
                        {
                            if (pv.IsNotch) list[1].Add(pv);
                            else list[6].Add(pv);
                        }
                        break;
                }
            }
            else if (position.IsNotch) list[2].Add(position);
            else list[3].Add(position);
        }
        return positions;
    }
    /// <summary>
    /// Sorts a copy and binary-searches it, returning an exact match or the nearer neighbour, with
    /// ties going to the larger value. For [1,4,7] and target 5.5 the insertion index is 2, and 1.5
    /// &lt; 1.5 fails, so the result is 7. An empty list throws at ElementAt(0).
    /// </summary>
    public static double ClosestSeamValue(this List<double> distances, double target)
    {
        var m = distances.OrderBy(x => x).ToList();
        var i = m.BinarySearch(target);
        if (i >= 0) return m.ElementAt(i);
        var i1 = ~i;
        if (i1 == 0) return m.ElementAt(0);
        if (i1 == m.Count) return m.ElementAt(m.Count - 1);
        var d1 = m.ElementAt(i1 - 1);
        var d2 = m.ElementAt(i1);
        return (target - d1 < d2 - target) ? d1 : d2;
    }
    public static List<CDelta> GetGradingDeltas(this CPiece piece, List<List<CSection>> sectionGroup)
    {
        // Returns empty when there are no groups, when no reference index is set, or when the
        // group count differs from the size count.
        if (!sectionGroup.Any()) return [];
        var index0 = piece.OwnerDesign?.Grading?.ReferenceIndex ?? -1;
        if (index0 < 0) return [];
        var deltas = new List<CDelta>();
        var gradeRules = new Dictionary<string, List<CSection>>();
        foreach (var id in piece.OwnerDesign!.Grading.Sizes)
        {
            var delta = new CDelta();
            delta.Size = id;
            deltas.Add(delta);
            // Dictionary.Add throws if two sizes share an id.
            gradeRules.Add(id, []);
        }
        if (deltas.Count != sectionGroup.Count) return [];
        for (var i = 0; i < deltas.Count; i++)
        {
            var gradeRuleId = deltas[i].Size;
            // Group i supplies the raw values of its section whose piece size matches size i; if
            // there is none, that delta keeps its initial values.
            var s = sectionGroup[i].FirstOrDefault(x => x.Path?.Piece?.PieceData.Size == gradeRuleId);
            if (s != null)
            {
                deltas[i].Length = s.Length;
                deltas[i].Radius0 = s.Radius0;
                deltas[i].RadiusN = s.RadiusN;
                deltas[i].Angle = s.GetAngle();
            }
        }
        // The entry at index0 keeps its raw section values. Each other entry has its inner
        // neighbour's raw values subtracted, so each loop runs towards index0.
        for (int i = 0; i < index0; i++)
        {
            deltas[i].Length -= deltas[i + 1].Length;
            deltas[i].Radius0 -= deltas[i + 1].Radius0;
            deltas[i].RadiusN -= deltas[i + 1].RadiusN;
            deltas[i].Angle -= deltas[i + 1].Angle;
        }
        // Worked example: raw lengths [10,12,15,17] with index0 1 give [-2,12,3,2]. Going downward
        // means deltas[i-1] is still raw when it is read, and the loop above reads deltas[i+1]
        // before changing it for the same reason.
        for (var i = deltas.Count - 1; i > index0; i--)
        {
            deltas[i].Length -= deltas[i - 1].Length;
            deltas[i].Radius0 -= deltas[i - 1].Radius0;
            deltas[i].RadiusN -= deltas[i - 1].RadiusN;
            deltas[i].Angle -= deltas[i - 1].Angle;
        }
        return deltas;
    }
}
