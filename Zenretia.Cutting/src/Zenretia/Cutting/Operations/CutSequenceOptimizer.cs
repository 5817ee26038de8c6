/*
 * Assigns cutting order to the pieces of a CutRoot by rewriting their 1-based sequence numbers: at
 * random, in enumeration order, or by a greedy walk followed by local swap passes. Each piece's
 * position comes from CutCache.GetCachedDataOf as a Vector2d, and every cost is a sum of squared
 * lengths. OptimizeAll runs the greedy walk first, which also rearranges the piece slots in
 * root.Items. It then runs two passes that read the sequence back and reorder short runs of
 * consecutive pieces when that shortens the path.
 */
using Zenretia.Cutting.Painting;
using Zenretia.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Zenretia.Cutting.Operations;
public class CutSequenceOptimizer {
    /// <summary>
    /// Fisher–Yates shuffle over the pieces taken in their current sequence order, then renumbered
    /// 1..n.
    /// </summary>
    public static void Shuffle(CutRoot root) {
        var list = root.Pieces().OrderBy(x => x.Sequence()).ToList();
        for (var i = (list.Count - 1); i > 0; i -= 1) {
            // The upper bound is exclusive, so i + 1 lets an element stay in place.
            var max = Random.Shared.Next(0, i + 1);
            var x = list[i];
            list[i] = list[max];
            list[max] = x;
        }
        for (var i = 0; i < list.Count; i += 1) {
            list[i].SetSequence(i + 1);
        }
    }

    /// <summary>
    /// Scales horizontal offsets in GetLeftDist: with the default 11 the factor is 13 toward the
    /// right and -108 toward the left, and squaring drops the sign.
    /// </summary>
    public double LengthPanelty {
        get; set;
    } = 11;

    /// <summary>
    /// Default weight for choosing the left candidate over the right one in FindBestCandidate.
    /// </summary>
    public double LeftFactor {
        get; set;
    } = 12;

    public double TriangleFactor {
        get; set;
    } = 12;

    /// <summary>
    /// The order matters: the swap passes start from the sequence numbers ReorderSequence writes.
    /// </summary>
    public void OptimizeAll(CutRoot root, CutCache cache) {
        ReorderSequence(root, cache);
        SwapOrder4(root, cache);
        SwapOrder5(root, cache);
    }

    /// <summary>
    /// Numbers the pieces in the order root.Pieces() yields them.
    /// </summary>
    public static void Reset(CutRoot root) {
        var list = root.Pieces().ToList();
        ReorderSequence2(root, list);
    }

    private static void ReorderSequence2(CutRoot root, List<CutPiece> pieces) {
        for (var i = 0; i < pieces.Count; i += 1) {
            pieces[i].SetSequence(i + 1);
        }
    }

    /// <summary>
    /// Writes the pieces, in list order, into the root.Items slots that currently hold a CutPiece,
    /// leaving other items at their indexes; pieces must not outnumber those slots.
    /// </summary>
    private static void ReorderSequence3(CutRoot root, List<CutPiece> pieces) {
        var list = new List<int>();
        for (var i = 0; i < root.Items.Count; i += 1) {
            var raw = root.Items[i];
            if (raw is CutPiece) {
                list.Add(i);
            }
        }
        for (var i = 0; i < pieces.Count; i += 1) {
            root.Items[list[i]] = pieces[i];
        }
    }

    public void ReorderSequence(CutRoot root, CutCache cache) {
        var list = EnumerateOrderedPieces(root).ToList();
        ReorderSequence2(root, list);
        ReorderSequence3(root, list);

        // Greedy walk: starts at the piece nearest the origin, then repeatedly picks the best
        // remaining piece relative to the last one chosen.
        IEnumerable<CutPiece> EnumerateOrderedPieces(CutRoot source) {
            var remaining = source.Pieces().ToList();
            if (remaining.Count == 0) {
                yield break;
            }
            // OrderBy is stable, so on equal distances the earliest piece from Pieces() wins.
            var first = remaining.OrderBy(GetDistanceFromOrigin).First();
            yield return first;
            var position = cache.GetCachedDataOf(first);
            remaining.Remove(first);
            while (remaining.Count > 0) {
                var next = FindBestCandidate(remaining, position);
                yield return next;
                position = cache.GetCachedDataOf(next);
                remaining.Remove(next);
            }
        }

        double GetDistanceFromOrigin(CutPiece piece) {
            var vector2d = cache.GetCachedDataOf(piece);
            return vector2d.Length;
        }

        CutPiece? FindBestCandidate(IList<CutPiece> pieces, Vector2d anchor) {
            CutPiece? result;
            var first = pieces.Where(x => cache.GetCachedDataOf(x).X <= anchor.X).OrderBy(x => GetLeftDist(anchor, cache.GetCachedDataOf(x))).FirstOrDefault();
            var first2 = pieces.Where(x => cache.GetCachedDataOf(x).X > anchor.X).OrderBy(x => GetLeftDist(anchor, cache.GetCachedDataOf(x))).FirstOrDefault();
            if (first == first2) {
                result = first;
            } else if (first != null && first2 == null) {
                result = first;
            } else if (first == null) {
                result = first2;
            } else {
                // Worked example with LeftFactor 12: anchor (0,0), left (-3,0), right (1,0) gives
                // val 9, val2 1, val3 16. Since 9 < (1 + 16) * 12, the left piece is taken even
                // though the right one is nearer.
                var vector2d2 = cache.GetCachedDataOf(first);
                var vector2d3 = cache.GetCachedDataOf(first2);
                var val = (vector2d2 - anchor).LengthSquared();
                var val2 = (vector2d3 - anchor).LengthSquared();
                var val3 = (vector2d3 - vector2d2).LengthSquared();
                if (val < val2) {
                    result = first;
                } else if (val < (val2 + val3) * LeftFactor) {
                    result = first;
                } else if (val * TriangleFactor < val2) {
                    result = first;
                } else {
                    result = first2;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Example: a unit offset to the right costs 13² = 169, while a unit offset to the left costs
    /// 108² = 11664. Vertical offsets are scaled by 2 either way, and an equal X uses the leftward
    /// factor.
    /// </summary>
    private double GetLeftDist(Vector2d current, Vector2d other) {
        Vector2d vector2d;
        if (current.X < other.X) {
            vector2d = (other - current) * new Vector2d(2 + LengthPanelty, 2);
            return vector2d.LengthSquared();
        }
        vector2d = (other - current) * new Vector2d(2 - LengthPanelty * 10, 2);
        return vector2d.LengthSquared();
    }

    /// <summary>
    /// Sum of squared lengths of the two legs current→cut→other.
    /// </summary>
    private static double GetDist(Vector2d current, Vector2d cut, Vector2d other) {
        var delta = cut - current;
        var val = delta.LengthSquared();
        delta = other - cut;
        return val + delta.LengthSquared();
    }

    /// <summary>
    /// Sum of squared leg lengths along current→cut→other→other2.
    /// </summary>
    private static double GetTriDist(CutCache cache, CutPiece current, CutPiece cut, CutPiece other, CutPiece other2) {
        var value = cache.GetCachedDataOf(current);
        var value2 = cache.GetCachedDataOf(cut);
        var delta = value - value2;
        var val = delta.LengthSquared();
        value = cache.GetCachedDataOf(cut);
        value2 = cache.GetCachedDataOf(other);
        delta = value - value2;
        var val2 = val + delta.LengthSquared();
        value = cache.GetCachedDataOf(other);
        value2 = cache.GetCachedDataOf(other2);
        delta = value - value2;
        return val2 + delta.LengthSquared();
    }

    /// <summary>
    /// As GetTriDist, with one more leg to other3.
    /// </summary>
    private static double GetQuadDist(CutCache cache, CutPiece current, CutPiece cut, CutPiece other, CutPiece other2, CutPiece other3) {
        var value = cache.GetCachedDataOf(current);
        var value2 = cache.GetCachedDataOf(cut);
        var delta = value - value2;
        var val = delta.LengthSquared();
        value = cache.GetCachedDataOf(cut);
        value2 = cache.GetCachedDataOf(other);
        delta = value - value2;
        var val2 = val + delta.LengthSquared();
        value = cache.GetCachedDataOf(other);
        value2 = cache.GetCachedDataOf(other2);
        delta = value - value2;
        var val3 = val2 + delta.LengthSquared();
        value = cache.GetCachedDataOf(other2);
        value2 = cache.GetCachedDataOf(other3);
        delta = value - value2;
        return val3 + delta.LengthSquared();
    }

    /// <summary>
    /// Slides a window of four over the sequence with both ends fixed, and swaps the middle two in
    /// the list when that lowers the path cost. Later windows see the swapped order.
    /// </summary>
    public static void SwapOrder4(CutRoot root, CutCache cache) {
        var linq = from x in root.Pieces() orderby x.Sequence() select x;
        var list = linq.ToList();
        for (var i = 0; i < (list.Count - 3); i += 1) {
            var current = list[i];
            var item = list[i + 2];
            var item2 = list[i + 3];
            var triDist = GetTriDist(cache, current, list[i + 1], item, item2);
            var triDist2 = GetTriDist(cache, current, item, list[i + 1], item2);
            // Ties keep the existing order.
            if ((triDist > triDist2) == false) {
                continue;
            }
            (list[i + 1], list[i + 2]) = (item, list[i + 1]);
        }
        for (var i = 0; i < list.Count; i += 1) {
            list[i].SetSequence(i + 1);
        }
    }

    /// <summary>
    /// Slides a window of five with both ends fixed and compares three orders of the middle pieces:
    /// the original, (i+2, i+3, i+1) and (i+3, i+1, i+2). It keeps the cheapest.
    /// </summary>
    public static void SwapOrder5(CutRoot root, CutCache cache) {
        var linq = from x in root.Pieces() orderby x.Sequence() select x;
        var list = linq.ToList();
        for (var i = 0; i < (list.Count - 4); i += 1) {
            var current = list[i];
            var item = list[i + 3];
            var item2 = list[i + 2];
            var item3 = list[i + 1];
            var item4 = list[i + 4];
            var quadDist = GetQuadDist(cache, current, item3, item2, item, item4);
            var quadDist2 = GetQuadDist(cache, current, item2, item, item3, item4);
            var val = GetQuadDist(cache, current, item, item3, item2, item4);
            var val2 = Math.Min(Math.Min(quadDist, quadDist2), val);
            // On a tie with the original order, the first rotation still wins, because it is
            // checked before anything else.
            if (quadDist2 == val2) {
                (list[i + 1], list[i + 2], list[i + 3]) = (item2, item, item3);
            } else if (val == val2) {
                (list[i + 1], list[i + 2], list[i + 3]) = (item, item3, item2);
            }
        }
        // Writes the final list order back as sequence numbers starting at 1.
        for (var i = 0; i < list.Count; i += 1) {
            list[i].SetSequence(i + 1);
        }
    }
}
