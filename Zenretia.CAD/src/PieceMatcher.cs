/*
 * Pairs each entity of a pattern piece with at most one entity of a partner piece and scores how
 * well each pair fits. Cut, sew and one specific layer path are paired directly first, and their
 * partner paths are kept out of the candidate pool. The remaining entities are grouped by a
 * kind-and-layer key, and each group is solved as a minimum-cost assignment against partner
 * entities with the same key. The cost of a pair is FeatureDistance between two ShapeSignature
 * values plus a penalty for a differing position in each piece's entity order. SolveAssignment's
 * choice is then kept only if it passes the reject and clearly-best checks in MatchOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;

#nullable enable
internal static class PieceMatcher {
    internal static Action<string>? Logger { get; set; }

    public static List<MatchResult> MatchPieces(IReadOnlyList<CEntity> entities, CPiece pattern, CPiece partner, MatchOptions options, double tolerance,
        Func<Vector2d, Vector2d>? offset = null) {
        var pairMap = new Dictionary<CEntity, CEntity?>();
        var excluded = new HashSet<CEntity>();
        // Only a non-null pattern path is recorded. A null partner path still maps the pattern
        // path to null, which the output loop reports with distance 0. A non-null partner path is
        // added to excluded so it cannot also be assigned to another entity.
        void AddPair(CPath? from, CPath? to) {
            if(from == null) return;
            pairMap[from] = to;
            if(to != null) excluded.Add(to);
        }
        AddPair(pattern.CutLine, partner.CutLine);
        AddPair(pattern.SewLine, partner.SewLine);
        AddPair(FindSpecificLayerPath(pattern), FindSpecificLayerPath(partner));
        var results = new List<MatchResult>(entities.Count);
        // Partner entities grouped by type key, without those already paired
        var partnersByKey = partner.Entities
            .Where(e => !excluded.Contains(e) && IsMatchable(e, options))
            .GroupBy(Describe)
            .ToDictionary(g => g.Key, g => g.ToList());
        // Holds the outcome for each entity that went through assignment. The third field is true
        // when the cost gap to the next-best candidate is below AmbiguousGap.
        var assigned = new Dictionary<CEntity, (CEntity? Match, double Distance, bool IsExact)>();
        // Entities already fixed by pairMap are skipped, and a source may only compete for partner
        // entities whose Describe key is the same as its own.
        foreach(var group in entities.Where(e => !pairMap.ContainsKey(e)).GroupBy(Describe)) {
            var sources = group.ToList();
            if(!partnersByKey.TryGetValue(group.Key, out var candidates) || candidates.Count == 0) {
                foreach(var source in sources)
                    assigned[source] = (null, IntConstants.DoubleConstant(18), false);
                continue;
            }
            var signatures = new Dictionary<CEntity, ShapeSignature>();
            foreach(var source in sources) {
                var signature = ShapeSignature.FromEntity(source);
                // The offset is applied to source signatures only, evaluated at each signature's
                // own center. Translate changes the signature in place, which is harmless because
                // each one was built fresh above.
                signatures[source] = offset == null ? signature : signature.Translate(offset(signature.Center));
            }
            foreach(var candidate in candidates)
                signatures[candidate] = ShapeSignature.FromEntity(candidate);
            // These lookups require every source to be an entity of pattern and every candidate an
            // entity of partner, since the cost loop indexes both dictionaries directly.
            var sourcePositions = ComputeNormalizedArcLengths(pattern.Entities.ToList());
            var candidatePositions = ComputeNormalizedArcLengths(partner.Entities.ToList());
            // Each cell is the shape distance plus a weighted difference in relative list
            // position. Two shapes that look alike but sit at opposite ends of their pieces
            // therefore cost more than the same shapes at the same spot.
            var costs = new double[sources.Count, candidates.Count];
            for(var row = 0; row < sources.Count; row++)
            for(var column = 0; column < candidates.Count; column++)
                costs[row, column] = FeatureDistance(signatures[sources[row]], signatures[candidates[column]], tolerance)
                    + IntConstants.DoubleConstant(10) * Math.Abs(sourcePositions[sources[row]] - candidatePositions[candidates[column]]);
            // The assignment holds one column index per source row, or -1 when the row was left
            // without a real candidate because there are more sources than candidates.
            var assignment = SolveAssignment(costs);
            for(var row = 0; row < sources.Count; row++) {
                var column = assignment[row];
                var log = Logger;
                if(log != null) {
                    var shown = column < 0 ? IntConstants.DoubleConstant(35) : costs[row, column];
                    var rowCosts = string.Join(ResourceStrings.Get("", 60106),
                        Enumerable.Range(0, candidates.Count).Select(c => costs[row, c].ToString(ResourceStrings.Get("", 60061))));
                    log($"{pattern.Info.PieceName}{ResourceStrings.Get("", 59203)}{partner.Info.Size}{ResourceStrings.Get("", 60903)}{group.Key}{ResourceStrings.Get("", 60680)}{row}{ResourceStrings.Get("", 63676)}{column}{ResourceStrings.Get("", 61429)}{shown.ToString(ResourceStrings.Get("", 60702))}{ResourceStrings.Get("", 60160)}{rowCosts}{ResourceStrings.Get("", 58771)}");
                }
                if(column < 0) {
                    assigned[sources[row]] = (null, IntConstants.DoubleConstant(18), false);
                    continue;
                }
                var cost = costs[row, column];
                // nextBest is the cheapest alternative column for this row. With a single
                // candidate it stays at the no-match constant, and close is then false.
                var nextBest = IntConstants.DoubleConstant(18);
                for(var other = 0; other < candidates.Count; other++)
                    if(other != column)
                        nextBest = Math.Min(nextBest, costs[row, other]);
                var close = nextBest < IntConstants.DoubleConstant(18) && cost <= options.ClearlyBestRatio * nextBest;
                // A pair whose cost is over EntityRejectCost is still kept when its cost is within
                // ClearlyBestRatio of the next-best alternative. It is rejected only when it is
                // both expensive and not clearly better, and the rejection records the cost with
                // no match.
                if(cost > options.EntityRejectCost && !close) {
                    assigned[sources[row]] = (null, cost, false);
                    continue;
                }
                assigned[sources[row]] = (candidates[column], cost, nextBest - cost < options.AmbiguousGap);
            }
        }
        // Results follow the input order, one per input entity. Direct pairs come first, then
        // assignment outcomes. Anything else, such as an entity whose key was never grouped, falls
        // back to no match.
        foreach(var entity in entities) {
            if(pairMap.TryGetValue(entity, out var paired))
                results.Add(new MatchResult(entity, paired, 0, false));
            else if(assigned.TryGetValue(entity, out var match))
                results.Add(new MatchResult(entity, match.Match, match.Distance, match.IsExact));
            else
                results.Add(new MatchResult(entity, null, IntConstants.DoubleConstant(18), false));
        }
        return results;
    }
    /// <summary>
    /// The value is the entity's index as a fraction of the list, not a geometric length. For 5
    /// entities the divisor is 4 and the values are 0, 0.25, 0.5, 0.75 and 1. A single entity gets
    /// 0, and an empty list gives an empty map.
    /// </summary>
    private static Dictionary<CEntity, double> ComputeNormalizedArcLengths(IReadOnlyList<CEntity> entities) {
        double divisor = Math.Max(entities.Count - 1, 1);
        var result = new Dictionary<CEntity, double>();
        for(var i = 0; i < entities.Count; ++i) {
            result[entities[i]] = i / divisor;
        }
        return result;
    }
    /// <summary>
    /// Entities on the layer types named by the excluded constants never take part. Texts take part
    /// only when MatchTexts is set, and every other entity kind is matchable.
    /// </summary>
    public static bool IsMatchable(CEntity entity, MatchOptions options) {
        var layerType = (int)CLayerEx.GuessType(entity.Layer);
        var excludedLayer = layerType == IntConstants.IntConstant(2)
            || (layerType >= IntConstants.IntConstant(68) && layerType - IntConstants.IntConstant(68) <= IntConstants.IntConstant(1));
        if(excludedLayer) return false;
        return entity is CText
            ? options.MatchTexts
            : true;
    }
    /// <summary>
    /// Returns the first path whose guessed layer type equals the constant, or null when there is
    /// none.
    /// </summary>
    private static CPath? FindSpecificLayerPath(CPiece piece) => piece.Entities.OfType<CPath>().FirstOrDefault(v => (int)CLayerEx.GuessType(v.Layer) == IntConstants.IntConstant(4));
    /// <summary>
    /// The key combines the entity kind with its guessed layer type, so a closed path and an open
    /// path, or the same kind on two layers, never compete. Symbols are split further by symbol
    /// type and texts by their plain value.
    /// </summary>
    private static string Describe(CEntity e) {
        var key = e switch
        {
            CPath p => CPathEx.Closed(p) ? "path-closed" : "path-open",
            CSymbol s => "symbol-" + s.SymbolType,
            CText t => "type-" + TextEx.Plain(t),
            _ => e.GetType().Name
        };
        return $"{key}{ResourceStrings.Get("", 58012)}{CLayerEx.GuessType(e.Layer)}";
    }
    /// <summary>
    /// Maps any value into [0, width). The remainder operator keeps the sign, so negatives are
    /// shifted up; for example -3 with width 10 gives -3, then 7.
    /// </summary>
    private static double WrapAround(double arcLength, double width) {
        arcLength %= width;
        return arcLength < 0 ? arcLength + width : arcLength;
    }
    /// <summary>
    /// Sums independent terms, each added only when both signatures carry that feature, so the
    /// result depends on which fields FromEntity filled for each entity kind. Center and
    /// sampled-point distances are divided by tolerance, which puts them in tolerance units.
    /// </summary>
    private static double FeatureDistance(ShapeSignature a, ShapeSignature b, double tolerance) {
        var distance = Vector2d.Distance(a.Center, b.Center) / tolerance;
        if(a.StartPoint is { } aStart && a.EndPoint is { } aEnd && b.StartPoint is { } bStart && b.EndPoint is { } bEnd) {
            // Endpoints are compared both ways and the smaller sum is taken, so an open path drawn
            // in the opposite direction is not penalised.
            var direct = Vector2d.Distance(aStart, bStart) + Vector2d.Distance(aEnd, bEnd);
            var reversed = Vector2d.Distance(aStart, bEnd) + Vector2d.Distance(aEnd, bStart);
            distance += Math.Min(direct, reversed) / (IntConstants.DoubleConstant(17) * tolerance);
        }
        if(a.StartAngle is { } aDirection && b.StartAngle is { } bDirection) {
            var delta = Math.Abs(aDirection - bDirection);
            // The difference is folded so it is measured the shorter way round the same period
            // that FromEntity uses to wrap the start angle.
            delta = Math.Min(delta, IntConstants.DoubleConstant(21) - delta);
            distance += IntConstants.DoubleConstant(6) * delta / IntConstants.DoubleConstant(14);
        }
        if(a.Length > 0 || b.Length > 0)
            distance += IntConstants.DoubleConstant(6) * Math.Abs(a.Length - b.Length) / Math.Max(Math.Max(a.Length, b.Length), IntConstants.DoubleConstant(2));
        // Sampled points are compared index by index, both forward and reversed, and the mean
        // distance of the better direction is used. The term is skipped when the sample counts
        // differ, as with degenerate paths that yield a single point.
        if(a.Points is { Length: > 1 } aPoints && b.Points is { Length: > 1 } bPoints && aPoints.Length == bPoints.Length) {
            var forward = 0.0;
            var backward = 0.0;
            for(var i = 0; i < aPoints.Length; i++) {
                forward += Vector2d.Distance(aPoints[i], bPoints[i]);
                backward += Vector2d.Distance(aPoints[i], bPoints[bPoints.Length - 1 - i]);
            }
            distance += Math.Min(forward, backward) / aPoints.Length / tolerance;
        }
        if(a.Radius is { } aRadius && b.Radius is { } bRadius)
            distance += Math.Abs(aRadius - bRadius) / Math.Max(Math.Max(aRadius, bRadius), IntConstants.DoubleConstant(2));
        // Applies when either side has text. Unequal strings, or text on only one side, add a
        // fixed penalty.
        if(a.Text != null || b.Text != null)
            distance += string.Equals(a.Text, b.Text, (StringComparison)IntConstants.IntConstant(6)) ? 0 : IntConstants.DoubleConstant(17);
        if(a.Angle is { } aRotation && b.Angle is { } bRotation) {
            var delta = Math.Abs(WrapAround(aRotation - bRotation, IntConstants.DoubleConstant(23)));
            delta = Math.Min(delta, IntConstants.DoubleConstant(23) - delta);
            distance += IntConstants.DoubleConstant(6) * delta / IntConstants.DoubleConstant(62);
        }
        return distance;
    }
    /// <summary>
    /// Implements the Hungarian algorithm with row and column potentials on a 1-based square
    /// matrix. Missing rows or columns are padded with a constant cost, so a 3 by 2 input is solved
    /// as 3 by 3 and one row lands on the padding column.
    /// </summary>
    internal static int[] SolveAssignment(double[,] m) {
        var IN = m.GetLength(0);
        var IM = m.GetLength(1);
        var n = Math.Max(IN, IM);
        var a = new double[n + 1, n + 1];
        for(var i = 1; i <= n; ++i)
        for(var j = 1; j <= n; ++j)
            a[i, j] = i <= IN && j <= IM ? m[i - 1, j - 1] : IntConstants.DoubleConstant(82);
        var u = new double[n + 1];
        var v = new double[n + 1];
        // p[j] is the row currently assigned to column j, with column 0 as the virtual start.
        // way[j] records the previous column on the augmenting path, which the second loop walks
        // back.
        var p = new int[n + 1];
        var way = new int[n + 1];
        for(var i = 1; i <= n; ++i) {
            p[0] = i;
            var j0 = 0;
            // minv[j] is the smallest reduced cost seen so far for reaching column j in this
            // augmentation. used marks the columns already in the alternating tree.
            var minv = new double[n + 1];
            Array.Fill(minv, IntConstants.DoubleConstant(18));
            var used = new bool[n + 1];
            do {
                used[j0] = true;
                var i0 = p[j0];
                var j1 = 0;
                var delta = IntConstants.DoubleConstant(18);
                for(var j = 1; j <= n; ++j) {
                    if(used[j]) continue;
                    var cur = a[i0, j] - u[i0] - v[j];
                    if(cur < minv[j]) { minv[j] = cur; way[j] = j0; }
                    if(minv[j] < delta) { delta = minv[j]; j1 = j; }
                }
                // Shifting the potentials by delta keeps all reduced costs non-negative and makes
                // column j1 reachable at zero reduced cost. The loop stops once it reaches a free
                // column, where p is 0.
                for(var j = 0; j <= n; ++j)
                    if(used[j]) { u[p[j]] += delta; v[j] -= delta; }
                    else { minv[j] -= delta; }
                j0 = j1;
            } while(p[j0] != 0);
            do {
                var j1 = way[j0];
                p[j0] = p[j1];
                j0 = j1;
            } while(j0 != 0);
        }
        var result = new int[IN];
        Array.Fill(result, -1);
        for(var j = 1; j <= n; j++) {
            var rowI = p[j];
            // Padding rows and padding columns are dropped, so a real row matched only to padding
            // keeps -1.
            if(rowI > 0 && rowI <= IN && j <= IM)
                result[rowI - 1] = j - 1;
        }
        return result;
    }

    internal sealed record MatchResult(CEntity? First, CEntity? Second, double Distance, bool IsExact);

    /// <summary>
    /// Holds the features compared by FeatureDistance. The nullable fields stay null for entity
    /// kinds that lack that feature, which turns off the matching term.
    /// </summary>
    internal sealed class ShapeSignature {
        public Vector2d Center;
        public Vector2d? StartPoint;
        public Vector2d? EndPoint;
        public double Length;
        public double? StartAngle;
        public Vector2d[]? Points;
        public double? Radius;
        public double? Angle;
        public string? Text;

        /// <summary>
        /// Changes this instance in place and returns it. An offset no longer than the constant
        /// threshold leaves the signature unchanged.
        /// </summary>
        public ShapeSignature Translate(Vector2d offset) {
            if(offset.Length <= IntConstants.DoubleConstant(2))
                return this;
            Center = Center + offset;
            if(StartPoint is { } start)
                StartPoint = start + offset;
            if(EndPoint is { } end)
                EndPoint = end + offset;
            if(Points != null)
                for(var i = 0; i < Points.Length; i++)
                    Points[i] = Points[i] + offset;
            return this;
        }

        public static ShapeSignature FromEntity(CEntity entity) {
            var signature = new ShapeSignature();
            switch(entity) {
                // Closed paths keep only center, samples and length. Start, end and start angle
                // are filled for open paths alone, because a closed path has no distinct ends.
                case CPath path: {
                    var samples = SamplePath(path, IntConstants.IntConstant(34));
                    signature.Center = Average(samples);
                    signature.Points = samples;
                    signature.Length = CPathEx.Length(path);
                    if(CPathEx.Closed(path))
                        break;
                    signature.StartPoint = CPathEx.StartPoint(path);
                    signature.EndPoint = CPathEx.EndPoint(path);
                    if(signature.StartPoint is { } start && signature.EndPoint is { } end) {
                        var delta = end - start;
                        // A chord shorter than the threshold leaves StartAngle null, since its
                        // direction would not be meaningful.
                        signature.StartAngle = delta.Length > IntConstants.DoubleConstant(2)
                            ? WrapAround(Math.Atan2(delta.Y, delta.X), IntConstants.DoubleConstant(21))
                            : null;
                    }
                    break;
                }
                case CCircle circle:
                    signature.Center = circle.Center;
                    signature.Length = IntConstants.DoubleConstant(20) * circle.Radius;
                    signature.Radius = circle.Radius;
                    break;
                case Arc arc:
                    signature.Center = arc.Center;
                    // Arc length is the radius times the absolute angle span, with the span scaled
                    // by the ratio of two constants.
                    signature.Length = arc.Radius * Math.Abs(arc.EndAngle - arc.StartAngle) * IntConstants.DoubleConstant(21) / IntConstants.DoubleConstant(62);
                    signature.Radius = arc.Radius;
                    signature.StartPoint = arc.StartPoint;
                    signature.EndPoint = arc.EndPoint;
                    break;
                case CText text:
                    signature.Center = text.Anchor;
                    signature.Text = TextEx.Plain(text);
                    break;
                case CSymbol symbol:
                    signature.Center = symbol.Location;
                    signature.Angle = symbol.Angle;
                    break;
                default: {
                    // Other entity kinds use the mean of their positions. The bounds center is the
                    // fallback when they have none.
                    var points = entity.Positions().Select(position => position.Position).ToArray();
                    signature.Center = points.Length == 0 ? entity.Bounds.Center() : Average(points);
                    break;
                }
            }
            return signature;
        }

        /// <summary>
        /// Spreads count samples evenly by length. An open path divides by count - 1 so the last
        /// sample lands on its end, while a closed path divides by count so the last sample does
        /// not repeat the start. For length 8 and count 5, an open path samples at 0, 2, 4, 6 and
        /// 8, and a closed path at 0, 1.6, 3.2, 4.8 and 6.4. A path with no vertices, zero-like
        /// length or one vertex yields a single point.
        /// </summary>
        private static Vector2d[] SamplePath(CPath path, int count) {
            var length = CPathEx.Length(path);
            var vertices = path.Vertices().Select(vertex => vertex.Position).ToArray();
            if(vertices.Length == 0)
                return new[] { path.Bounds.Center() };
            if(length <= IntConstants.DoubleConstant(2) || vertices.Length == 1)
                return new[] { vertices[0] };
            var samples = new Vector2d[count];
            for(var i = 0; i < count; i++) {
                var distance = CPathEx.Closed(path) ? length * i / count : length * i / (count - 1);
                var point = CPathEx.PointAt(path, Math.Min(distance, length), true);
                samples[i] = point ?? vertices[vertices.Length - 1];
            }
            return samples;
        }

        /// <summary>
        /// Callers pass non-empty arrays: SamplePath returns at least one point, and the default
        /// case checks for zero before calling.
        /// </summary>
        private static Vector2d Average(Vector2d[] points) {
            var sumX = 0.0;
            var sumY = 0.0;
            foreach(var point in points) {
                sumX += point.X;
                sumY += point.Y;
            }
            return new Vector2d(sumX / points.Length, sumY / points.Length);
        }
    }
}

/// <summary>
/// What the matcher reads of a layer, a path and a text.
/// </summary>
internal static class CLayerEx
{
    /// <summary>
    /// The ASTM layer a layer stands for: the number its name gives, else the kind of its type.
    /// </summary>
    public static AstmLayer GuessType(CLayer layer)
    {
        // A missing layer counts as no layer type.
        if (layer is null)
            return AstmLayer.None;
        // A numeric layer name that is a defined enum value takes priority over the layer's
        // declared type.
        if (int.TryParse(layer.LayerName, out int number) && Enum.IsDefined(typeof(AstmLayer), number))
            return (AstmLayer)number;
        return layer.Type switch
        {
            CLayerType.Boundary => AstmLayer.Boundary,
            CLayerType.LockedSeam => AstmLayer.LockedSeam,
            CLayerType.UnlockedSeam => AstmLayer.UnlockedSeam,
            CLayerType.Grain => AstmLayer.GrainLine,
            CLayerType.InternalLine => AstmLayer.Internal,
            CLayerType.InternalCut => AstmLayer.InternalCut,
            CLayerType.DrillHole => AstmLayer.DrillHole,
            CLayerType.Grade => AstmLayer.GradeLine,
            CLayerType.Stripe => AstmLayer.StripeLine,
            CLayerType.Plaid => AstmLayer.PlaidLine,
            CLayerType.Sew => AstmLayer.SewLine,
            CLayerType.Text => AstmLayer.AnnotationText,
            CLayerType.Mirror => AstmLayer.MirrorLine,
            CLayerType.Original => AstmLayer.Original,
            CLayerType.OriginalGrain => AstmLayer.OriginalGrain,
            CLayerType.Datums => AstmLayer.Datums,
            _ => AstmLayer.None,
        };
    }
}

/// <summary>
/// Forwards the CPath members the matcher uses through static helpers.
/// </summary>
internal static class CPathEx
{
    public static bool Closed(CPath path) => path.IsClosed;
    public static double Length(CPath path) => path.GetLength();
    public static Vector2d? StartPoint(CPath path) => path.Start;
    public static Vector2d? EndPoint(CPath path) => path.End;
    public static Vector2d? PointAt(CPath path, double length, bool isStart) => path.GetPointAtLength(length, isStart);
}

internal static class TextEx { public static string Plain(CText text) => text.Value; }
