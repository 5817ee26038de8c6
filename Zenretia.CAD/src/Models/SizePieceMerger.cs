/*
 * Merges pieces of several sizes into one graded sample piece. Each gradable entity of the sample
 * is paired with its counterpart in every other size, and each point's offset is stored on the
 * sample's positions as a per-size delta. Merge first closes nearly closed seams where allowed and
 * matches the boundary patterns to get a smoothing shift. It skips the group when any size's
 * boundary strays past a threshold, and otherwise counts approximated or empty point matches.
 * Align separately translates a piece so a chosen reference point lands on the sample's. The
 * static PointMatcher is shared by every call that pairs path points.
 */
namespace Zenretia.CAD.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

public static class SizePieceMerger
{
    /// <summary>
    /// Used only by GeneratePointPairs; being static and settable, replacing it affects every later
    /// merge, while the boundary match in Merge builds its own GradingPointMatcher.
    /// </summary>
    static IGradingPointMatcher pointMatcher = new GradingPointMatcher();

    public static IGradingPointMatcher PointMatcher { get => pointMatcher; set => pointMatcher = value; }

    /// <summary>
    /// Mutates the sample's grading and may close paths on the other pieces. It returns Skipped
    /// with a reason, Merged, or MergedWithWarnings when any point was approximated or unmatched.
    /// </summary>
    public static SizeMergeGroup Merge(CPiece sample, IReadOnlyList<CPiece> others, IReadOnlyList<string> sizes, string sampleSize, MatchOptions options)
    {
        ArgumentNullException.ThrowIfNull(sample);
        ArgumentNullException.ThrowIfNull(others);
        ArgumentNullException.ThrowIfNull(options);

        double arcDistance = 0;
        var name = PieceNames.Canonicalize(sample.Name);
        // Counts pieces in the group, the sample plus each other size: three others give 4.
        var numberOfPoints = others.Count + 1;
        var sizeOrder = sizes.ToList();
        var sampleSizeIndex = sizeOrder.IndexOf(sampleSize);
        if (sampleSizeIndex < 0)
            return new SizeMergeGroup(name, SizeMergeStatus.Skipped, SizeMergeSkipReason.SampleSizeMissing, sampleSize, numberOfPoints, 0, 0);

        // Closing runs before any matching, so nearly closed targets are compared as closed paths.
        foreach (var other in others)
            SizeSeamAccessor.ImplicitlyCloseOpenSeamTerminals(sample, other, options.AllowImplicitClosureMerge);

        // The diagonal of the boundary's bounds, floored at 1 so tolerances scaled by it are never
        // zero: bounds of 30 by 40 give 50.
        var pieceSize = Math.Max(GetMaximumPieceSize(sample), 1.0);

        var entities = sample.Entities.Where(entity => TopologyAwareEntityMatcher.IsGradable(entity, options)).ToList();
        ApplySampleGradingPolicy(entities, options);
        var matchByOther = new Dictionary<CPiece, List<PieceMatcher.MatchResult>>();
        var maximumArcDistance = new List<(string Size, double Distance, bool HasMatchingPointCount)>();
        foreach (var other in others)
        {
            Func<Vector2d, Vector2d>? sampleShift = null;
            var samplePattern = sample.Pattern;
            if (samplePattern != null)
            {
                var otherPattern = other.Pattern;
                if (otherPattern == null)
                {
                    // A missing boundary is recorded as double.MaxValue with no count exemption,
                    // so for any finite threshold this size fails the check below and the group is
                    // skipped.
                    maximumArcDistance.Add((PieceNames.Parse(other.Name).Size, double.MaxValue, false));
                    matchByOther[other] = PieceMatcher.MatchPieces(entities, sample, other, options, pieceSize, null);
                    continue;
                }

                var patternMatches = new GradingPointMatcher().MatchWithTolerance(samplePattern, otherPattern, options, out arcDistance, pieceSize);
                // Equal boundary point counts exempt a size from the threshold only when
                // ForceMergeOnEqualGradingCount is set.
                var hasMatchingPointCount = options.ForceMergeOnEqualGradingCount && samplePattern.Positions().Count() == otherPattern.Positions().Count();
                maximumArcDistance.Add((PieceNames.Parse(other.Name).Size, arcDistance, hasMatchingPointCount));
                // Each matched boundary point becomes an anchor holding its displacement;
                // unmatched boundary points are dropped.
                List<(Vector2d, Vector2d)> shifts = patternMatches
                    .Where(match => match.Target.HasValue)
                    .Select(match => (match.Sample.Vector, match.Target.Value - match.Sample.Vector))
                    .ToList();
                // With no anchors the entity match gets a null shift instead of an interpolated
                // one.
                if (shifts.Count > 0)
                    sampleShift = point => ResolveBoundaryDistributionShift(shifts, point);
            }

            matchByOther[other] = PieceMatcher.MatchPieces(entities, sample, other, options, pieceSize, sampleShift);
        }

        // For example, a ratio of 0.05 and a piece size of 50 give 2.5, so a minimum of 3 wins.
        var threshold = Math.Max(options.BoundaryRejectRatio * pieceSize, options.BoundaryRejectMin);
        // This check runs after seam closing and ApplySampleGradingPolicy, so those changes stay
        // even when the group is skipped.
        var failingSizes = maximumArcDistance.Where(item => !item.HasMatchingPointCount && item.Distance > threshold).Select(item => item.Size).ToList();
        if (failingSizes.Count > 0)
            return new SizeMergeGroup(name, SizeMergeStatus.Skipped, SizeMergeSkipReason.TranslationLimit, string.Join(", ", failingSizes), numberOfPoints, 0, 0);

        var approximated = 0;
        var unmatched = 0;
        foreach (var entity in entities)
        {
            List<CPosition> positions;
            if (entity is CText text)
                positions = text.Positions().ToList();
            else
                positions = entity.Positions().ToList();

            if (positions.Count == 0)
                continue;

            // Indexed by point, then by size position in sizeOrder; the sample's slot and slots of
            // unmatched sizes keep their default value.
            var deltas = new Vector2d[positions.Count][];
            for (var i = 0; i < positions.Count; i++)
                deltas[i] = new Vector2d[sizes.Count];

            foreach (var other in others)
            {
                var sizeIndex = sizeOrder.IndexOf(PieceNames.Parse(other.Name).Size);
                // Pieces whose size is not listed, or equals the sample's, add no deltas.
                if (sizeIndex < 0 || sizeIndex == sampleSizeIndex)
                    continue;

                // Relies on MatchPieces returning an entry for every entity, since First throws
                // otherwise; a null Second means no counterpart.
                var target = matchByOther[other].First(match => match.First == entity).Second;
                if (target == null)
                {
                    // A missing counterpart counts once per entity and size, not once per point.
                    unmatched++;
                    continue;
                }

                var pointMatches = GeneratePointPairs(entity, target, positions, options, pieceSize);
                for (var i = 0; i < positions.Count; i++)
                {
                    // The matches are read by index, in step with positions.
                    var match = pointMatches[i];
                    var targetPoint = match.Target;
                    if (targetPoint.HasValue)
                        deltas[i][sizeIndex] = targetPoint.Value - positions[i].Vector;

                    if (match.Source == PointMatchSource.Approximated)
                        approximated++;
                    else if (match.Source == PointMatchSource.Empty)
                        unmatched++;
                }
            }

            // Every position receives a full row of deltas, one per listed size.
            for (var i = 0; i < positions.Count; i++)
                positions[i].SetGRules(sizeOrder, sampleSize, deltas[i]);
        }

        var status = approximated == 0 && unmatched == 0 ? SizeMergeStatus.Merged : SizeMergeStatus.MergedWithWarnings;
        return new SizeMergeGroup(name, status, null, string.Empty, numberOfPoints, approximated, unmatched);
    }

    /// <summary>
    /// Interpolates a displacement from the four anchors nearest the point, weighted by inverse
    /// squared distance. Anchors at distances 4 and 8 with X shifts 1 and 3 give weights 1/16 and
    /// 1/64, so X = (4/64 + 3/64) / (5/64) = 1.4.
    /// </summary>
    private static Vector2d ResolveBoundaryDistributionShift(List<ValueTuple<Vector2d, Vector2d>> pairs, Vector2d point)
    {
        var closest = pairs.OrderBy(pair => Vector2d.Distance(pair.Item1, point)).Take(4).ToList();
        double totalWeight = 0;
        double translationX = 0;
        double translationY = 0;
        foreach (var (otherPosition, shift) in closest)
        {
            var distance = Vector2d.Distance(otherPosition, point);
            // A point within 2 units of an anchor takes that anchor's shift outright, which also
            // avoids dividing by a zero distance.
            if (distance <= 2)
                return shift;

            var weight = 1 / (distance * distance);
            totalWeight += weight;
            translationX += weight * shift.X;
            translationY += weight * shift.Y;
        }

        // An empty anchor list yields no shift.
        return totalWeight > 0 ? new Vector2d(translationX / totalWeight, translationY / totalWeight) : Vector2d.Zero;
    }

    /// <summary>
    /// Tries pairing strategies in order: path to path through PointMatcher, text to text by origin
    /// offset, index pairing when point counts agree, and finally a shift of the bounds centres
    /// marked Approximated. The tolerance passed in is the piece size.
    /// </summary>
    private static IReadOnlyList<PointMatch> GeneratePointPairs(CEntity entity, CEntity other, List<CPosition> sampleSideValues, MatchOptions options, double tolerance)
    {
        double num = 0;
        if (entity is CPath sample && other is CPath o)
        {
            // A matcher other than GradingPointMatcher is called without the tolerance.
            if (PointMatcher is not GradingPointMatcher gradingMatcher)
                return PointMatcher.Match(sample, o, options);

            return gradingMatcher.MatchWithTolerance(sample, o, options, out num, tolerance);
        }

        if (entity is CText textA && other is CText textB)
        {
            var translation = textB.Origin - textA.Origin;
            // Every text point moves by the same origin offset and counts as exact.
            return sampleSideValues.Select(point => new PointMatch(point, point.Vector + translation, PointMatchSource.Exact)).ToList();
        }

        var otherPositions = other.Positions().ToList();
        // Equal counts are paired by index, which assumes both entities list their points in the
        // same order.
        if (otherPositions.Count == sampleSideValues.Count)
            return sampleSideValues.Select((point, index) => new PointMatch(point, otherPositions[index].Vector, PointMatchSource.Exact)).ToList();

        // Moves every point by the offset between the bounds centres, so shape differences between
        // sizes are lost.
        var shiftField = other.GetBounds().Center() - entity.GetBounds().Center();
        return sampleSideValues.Select(point => new PointMatch(point, point.Vector + shiftField, PointMatchSource.Approximated)).ToList();
    }

    /// <summary>
    /// ClearEmptyPaths clears only paths that have no positions, ClearAll clears every gradable
    /// entity, and any other mode leaves grading untouched.
    /// </summary>
    private static void ApplySampleGradingPolicy(List<CEntity> pieceEntities, MatchOptions options)
    {
        var mode = options.SampleGrading;
        if (mode == SampleGradingPolicy.ClearEmptyPaths)
        {
            foreach (var entity in pieceEntities)
            {
                if (entity is CPath && !entity.Positions().Any())
                    entity.ClearGrading();
            }
        }
        else if (mode == SampleGradingPolicy.ClearAll)
        {
            foreach (var entity in pieceEntities)
                entity.ClearGrading();
        }
    }

    /// <summary>
    /// Moves the piece so its reference point meets the sample's. It does nothing for None, when
    /// either point is missing, or when the offset is 2 or shorter: a sample point (10,5) and piece
    /// point (7,1) give (3,4), length 5, so the piece moves.
    /// </summary>
    public static void Align(CPiece sample, CPiece piece, SizeAlignMode mode)
    {
        if (mode == SizeAlignMode.None)
            return;

        var sample2 = GetAlignVector(piece, mode);
        var first = GetAlignVector(sample, mode);
        if (sample2 == null || first == null)
            return;

        var translation = first.Value - sample2.Value;
        if (translation.Length <= 2)
            return;

        foreach (var entity in piece.Entities)
        {
            entity.Translate(translation);
        }
    }

    /// <summary>
    /// Modes without a usable point, and modes not listed, fall back to the boundary's bounds
    /// centre, then to the whole piece's bounds centre, and return null for a piece with no
    /// entities.
    /// </summary>
    private static Vector2d? GetAlignVector(CPiece p, SizeAlignMode mode)
    {
        switch (mode)
        {
            case SizeAlignMode.GrainStart:
                {
                    var source = p.Grainline;
                    var sample2 = source == null ? (Vector2d?)null : source.GetExtremeStart();
                    if (sample2 != null)
                        return sample2.Value;

                    break;
                }

            case SizeAlignMode.BoundaryStart:
                {
                    var path2 = p.Pattern;
                    var vector = path2 == null ? (Vector2d?)null : path2.GetExtremeStart();
                    if (vector != null)
                        return vector.Value;

                    break;
                }

            case SizeAlignMode.GrainMiddle:
                {
                    var source2 = p.Grainline;
                    var sample2 = source2 == null ? (Vector2d?)null : source2.GetMiddle();
                    if (sample2 != null) return sample2.Value;

                    break;
                }
        }
        var path = p.Pattern;
        if (path != null) return path.GetBounds().Center();
        if (p.Entities.Count <= 0) return null;
        return p.GetBounds().Center();
    }

    /// <summary>
    /// Uses the boundary's bounds when the piece has one, else the bounds of the whole piece.
    /// </summary>
    private static double GetMaximumPieceSize(CPiece p)
    {
        var pattern = p.Pattern;
        var bounds = pattern == null ? p.GetBounds() : pattern.GetBounds();
        return Math.Sqrt(bounds.HSize * bounds.HSize + bounds.VSize * bounds.VSize);
    }
}

/// <summary>
/// A piece of one size is named as its piece with the size after the last separator, as in
/// "FRONT-M".
/// </summary>
internal static class PieceNames
{
    private static readonly char[] Separators = ['-', '_', ' '];

    public static (string Name, string Size) Parse(string pieceName)
    {
        var name = (pieceName ?? string.Empty).Trim();
        int index = name.LastIndexOfAny(Separators);
        // Splits at the last separator: "BACK_PANEL L" gives ("BACK_PANEL", "L"), "FRONT" gives
        // ("FRONT", ""), and null gives two empty strings.
        return index < 0 ? (name, string.Empty) : (name[..index].Trim(), name[(index + 1)..].Trim());
    }

    /// <summary>
    /// Drops the size and upper-cases the rest, so "front-m" and "FRONT_XL" both give "FRONT".
    /// </summary>
    public static string Canonicalize(string pieceName) => Parse(pieceName).Name.ToUpperInvariant();
}

internal static class SizeSeamAccessor
{
    /// <summary>
    /// Where allowed, closes the open paths of the piece of another size whose ends meet, as the
    /// sample's closed paths are.
    /// </summary>
    public static void ImplicitlyCloseOpenSeamTerminals(CPiece sample, CPiece other, bool allow)
    {
        if (!allow)
            return;
        foreach (var path in other.Entities.OfType<CPath>())
        {
            // Closes a path only if it is open, both ends exist and lie within the distance limit,
            // and the sample has a closed path on the same layer.
            if (!path.IsClosed && path.Start is Vector2d start && path.End is Vector2d end && Vector2d.Distance(start, end) <= IntConstants.DoubleConstant(25)
                && sample.Entities.OfType<CPath>().Any(p => p.IsClosed && p.Layer == path.Layer))
                path.SetClosed(true);
        }
    }
}

/// <summary>
/// Gradable means matchable by PieceMatcher under the same options.
/// </summary>
internal static class TopologyAwareEntityMatcher { public static bool IsGradable(CEntity entity, MatchOptions options) => PieceMatcher.IsMatchable(entity, options); }
