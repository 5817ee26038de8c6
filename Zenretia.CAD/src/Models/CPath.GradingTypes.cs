#pragma warning disable CS1591

using System.Text;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    internal sealed partial class HitTester
    {
        public bool IsWithin2(Vector2d point, double tolerance)
        {
            if (tolerance <= IndexConstants.DoubleConstant(2)) return IndexConstants.IntConstant(0) != 0;
            for (int i = IndexConstants.IntConstant(0); i < bounds.Length; i += IndexConstants.IntConstant(1))
            {
                if (!(BoundsDistance.DistanceTo(ref bounds[i], point) > tolerance))
                {
                    Vector2d offset = VectorSubtractor.Subtract(point, points[i]);
                    if (VectorLength.Length(ref offset) < tolerance)
                    {
                        return IndexConstants.IntConstant(1) != 0;
                    }
                    offset = VectorSubtractor.Subtract(point, anchors[i]);
                    if (!(VectorLength.Length(ref offset) < tolerance))
                    {
                        continue;
                    }
                    return IndexConstants.IntConstant(1) != 0;
                }
            }
            return HitTesterFallback.Test(this, point, tolerance);
        }
    }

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
            InstanceHolder201.Check(segment);
            EdgeCollection edges = SegmentEdges.GetEdges(segment);
            startDistances = new double[global::EdgeCount.Get(edges)];
            segmentLengths = new double[global::EdgeCount.Get(edges)];
            startPoints = new Vector2d[global::EdgeCount.Get(edges)];
            endPoints = new Vector2d[global::EdgeCount.Get(edges)];
            curves = new CBezier[global::EdgeCount.Get(edges)];
            arcTables = new double[global::EdgeCount.Get(edges)][];
            double distance = IndexConstants.DoubleConstant(0);
            for (int i = IndexConstants.IntConstant(0); i < global::EdgeCount.Get(edges); i += IndexConstants.IntConstant(1))
            {
                CEdge edge = EdgeAt.Get(edges, i);
                double length = InstanceHolder136.GetLength(edge);
                startDistances[i] = distance;
                segmentLengths[i] = length;
                distance += length;
                CVertex start = EdgeStartVertex.Get(edge);
                Vector2d? startPosition = start != null
                    ? VertexPosition.Get(start)
                    : null;
                Vector2d? position = startPosition ?? (EdgeEndVertex.Get(edge) != null
                    ? VertexPosition.Get(EdgeEndVertex.Get(edge)!)
                    : null);
                if (NullableHasValue.Get(ref position))
                {
                    startPoints[i] = NullableValueGetter.Get(ref position);
                    endPoints[i] = EdgeEndVertex.Get(edge) != null
                        ? VertexPosition.Get(EdgeEndVertex.Get(edge)!)
                        : NullableValueGetter.Get(ref position);
                    if (!PointEdgeTest.Test(edge) && !EdgeTests.Test(edge))
                    {
                        CBezier curve = EdgeCurve.ToBezier(edge);
                        if (curve != null)
                        {
                            curves[i] = curve;
                            int steps = IntClamp.Clamp((int)InstanceHolder490.Compute(length / IndexConstants.DoubleConstant(6)), IndexConstants.IntConstant(34), IndexConstants.IntConstant(69));
                            double[] table = new double[steps + IndexConstants.IntConstant(1)];
                            Vector2d previous = BezierPointEvaluator.Evaluate(curve, IndexConstants.DoubleConstant(0));
                            int step = IndexConstants.IntConstant(1);
                            for (; step <= steps; step += IndexConstants.IntConstant(1))
                            {
                                Vector2d current = BezierPointEvaluator.Evaluate(curve, (double)step / (double)steps);
                                Vector2d delta = VectorSubtractor.Subtract(current, previous);
                                table[step] = table[step - IndexConstants.IntConstant(1)] + VectorLength.Length(ref delta);
                                previous = current;
                            }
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

        public (Vector2d?, Vector2d?, Vector2d?, double?) SampleAtDistance(double distance)
        {
            int index = Array.BinarySearch(startDistances, distance);
            if (index < IndexConstants.IntConstant(0)) index = ~index - IndexConstants.IntConstant(1);
            index = IntClamp.Clamp(index, IndexConstants.IntConstant(0), startDistances.Length - IndexConstants.IntConstant(1));
            for (; index > IndexConstants.IntConstant(0) && (distance <= startDistances[index] && segmentLengths[index] <= IndexConstants.DoubleConstant(0)); index -= IndexConstants.IntConstant(1))
            {
            }
            double local = InstanceHolder158.Clamp(distance - startDistances[index], IndexConstants.DoubleConstant(0), segmentLengths[index]);
            CBezier? curve = curves[index];
            if (curve == null)
            {
                Vector2d delta = VectorSubtractor.Subtract(endPoints[index], startPoints[index]);
                double length = VectorLength.Length(ref delta);
                if (length < IndexConstants.DoubleConstant(2)) return default((Vector2d?, Vector2d?, Vector2d?, double?));
                Vector2d direction = VectorScaler.Divide(delta, length);
                return (new Vector2d?(VectorAdder.Add(startPoints[index], VectorMultiplier.Multiply(direction, local))),
                    new Vector2d?(direction),
                    new Vector2d?(VectorNormalize.Normalize(NormalVectorCalculator.Compute(direction, IndexConstants.IntConstant(1) != 0))),
                    null);
            }
            double[] table = arcTables[index];
            int last = table.Length - IndexConstants.IntConstant(1),
                slot = Array.BinarySearch(table, local);
            if (slot < IndexConstants.IntConstant(0)) slot = ~slot - IndexConstants.IntConstant(1);
            slot = IntClamp.Clamp(slot, IndexConstants.IntConstant(0), last - IndexConstants.IntConstant(1));
            double span = table[slot + IndexConstants.IntConstant(1)] - table[slot],
                fraction = span > IndexConstants.DoubleConstant(0) ? (local - table[slot]) / span : IndexConstants.DoubleConstant(0),
                parameter = (slot + InstanceHolder158.Clamp(fraction, IndexConstants.DoubleConstant(0), IndexConstants.DoubleConstant(4))) / last;
            Vector2d derivative = BezierDerivativeEvaluator.Evaluate(curve, parameter);
            Vector2d secondDerivative = BezierSecondDerivativeEvaluator.Evaluate(curve, parameter);
            double speed = VectorLength.Length(ref derivative);
            if (speed < IndexConstants.DoubleConstant(9))
            {
                return (new Vector2d?(BezierPointEvaluator.Evaluate(curve, parameter)), null, null, null);
            }
            Vector2d tangent = VectorScaler.Divide(derivative, speed);
            return (new Vector2d?(BezierPointEvaluator.Evaluate(curve, parameter)),
                new Vector2d?(tangent),
                new Vector2d?(VectorNormalize.Normalize(NormalVectorCalculator.Compute(tangent, IndexConstants.IntConstant(1) != 0))),
                new double?(ScalarProductCalculator.Compute(derivative, secondDerivative) / (speed * speed * speed)));
        }
    }
    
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
        public int Start => row;
        public int End => column;

        public override string ToString()
        {
            StringBuilder builder = BuilderSource.Create();
            StringAppender.Append(builder, ResourceStrings.Get("", 62929));
            StringAppender.Append(builder, ResourceStrings.Get("", 59908));
            if (AppendMembers(builder)) CharAppender.Append(builder, (char)IndexConstants.IntConstant(24));
            CharAppender.Append(builder, (char)IndexConstants.IntConstant(53));
            return BuilderText.ToText(builder);
        }
        private bool AppendMembers(StringBuilder builder)
        {
            StringAppender.Append(builder, ResourceStrings.Get("", 61120));
            StringAppender.Append(builder, Row.ToString());
            StringAppender.Append(builder, ResourceStrings.Get("", 61913));
            StringAppender.Append(builder, Column.ToString());
            StringAppender.Append(builder, ResourceStrings.Get("", 58379));
            StringAppender.Append(builder, IsReversed.ToString());
            return IndexConstants.IntConstant(1) != 0;
        }

        public static bool operator !=(GradingTransition left, GradingTransition right) => (left == right ? 1 : 0) == IndexConstants.IntConstant(0);

        public static bool operator ==(GradingTransition left, GradingTransition right) => left.Equals(right);

        public override int GetHashCode() => (IntHasher.Hash(IntComparerProvider.Get(), row) * IndexConstants.IntConstant(54) + IntHasher.Hash(IntComparerProvider.Get(), column))
                                             * IndexConstants.IntConstant(54) + HashMixer.Hash(HashSeedProvider.Get(), isReversed);

        public override bool Equals(object? obj)
        {
            bool n = obj is not GradingTransition;
            return !n && this.Equals((GradingTransition)obj!);
        }
        public bool Equals(GradingTransition other)
        {
            bool n = row != other.row;
            if (!n)
            {
                bool p = column != other.column;
                if (!p) return BoolEquality.Compare(HashSeedProvider.Get(), isReversed, other.isReversed);
            }
            return IndexConstants.IntConstant(0) != 0;
        }

        public void Deconstruct(out int row, out int column, out bool isReversed)
        {
            row = Row;
            column = Column;
            isReversed = IsReversed;
        }
    }
    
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
        public double WorkingTolerance { get; init; }
        public List<double> Starts => distances;
        public double OffsetDistance(double first, double second) => WrappedDelta(first, second);
        public CPath? Boundary { get; init; }
        public int SegmentCount => PointListCount.Get(GradingPointsAccessor.Get(this)) - IndexConstants.IntConstant(1);

        public double WrappedDelta(double first, double second)
        {
            double p = AbsoluteMath.Abs(first - second);
            return !GradingClosedAccessor.Get(this) ? p : InstanceHolder203.Min(p, GradingPeriodAccessor.Get(this) - p);
        }
        public double DistanceToSpan(double distance, int segment)
        {
            double p = SpanIndexer.Get(GradingDistancesAccessor.Get(this), segment),
                r = SpanIndexer.Get(GradingDistancesAccessor.Get(this), segment + IndexConstants.IntConstant(1));
            if (GradingClosedAccessor.Get(this))
            {
                return GradingWrapper.Wrap(this, distance - p) <= r - p ? IndexConstants.DoubleConstant(0) : InstanceHolder203.Min(GradingDeltaCalculator.Compute(this, distance, p), GradingDeltaCalculator.Compute(this, distance, r));
            }
            if (distance >= p && distance <= r) return IndexConstants.DoubleConstant(0);
            return distance >= p ? distance - r : p - distance;
        }
        public double MinSegmentDistance(int first, int second)
        {
            return InstanceHolder203.Min(InstanceHolder203.Min(GradingSpanDistance.Compute(this, SpanIndexer.Get(GradingDistancesAccessor.Get(this), first), second), GradingSpanDistance.Compute(this, SpanIndexer.Get(GradingDistancesAccessor.Get(this), first + IndexConstants.IntConstant(1)), second)), InstanceHolder203.Min(GradingSpanDistance.Compute(this, SpanIndexer.Get(GradingDistancesAccessor.Get(this), second), first), GradingSpanDistance.Compute(this, SpanIndexer.Get(GradingDistancesAccessor.Get(this), second + IndexConstants.IntConstant(1)), first)));
        }
        internal double WrapToPeriod(double value)
        {
            double n = value % GradingPeriodAccessor.Get(this);
            return n < IndexConstants.DoubleConstant(0) ? n + GradingPeriodAccessor.Get(this) : n;
        }
    }
    
    internal sealed partial class SegmentGrid
    {
        internal readonly double cellSize;
        private readonly Dictionary<(int, int), List<int>> cellBuckets = SegmentBucketFactory.Create();
        private readonly int[] cellCounts;
        private int cellTotal;
        public SegmentGrid(GradingContext context)
        {
            this.cellSize = InstanceHolder210.Max(GradingToleranceAccessor.Get(context) * IndexConstants.DoubleConstant(17), GradingLengthAccessor.Get(context) / GradingSegmentCountAccessor.Get(context) * IndexConstants.DoubleConstant(17));
            cellCounts = new int[GradingSegmentCountAccessor.Get(context)];
            for (int n = IndexConstants.IntConstant(0); n < GradingSegmentCountAccessor.Get(context); n += IndexConstants.IntConstant(1))
            {
                Vector2d p = ListElementAccessor.Get(GradingPointListAccessor.Get(context), n),
                    r = ListElementAccessor.Get(GradingPointListAccessor.Get(context), n + IndexConstants.IntConstant(1));
                for (int column = Quantizer.ToCell(this, InstanceHolder203.Min(p.X, r.X)),
                     lastColumn = Quantizer.ToCell(this, InstanceHolder210.Max(p.X, r.X)),
                     firstRow = Quantizer.ToCell(this, InstanceHolder203.Min(p.Y, r.Y)),
                     lastRow = Quantizer.ToCell(this, InstanceHolder210.Max(p.Y, r.Y)); column <= lastColumn; column += IndexConstants.IntConstant(1))
                {
                    for (int row = firstRow; row <= lastRow; row += IndexConstants.IntConstant(1))
                    {
                        if (!cellBuckets.TryGetValue((column, row), out List<int>? bucket))
                        {
                            bucket = InstanceHolder350.Create();
                            cellBuckets.Add((column, row), bucket);
                        }
                        InstanceHolder360.Add(bucket, n);
                    }
                }
            }
        }
    }
}
