using System.Diagnostics.CodeAnalysis;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    internal readonly partial struct CrossingPoint : IEquatable<CrossingPoint>
    {
        /// <summary>
        /// Writes the five fields in declaration order under the positional labels p0 to p4 (index,
        /// distance, point, angle, direction), each through its own ToString, and returns true so a
        /// caller can tell that text was appended.
        /// </summary>
        private bool AppendFields(System.Text.StringBuilder m)
        {
            m.Append("p0: ");
            m.Append(index.ToString());
            m.Append(", p1: ");
            m.Append(distance.ToString());
            m.Append(", p2: ");
            m.Append(point.ToString());
            m.Append(", p3: ");
            m.Append(angle.ToString());
            m.Append(", p4: ");
            m.Append(direction.ToString());
            return true;
        }
        /// <summary>
        /// Both operators route through Equals(CrossingPoint), so == and != always agree with the
        /// IEquatable implementation.
        /// </summary>
        public static bool operator !=(CrossingPoint left, CrossingPoint right) { return !(left == right); }
        public static bool operator ==(CrossingPoint left, CrossingPoint right) { return left.Equals(right); }
        /// <summary>
        /// Mixes the same five fields that Equals compares, in the same order, using the same
        /// default comparers, so two equal values always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Each step multiplies the running hash by a fixed constant and adds the next field's
            // hash; in the default unchecked context the products wrap around instead of throwing.
            return (((EqualityComparer<int>.Default.GetHashCode(index) * (-1521134295)
                + EqualityComparer<double>.Default.GetHashCode(distance)) * (-1521134295)
                + EqualityComparer<Vector2d>.Default.GetHashCode(point)) * (-1521134295)
                + EqualityComparer<double>.Default.GetHashCode(angle)) * (-1521134295)
                + EqualityComparer<Vector2d>.Default.GetHashCode(direction);
        }
        /// <summary>
        /// A null or a boxed value of another type fails the type test and gives false, which is
        /// what NotNullWhen(true) promises; otherwise the value is unboxed and compared field by
        /// field.
        /// </summary>
        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            if (obj is not CrossingPoint) return false;
            return this == (CrossingPoint)obj;
        }
        public bool Equals(CrossingPoint other)
        {
            // EqualityComparer<double>.Default uses double.Equals, so a NaN distance or angle
            // matches another NaN, unlike the == operator on doubles.
            return EqualityComparer<int>.Default.Equals(this.index, other.index)
                && EqualityComparer<double>.Default.Equals(this.distance, other.distance)
                && EqualityComparer<Vector2d>.Default.Equals(this.point, other.point)
                && EqualityComparer<double>.Default.Equals(this.angle, other.angle)
                && EqualityComparer<Vector2d>.Default.Equals(this.direction, other.direction);
        }
        /// <summary>
        /// The out parameters follow field order, so positional patterns and tuple-style
        /// deconstruction read index, distance, point, angle, direction.
        /// </summary>
        public void Deconstruct(out int index, out double distance, out Vector2d point, out double angle, out Vector2d direction)
        {
            index = this.index;
            distance = this.distance;
            point = this.point;
            angle = this.angle;
            direction = this.direction;
        }
    }
    /// <summary>
    /// Immutable record of one piece of a path: which item it came from, the parameter span and
    /// endpoints it covers, the widths at each end, and whether it runs backwards.
    /// </summary>
    internal readonly struct CurveSegment : IEquatable<CurveSegment>
    {
        /// <summary>True for a piece that ends on a cut, where a closed path is opened.</summary>
        public bool HasHighestRank() => IsReversed;
        /// <summary>
        /// Stores every argument unchanged with no range checks, so startParam may exceed endParam
        /// and widths may be negative; any such rule is left to the callers.
        /// </summary>
        public CurveSegment(int index, double startParam, double endParam, Vector2d startPoint, Vector2d endPoint, double startWidth, double endWidth, bool isReversed)
        {
            Index = index;
            StartParam = startParam;
            EndParam = endParam;
            StartPoint = startPoint;
            EndPoint = endPoint;
            StartWidth = startWidth;
            EndWidth = endWidth;
            IsReversed = isReversed;
        }
        /// <summary>
        /// Init-only setters let a copy with one field changed be made by a with-expression while
        /// the struct stays readonly.
        /// </summary>
        public int Index { get; init; }
        public double StartParam { get; init; }
        public double EndParam { get; init; }
        public Vector2d StartPoint { get; init; }
        public Vector2d EndPoint { get; init; }
        public double StartWidth { get; init; }
        public double EndWidth { get; init; }
        public bool IsReversed { get; init; }
        /// <summary>
        /// Puts the labelled fields from AppendFields inside braces; AppendFields always returns
        /// true, so a space always comes before the closing brace.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder m = new();
            m.Append("(");
            m.Append("{");
            if (AppendFields(m)) m.Append(' ');
            m.Append('}');
            return m.ToString();
        }
        /// <summary>
        /// Labels p0 to p7 follow constructor order, from Index through IsReversed.
        /// </summary>
        private bool AppendFields(System.Text.StringBuilder m)
        {
            m.Append("p0: ");
            m.Append(Index.ToString());
            m.Append(", p1: ");
            m.Append(StartParam.ToString());
            m.Append(", p2: ");
            m.Append(EndParam.ToString());
            m.Append(", p3: ");
            m.Append(StartPoint.ToString());
            m.Append(", p4: ");
            m.Append(EndPoint.ToString());
            m.Append(", p5: ");
            m.Append(StartWidth.ToString());
            m.Append(", p6: ");
            m.Append(EndWidth.ToString());
            m.Append(", p7: ");
            m.Append(IsReversed.ToString());
            return true;
        }
        public static bool operator !=(CurveSegment left, CurveSegment right) { return !(left == right); }
        public static bool operator ==(CurveSegment left, CurveSegment right) { return left.Equals(right); }
        /// <summary>
        /// Covers all eight properties in constructor order, so a CurveSegment can serve as a
        /// dictionary key consistently with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((EqualityComparer<int>.Default.GetHashCode(Index) * (-1521134295)
                + EqualityComparer<double>.Default.GetHashCode(StartParam)) * (-1521134295)
                + EqualityComparer<double>.Default.GetHashCode(EndParam)) * (-1521134295)
                + EqualityComparer<Vector2d>.Default.GetHashCode(StartPoint)) * (-1521134295)
                + EqualityComparer<Vector2d>.Default.GetHashCode(EndPoint)) * (-1521134295)
                + EqualityComparer<double>.Default.GetHashCode(StartWidth)) * (-1521134295)
                + EqualityComparer<double>.Default.GetHashCode(EndWidth)) * (-1521134295)
                + EqualityComparer<bool>.Default.GetHashCode(IsReversed);
        }
        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            if (obj is not CurveSegment) return false;
            return this == (CurveSegment)obj;
        }
        /// <summary>
        /// Every field must match exactly, including doubles and endpoints, so two segments that
        /// differ only by rounding are not equal.
        /// </summary>
        public bool Equals(CurveSegment other)
        {
            return EqualityComparer<int>.Default.Equals(this.Index, other.Index)
                && EqualityComparer<double>.Default.Equals(this.StartParam, other.StartParam)
                && EqualityComparer<double>.Default.Equals(this.EndParam, other.EndParam)
                && EqualityComparer<Vector2d>.Default.Equals(this.StartPoint, other.StartPoint)
                && EqualityComparer<Vector2d>.Default.Equals(this.EndPoint, other.EndPoint)
                && EqualityComparer<double>.Default.Equals(this.StartWidth, other.StartWidth)
                && EqualityComparer<double>.Default.Equals(this.EndWidth, other.EndWidth)
                && EqualityComparer<bool>.Default.Equals(this.IsReversed, other.IsReversed);
        }
        public void Deconstruct(out int index, out double startParam, out double endParam, out Vector2d startPoint, out Vector2d endPoint, out double startWidth, out double endWidth, out bool isReversed)
        {
            index = Index;
            startParam = StartParam;
            endParam = EndParam;
            startPoint = StartPoint;
            endPoint = EndPoint;
            startWidth = StartWidth;
            endWidth = EndWidth;
            isReversed = IsReversed;
        }
    }
    /// <summary>
    /// Mutable per-point state with public fields; being a class, every holder of a reference sees
    /// flag changes made through any other.
    /// </summary>
    internal sealed class PathPoint
    {
        public Vector2d position;
        public double distance;
        public bool isVisited;
        public bool isClosed;
        /// <summary>
        /// Null when the point is not tied to a vertex.
        /// </summary>
        public CVertex? vertex;
        public bool isSelected;
        public bool isLocked;
        public bool isHidden;
        public bool isMarked;
        public bool isDirty;
    }
    internal sealed partial class HitTester
    {
        /// <summary>
        /// Parallel arrays: slot i in each of the five arrays describes the same edge, in the order
        /// lines and edges were enumerated.
        /// </summary>
        private readonly BoundsD[] bounds;
        private readonly Vector2d[] points;
        private readonly Vector2d[] anchors;
        private readonly CBezier?[] curves;
        private readonly bool[] isCurve;
        /// <summary>
        /// Flattens every edge of every segment into the parallel arrays once, so repeated hit
        /// tests only scan arrays.
        /// </summary>
        public HitTester(List<CSegment> lines)
        {
            List<Vector2d> pointList = [];
            List<Vector2d> anchorList = [];
            List<CBezier?> curveList = [];
            List<bool> isCurveList = [];
            List<BoundsD> boundsList = [];
            foreach (CSegment line in lines)
            {
                // Runs before Edges is read for each line.
                line.Update();
                foreach (CEdge edge in line.Edges)
                {
                    CVertex? sStart = edge.StartVertex;
                    CVertex? sEnd = edge.EndVertex;
                    // Starts at the start vertex and falls back to the end vertex; an edge with
                    // neither vertex is skipped entirely, so array slots do not line up with edge
                    // positions inside a line.
                    Vector2d? s = sStart != null ? sStart.Position : sEnd != null ? sEnd.Position : null;
                    if (s.HasValue)
                    {
                        boundsList.Add(edge.Bounds);
                        pointList.Add(s.Value);
                        // With no end vertex the anchor repeats the start, making a zero-length
                        // span.
                        anchorList.Add(sEnd != null ? sEnd.Position : s.Value);
                        // Point and straight edges store no curve; HitTest treats a null curve as
                        // a straight span from points[i] to anchors[i].
                        curveList.Add(edge.IsPoint || edge.IsStraight ? null : edge.Curve);
                        // The flag stores edge.IsPoint, and HitTest uses it to choose the
                        // point-only test.
                        isCurveList.Add(edge.IsPoint);
                    }
                }
            }
            bounds = [.. boundsList];
            points = [.. pointList];
            anchors = [.. anchorList];
            curves = [.. curveList];
            isCurve = [.. isCurveList];
        }
        public bool IsWithin(Vector2d point, double maxDistance)
        {
            // Shrinks the allowed distance by a fixed constant before testing, so a result at or
            // under HitTest's lower limit yields false.
            return HitTest(point, maxDistance - IntConstants.DoubleConstant(39));
        }
        /// <summary>
        /// Returns true on the first edge within reach, scanning in array order; an empty tester or
        /// no match gives false.
        /// </summary>
        public bool HitTest(Vector2d point, double maxDistance)
        {
            // These ref locals are declared once and handed to every closest-point call, so their
            // values carry over between loop iterations.
            double distance = 0d;
            Vector2d? closest = null;
            Vector2d? startHit = null;
            Vector2d? endHit = null;
            double? parameter = null;
            Vector2d nearest = default;
            if (maxDistance <= IntConstants.DoubleConstant(2)) return false;
            for (var i = 0; i < bounds.Length; i++)
            {
                // Cheap bounding-box reject before any exact distance work.
                if (bounds[i].DistanceTo(point) > maxDistance) continue;
                if (isCurve[i])
                {
                    // Point edges ignore maxDistance and hit only within a fixed constant of their
                    // stored position.
                    Vector2d offset = point - points[i];
                    if (!(offset.Length < IntConstants.DoubleConstant(2))) continue;
                    return true;
                }
                var bez = curves[i];
                if (bez is null)
                {
                    if (Segment.TryGetClosestPoint(
                        point,
                        points[i],
                        anchors[i],
                        maxDistance,
                        ref distance,
                        ref closest,
                        ref startHit,
                        ref endHit,
                        ref parameter)
                        && closest.HasValue)
                    {
                        Vector2d vec = closest.Value - point;
                        // Strict comparison: with maxDistance 5, a point 4 units from the line
                        // hits, one exactly 5 away does not.
                        if (vec.Length < maxDistance) return true;
                    }
                    continue;
                }
                // Checks whether the point lies near either Bezier end point, within a fixed
                // tolerance, before the costlier search for the closest point on the curve.
                if (point.IsNear(bez.p0, IntConstants.DoubleConstant(9))
                    || point.IsNear(bez.p3, IntConstants.DoubleConstant(9))) return true;
                // The search covers the parameter span given by the first two constants and writes
                // the closest point found into nearest.
                if (bez.TryGetClosestPoint(
                    IntConstants.DoubleConstant(0),
                    IntConstants.DoubleConstant(4),
                    point,
                    maxDistance,
                    ref distance,
                    ref nearest))
                {
                    Vector2d vec = nearest - point;
                    if (vec.Length < maxDistance) return true;
                }
            }
            // Reached only when no edge passed its test.
            return false;
        }
    }
}
