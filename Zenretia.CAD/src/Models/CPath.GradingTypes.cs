/*
 * Nested helper types for CPath cover hit testing, distance-based sampling along a segment's
 * edges, distance arithmetic along open or closed polylines, and bucketing polyline segments into
 * a square grid. ChainBounds turns a CSegment's edges into parallel per-edge arrays, so
 * SampleAtDistance can map a distance along the chain to a position, unit tangent, unit normal and
 * signed curvature. GradingContext holds polyline points with their cumulative distances, and
 * treats the last distance as the period when the path is closed. SegmentGrid reads a
 * GradingContext to size its cells and index each segment by the cells its bounding box covers.
 * GradingTransition is an immutable value of row, column and reversal flag with value equality.
 */
#pragma warning disable CS1591

using System.Text;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    internal sealed partial class HitTester
    {
        /// <summary>
        /// Each entry is checked against the stored point and anchor only when its bounds lie
        /// within tolerance of the query point, and the method returns on the first one that is
        /// close enough. When no stored point or anchor is close enough, it falls back to the full
        /// HitTest with the same arguments.
        /// </summary>
        public bool IsWithin2(Vector2d point, double tolerance)
        {
            // A tolerance at or below this IndexConstants threshold returns a fixed result at
            // once, without testing any stored data.
            if (tolerance <= IndexConstants.DoubleConstant(2)) return IndexConstants.IntConstant(0) != 0;
            for (int i = IndexConstants.IntConstant(0); i < bounds.Length; i += IndexConstants.IntConstant(1))
            {
                // The negated comparison also lets an entry through when Distance yields NaN,
                // because NaN > tolerance is false.
                if (!(bounds[i].Distance(point) > tolerance))
                {
                    Vector2d offset = point - points[i];
                    if (offset.Length < tolerance)
                    {
                        return IndexConstants.IntConstant(1) != 0;
                    }
                    offset = point - anchors[i];
                    if (!(offset.Length < tolerance))
                    {
                        continue;
                    }
                    return IndexConstants.IntConstant(1) != 0;
                }
            }
            return this.HitTest(point, tolerance);
        }
    }

    /// <summary>
    /// Holds one slot per edge in every array, all indexed by edge position. Edges without a Bezier
    /// (points, lines, or edges with no vertices) keep a null curve and a null arc table.
    /// </summary>
    internal sealed class ChainBounds
    {
        private readonly double[] startDistances;
        private readonly double[] segmentLengths;
        private readonly Vector2d[] startPoints;
        private readonly Vector2d[] endPoints;
        private readonly CBezier[] curves;
        private readonly double[][] arcTables;
        public ChainBounds(CSegment segment)
        {
            // Edges are read only after EnsureGeometry has been called on the segment.
            segment.EnsureGeometry();
            EdgeCollection edges = segment.Edges;
            startDistances = new double[edges.Count];
            segmentLengths = new double[edges.Count];
            startPoints = new Vector2d[edges.Count];
            endPoints = new Vector2d[edges.Count];
            curves = new CBezier[edges.Count];
            arcTables = new double[edges.Count][];
            // Running total, so startDistances stays sorted whenever no length is negative, which
            // the binary search in SampleAtDistance needs. For example, lengths 3, 0 and 5 give
            // starts 0, 3 and 3.
            double distance = IndexConstants.DoubleConstant(0);
            for (int i = IndexConstants.IntConstant(0); i < edges.Count; i += IndexConstants.IntConstant(1))
            {
                CEdge edge = edges[i];
                double length = edge.Length;
                startDistances[i] = distance;
                segmentLengths[i] = length;
                distance += length;
                CVertex start = edge.PrevVertex;
                Vector2d? startPosition = start != null
                    ? start.Position
                    : null;
                // A missing previous vertex falls back to the next vertex. With neither vertex,
                // the edge keeps default points and no curve.
                Vector2d? position = startPosition ?? (edge.NextVertex != null
                    ? edge.NextVertex!.Position
                    : null);
                if (position.HasValue)
                {
                    startPoints[i] = position!.Value;
                    // Without a next vertex the end equals the start, so the edge samples as zero
                    // length.
                    endPoints[i] = edge.NextVertex != null
                        ? edge.NextVertex!.Position
                        : position!.Value;
                    if (!edge.IsPoint && !edge.IsLine)
                    {
                        CBezier curve = edge.GetBezier();
                        if (curve != null)
                        {
                            curves[i] = curve;
                            // The sample count grows with edge length and is clamped between two
                            // IndexConstants bounds, so short curves still get a minimum
                            // resolution and long ones are capped.
                            int steps = Math.Clamp((int)Math.Ceiling(length / IndexConstants.DoubleConstant(6)), IndexConstants.IntConstant(34), IndexConstants.IntConstant(69));
                            double[] table = new double[steps + IndexConstants.IntConstant(1)];
                            // table[0] stays zero from array creation. Each later entry adds the
                            // chord length between samples at uniform parameters step/steps.
                            Vector2d previous = curve.CalculatePoint(IndexConstants.DoubleConstant(0));
                            int step = IndexConstants.IntConstant(1);
                            for (; step <= steps; step += IndexConstants.IntConstant(1))
                            {
                                Vector2d current = curve.CalculatePoint((double)step / (double)steps);
                                Vector2d delta = current - previous;
                                table[step] = table[step - IndexConstants.IntConstant(1)] + delta.Length;
                                previous = current;
                            }
                            // Scaling the table so its last entry equals edge.Length lets a local
                            // distance, measured in edge-length units, be looked up directly. For
                            // example, a chord total of 9.8 on an edge of length 10 multiplies
                            // every entry by about 1.0204.
                            if (table[steps] > IndexConstants.DoubleConstant(2))
                            {
                                double scale = length / table[steps];
                                for (int k = IndexConstants.IntConstant(1); k <= steps; k += IndexConstants.IntConstant(1))
                                {
                                    table[k] *= scale;
                                }
                            }
                            arcTables[i] = table;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns position, unit tangent, unit normal and signed curvature. Curvature is null for
        /// straight edges, and all four are null for a near-zero-length straight edge.
        /// </summary>
        public (Vector2d?, Vector2d?, Vector2d?, double?) SampleAtDistance(double distance)
        {
            // A miss returns the complement of the insertion point, and subtracting one gives the
            // last start not beyond the distance. For example, with starts 0, 3, 8 and distance 5,
            // ~2 − 1 = 1. The clamp maps distances before the chain to the first edge and those
            // past it to the last.
            int index = Array.BinarySearch(startDistances, distance);
            if (index < IndexConstants.IntConstant(0)) index = ~index - IndexConstants.IntConstant(1);
            index = Math.Clamp(index, IndexConstants.IntConstant(0), startDistances.Length - IndexConstants.IntConstant(1));
            // A distance sitting exactly on the start of a zero-length edge steps back to an
            // earlier edge, so it is not sampled on a degenerate one.
            for (; index > IndexConstants.IntConstant(0) && (distance <= startDistances[index] && segmentLengths[index] <= IndexConstants.DoubleConstant(0)); index -= IndexConstants.IntConstant(1))
            {
            }
            // Clamping keeps the local distance inside the chosen edge even when the input lies
            // outside the whole chain.
            double local = Math.Clamp(distance - startDistances[index], IndexConstants.DoubleConstant(0), segmentLengths[index]);
            CBezier? curve = curves[index];
            if (curve == null)
            {
                // Straight or pointlike edges are sampled by linear interpolation between the
                // stored start and end.
                Vector2d delta = endPoints[index] - startPoints[index];
                double length = delta.Length;
                if (length < IndexConstants.DoubleConstant(2)) return default((Vector2d?, Vector2d?, Vector2d?, double?));
                Vector2d direction = delta / length;
                return (new Vector2d?(startPoints[index] + direction * local),
                    new Vector2d?(direction),
                    new Vector2d?(direction.Normal(IndexConstants.IntConstant(1) != 0).Normalize()),
                    null);
            }
            double[] table = arcTables[index];
            int last = table.Length - IndexConstants.IntConstant(1),
                slot = Array.BinarySearch(table, local);
            if (slot < IndexConstants.IntConstant(0)) slot = ~slot - IndexConstants.IntConstant(1);
            slot = Math.Clamp(slot, IndexConstants.IntConstant(0), last - IndexConstants.IntConstant(1));
            // Linear interpolation inside the slot converts distance to parameter. For example,
            // with last = 40, table[10] = 2.0, table[11] = 2.5 and local = 2.2, the fraction is
            // 0.4 and the parameter is 10.4 / 40 = 0.26. A zero span gives fraction zero instead
            // of dividing by zero.
            double span = table[slot + IndexConstants.IntConstant(1)] - table[slot],
                fraction = span > IndexConstants.DoubleConstant(0) ? (local - table[slot]) / span : IndexConstants.DoubleConstant(0),
                parameter = (slot + Math.Clamp(fraction, IndexConstants.DoubleConstant(0), IndexConstants.DoubleConstant(4))) / last;
            Vector2d derivative = curve.CalculateDiff(parameter);
            Vector2d secondDerivative = curve.CalculateDiff2(parameter);
            double speed = derivative.Length;
            // Below this speed threshold the tangent direction is undefined, so only the position
            // is returned.
            if (speed < IndexConstants.DoubleConstant(9))
            {
                return (new Vector2d?(curve.CalculatePoint(parameter)), null, null, null);
            }
            Vector2d tangent = derivative / speed;
            // Curvature is cross(d1, d2) / |d1|³, the signed curvature of a parametric plane
            // curve. It is positive where the curve turns counterclockwise.
            return (new Vector2d?(curve.CalculatePoint(parameter)),
                new Vector2d?(tangent),
                new Vector2d?(tangent.Normal(IndexConstants.IntConstant(1) != 0).Normalize()),
                new double?(Vector2d.Cross(derivative, secondDerivative) / (speed * speed * speed)));
        }
    }
    
    /// <summary>
    /// A plain mutable holder of bounds, length, area, tolerance and step count, with no behaviour
    /// of its own here.
    /// </summary>
    internal sealed class LengthState
    {
        public double MinX,
            MinY,
            MaxX,
            MaxY,
            Length,
            Area,
            Tolerance;
        public int Steps;
    }
    
    internal readonly struct GradingTransition(int row, int column, bool isReversed) : IEquatable<GradingTransition>
    {
        private readonly int row = row;
        private readonly int column = column;
        private readonly bool isReversed = isReversed;
        public int Row
        {
            get => row;
            init => row = value;
        }
        public int Column
        {
            get => column;
            init => column = value;
        }
        public bool IsReversed
        {
            get => isReversed;
            init => isReversed = value;
        }
        /// <summary>
        /// Start and End are aliases that return the same values as Row and Column.
        /// </summary>
        public int Start => row;
        public int End => column;

        /// <summary>
        /// Built from resource strings and fixed characters around the member text. The character
        /// after the members is appended only when AppendMembers reports true.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(ResourceStrings.Get("", 62929));
            builder.Append(ResourceStrings.Get("", 59908));
            if (AppendMembers(builder)) builder.Append((char)IndexConstants.IntConstant(24));
            builder.Append((char)IndexConstants.IntConstant(53));
            return builder.ToString();
        }
        private bool AppendMembers(StringBuilder builder)
        {
            builder.Append(ResourceStrings.Get("", 61120));
            builder.Append(Row.ToString());
            builder.Append(ResourceStrings.Get("", 61913));
            builder.Append(Column.ToString());
            builder.Append(ResourceStrings.Get("", 58379));
            builder.Append(IsReversed.ToString());
            return IndexConstants.IntConstant(1) != 0;
        }

        /// <summary>
        /// Defined as the negation of ==, so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(GradingTransition left, GradingTransition right) => (left == right ? 1 : 0) == IndexConstants.IntConstant(0);

        public static bool operator ==(GradingTransition left, GradingTransition right) => left.Equals(right);

        /// <summary>
        /// Combines the same three fields that Equals compares, so equal values always produce
        /// equal hash codes.
        /// </summary>
        public override int GetHashCode() => (EqualityComparer<int>.Default.GetHashCode(row) * IndexConstants.IntConstant(54) + EqualityComparer<int>.Default.GetHashCode(column))
                                             * IndexConstants.IntConstant(54) + EqualityComparer<bool>.Default.GetHashCode(isReversed);

        public override bool Equals(object? obj)
        {
            // Any object that is not a GradingTransition, null included, is unequal.
            bool n = obj is not GradingTransition;
            return !n && this.Equals((GradingTransition)obj!);
        }
        public bool Equals(GradingTransition other)
        {
            bool n = row != other.row;
            if (!n)
            {
                bool p = column != other.column;
                if (!p) return EqualityComparer<bool>.Default.Equals(isReversed, other.isReversed);
            }
            return IndexConstants.IntConstant(0) != 0;
        }

        /// <summary>
        /// Enables tuple deconstruction such as var (row, column, reversed) = transition.
        /// </summary>
        public void Deconstruct(out int row, out int column, out bool isReversed)
        {
            row = Row;
            column = Column;
            isReversed = IsReversed;
        }
    }
    
    /// <summary>
    /// Distances is indexed like Points, and segment i runs from Points[i] to Points[i + 1].
    /// Distances[^1] is the total length, which the wrap arithmetic uses as the period on a closed
    /// path.
    /// </summary>
    internal sealed class GradingContext
    {
        private readonly List<Vector2d> points;
        private readonly List<double> distances;
        private readonly List<CSegment> segments;
        private readonly bool isClosed;
        private readonly double startOffset;
        private readonly double endOffset;

        public required List<Vector2d> Points
        {
            get => points;
            init => points = value;
        }
        public required List<double> Distances
        {
            get => distances;
            init => distances = value;
        }
        public required List<CSegment> Segments2
        {
            get => segments;
            init => segments = value;
        }
        public required bool IsClosed2
        {
            get => isClosed;
            init => isClosed = value;
        }
        public required double StartOffset
        {
            get => startOffset;
            init => startOffset = value;
        }
        public required double EndOffset
        {
            get => endOffset;
            init => endOffset = value;
        }
        /// <summary>
        /// Not required, so it is zero unless set. SegmentGrid uses it as one input to its cell
        /// size.
        /// </summary>
        public double WorkingTolerance { get; init; }
        public List<double> Starts => distances;
        /// <summary>
        /// Identical to WrappedDelta.
        /// </summary>
        public double OffsetDistance(double first, double second) => WrappedDelta(first, second);
        public CPath? Boundary { get; init; }
        public int SegmentCount => this.Points.Count - IndexConstants.IntConstant(1);

        /// <summary>
        /// On a closed path the shorter way around is taken. With total 10, the distances 1 and 9
        /// give 8 when open but min(8, 2) = 2 when closed.
        /// </summary>
        public double WrappedDelta(double first, double second)
        {
            double p = Math.Abs(first - second);
            return !this.IsClosed2 ? p : Math.Min(p, this.Distances[^1] - p);
        }
        /// <summary>
        /// Returns zero when the distance lies inside the segment's span, otherwise the gap to the
        /// nearer end. On a closed path with total 10, span 8 to 9 and distance 1, WrapToPeriod(−7)
        /// = 3 exceeds the span width of 1, so the result is min(3, 2) = 2.
        /// </summary>
        public double DistanceToSpan(double distance, int segment)
        {
            double p = this.Distances[segment],
                r = this.Distances[segment + IndexConstants.IntConstant(1)];
            if (this.IsClosed2)
            {
                return this.WrapToPeriod(distance - p) <= r - p ? IndexConstants.DoubleConstant(0) : Math.Min(this.WrappedDelta(distance, p), this.WrappedDelta(distance, r));
            }
            if (distance >= p && distance <= r) return IndexConstants.DoubleConstant(0);
            return distance >= p ? distance - r : p - distance;
        }
        /// <summary>
        /// Measures separation along the path, not in the plane. Each span's two end distances are
        /// tested against the other span, and the result is zero when the spans touch or overlap.
        /// </summary>
        public double MinSegmentDistance(int first, int second)
        {
            return Math.Min(Math.Min(this.DistanceToSpan(this.Distances[first], second), this.DistanceToSpan(this.Distances[first + IndexConstants.IntConstant(1)], second)), Math.Min(this.DistanceToSpan(this.Distances[second], first), this.DistanceToSpan(this.Distances[second + IndexConstants.IntConstant(1)], first)));
        }
        /// <summary>
        /// C#'s % keeps the sign of the dividend, so negative remainders are shifted up by the
        /// period. For example, −7 % 10 = −7 becomes 3.
        /// </summary>
        internal double WrapToPeriod(double value)
        {
            double n = value % this.Distances[^1];
            return n < IndexConstants.DoubleConstant(0) ? n + this.Distances[^1] : n;
        }
    }
    
    internal sealed partial class SegmentGrid
    {
        /// <summary>
        /// Whichever is larger of the scaled working tolerance and the scaled average segment
        /// length, both scaled by the same IndexConstants factor.
        /// </summary>
        internal readonly double cellSize;
        /// <summary>
        /// Maps a (column, row) cell to the indices of segments whose bounding box covers it. A
        /// diagonal segment is listed in every cell of its box, so a bucket can hold segments that
        /// do not actually cross that cell.
        /// </summary>
        private readonly Dictionary<(int, int), List<int>> cellBuckets = new Dictionary<(int, int), List<int>>();
        private readonly int[] cellCounts;
        private int cellTotal;
        public SegmentGrid(GradingContext context)
        {
            this.cellSize = Math.Max(context.WorkingTolerance * IndexConstants.DoubleConstant(17), context.Distances[^1] / context.SegmentCount * IndexConstants.DoubleConstant(17));
            cellCounts = new int[context.SegmentCount];
            for (int n = IndexConstants.IntConstant(0); n < context.SegmentCount; n += IndexConstants.IntConstant(1))
            {
                Vector2d p = context.Points[n],
                    r = context.Points[n + IndexConstants.IntConstant(1)];
                // Math.Floor rather than an integer cast, so negative coordinates land in the
                // correct cell. With cellSize 2, x = −1 gives Floor(−0.5) = −1, whereas truncation
                // would give 0.
                for (int column = (int)Math.Floor(Math.Min(p.X, r.X) / this.cellSize),
                     lastColumn = (int)Math.Floor(Math.Max(p.X, r.X) / this.cellSize),
                     firstRow = (int)Math.Floor(Math.Min(p.Y, r.Y) / this.cellSize),
                     lastRow = (int)Math.Floor(Math.Max(p.Y, r.Y) / this.cellSize); column <= lastColumn; column += IndexConstants.IntConstant(1))
                {
                    for (int row = firstRow; row <= lastRow; row += IndexConstants.IntConstant(1))
                    {
                        // Buckets are created on first use, so only cells that some segment covers
                        // take up entries.
                        if (!cellBuckets.TryGetValue((column, row), out List<int>? bucket))
                        {
                            bucket = new List<int>();
                            cellBuckets.Add((column, row), bucket);
                        }
                        bucket.Add(n);
                    }
                }
            }
        }
    }
}
