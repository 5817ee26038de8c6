/*
 * Edits the arc in place and rebuilds it as other shapes. It moves an end by angle, flattens the
 * arc into a path, splits it at points, offsets its radius and tests overlap with another object.
 * Divide orders its cut points by arc length from the start, found through GetNearest, and
 * rebuilds each piece with Create.
 */
using Zenretia.CAD.Models.Utils;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class Arc
{
    #region Modification

    public void EditStart(Vector2d start)
    {
        // Only the angle changes; the point's distance from the center is ignored, so the radius
        // is kept.
        StartAngle = (start - Center).Angle().ToDegree();
    }

    public void EditEnd(Vector2d end)
    {
        EndAngle = (end - Center).Angle().ToDegree();
    }
    #endregion

    #region Modification
    public override CPath ConvertPath(int? count = null)
    {
        if (!count.HasValue)
        {
            count = 16;

            // Over 180° the count becomes |sweep|/11.25, for example 24 for 270°. GetFlattenPoints
            // then makes 3*24+24 = 96 steps, against 32 for a 90° arc at the default 16.
            if (Math.Abs(SweepAngle) > 180)
            {
                count = Math.Abs((int)(SweepAngle / 11.25));
            }
        }

        var points = GetFlattenPoints(count.GetValueOrDefault());

        bool isClosed = false;

        // Ends within 1.0 of each other make the path closed.
        if (Start.AreEqual(End, 1.0))
        {
            isClosed = true;
        }

        var path = new CPath(CSegment.Create(points.ToList(), isClosed));

        path.IsVisible = IsVisible;
        path.IsLocked = IsLocked;
        path.Layer = Layer;
        path.LineType = LineType;
        path.LineWeight = LineWeight;
        path.Color = Color;

        if (path.IsClosed)
        {
            if (path.IsCounterClockwise)
            {
                var vertex = path.Segments[0].Edges[0].StartVertex;

                if (vertex is not null)
                {
                    // A null result from Trim keeps the untrimmed path.
                    path = path.Trim([vertex.Position]) ?? path;
                }
            }
        }

        path.InitializeGradingPositions();

        return path;
    }

    public List<CEntity> Divide(Vector2d position) => Divide([position]);

    public List<CEntity> Divide(List<Vector2d> positions)
    {
        var points = new List<Vector2d>();

        foreach (Vector2d d in positions)
        {
            // Cuts at either end within 0.0001, or off the arc, would make no piece and are
            // dropped.
            if (d.AreEqual(Start, 0.0001))
                continue;

            if (d.AreEqual(End, 0.0001))
                continue;

            if (this.IsInside(d, null))
            {
                points.Add(d);
            }
        }

        if (points.Count is 0)
        {
            return new List<CEntity>();
        }

        var l1 = new List<Tuple<double, Vector2d>>();

        foreach (var c in points)
        {
            // A point that GetNearest rejects within 1.0 is left out; startLength becomes the sort
            // key.
            if (GetNearest(c, 1.0, out _, out _, out _, out _, out _, out double startLength, true))
            {
                l1.Add(Tuple.Create(startLength, c));
            }
        }

        l1.Sort((m, n) => m.Item1.CompareTo(n.Item1));

        var vertices = new List<Vector2d> { Start };

        foreach (var c in l1)
        {
            // Cuts within 1.0 of the start or of an earlier cut are merged.
            if (c.Item2.IsContainedIn(vertices, 1.0))
                continue;

            vertices.Add(c.Item2);
        }

        vertices.Add(End);

        var subArcs = new List<CEntity>();

        // Two vertices mean only start and end survived, so no split happens and the list is
        // empty.
        if (vertices.Count <= 2)
        {
            return subArcs;
        }

        for (var i = 0; i < vertices.Count - 1; i++)
        {
            // Rotating Start by the angle to each vertex puts every cut exactly on the circle at
            // this radius. For example, a 0–90° counterclockwise arc cut at 45° gives pieces 0–45°
            // and 45–90°.
            var head = Vector2d.Rotate(Center, Start - Center, Center.Angle(Start, vertices[i]));
            var tail = Vector2d.Rotate(Center, Start - Center, Center.Angle(Start, vertices[i + 1]));

            var arc = Create(Center, head, tail);

            if (arc is not null)
            {
                // Create picks the direction by cross product, which reverses a piece over 180°,
                // so this arc's direction is set back.
                arc.IsCCW = IsCCW;
                subArcs.Add(arc);
            }
        }

        if (subArcs.Count <= 0)
        {
            return subArcs;
        }

        foreach (var item in subArcs)
        {
            // Style is copied, but visibility and lock are not.
            item.Layer = Layer;

            item.LineType = LineType;

            item.LineWeight = LineWeight;

            item.Color = Color;
        }

        return subArcs;
    }
    #endregion

    #region Offset Modification

    public bool Parallel(double dist)
    {
        // This is refused when the radius would become zero or negative. Radius 5 and dist -5
        // gives false; otherwise this arc is changed in place.
        if (Radius + dist <= 0)
        {
            return false;
        }

        Radius += dist;

        return true;
    }

    public Arc Parallel(double distance, bool isCCW)
    {
        if (isCCW)
        {
            // Changes and returns this arc itself, not a copy; isCCW true grows the radius and
            // false shrinks it.
            Radius += distance;
        }
        else
        {
            Radius -= distance;
        }

        return this;
    }

    public override bool IsOverlapLine(CObject obj, double tolerance = 0.01)
    {
        if (obj is null)
            return false;

        if (ReferenceEquals(obj, this))
            return false;

        var points = obj.GetFlattenPoints();

        if (points is null)
            return false;

        // Every flattened point must lie on the arc within tolerance or at an end; an object with
        // no points returns true.
        foreach (var t in points)
        {
            if (this.IsInside(t, tolerance))
                continue;

            if (Start.AreEqual(t, tolerance))
                continue;

            if (End.AreEqual(t, tolerance))
                continue;

            return false;
        }

        return true;
    }

    /// <summary>
    /// The one-argument form reports no interior for an open arc; on-arc tests use IsInside(v,
    /// tolerance).
    /// </summary>
    public override bool IsInside(Vector2d v) => false;
    #endregion
}
