/*
 * Splits one segment at given points into new segments, either along a straight line or along a
 * chain of Bézier edges, and dispatches equal division to a line or curve routine. Both divide
 * methods drop candidate points that are off the segment or that the tolerance rules reject. They
 * then ask GetEdgeToDividePositions which edge each point falls on and build the pieces. Piece
 * endpoints near the original start or end get that vertex as Result, and this segment is set as
 * each piece's neighbour before ReplaceNeighbors hands the links over. An empty list means no
 * division took place.
 */
using Zenretia.Numerics;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models;

public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform
{
    /// <summary>
    /// 指定点列で分割した線分を獲得する
    /// </summary>
    public List<CSegment> DivideLine(List<Vector2d> positions)
    {
        // Only straight segments are handled here, and every early empty return leaves the segment
        // undivided.
        if (!this.IsLine)
        {
            return [];
        }

        // The original endpoints come from the first edge's start and the last edge's end so the
        // pieces can be tied back to them below.
        var start = this.Edges.First()!.StartVertex;
        var end = this.Edges.Last()!.EndVertex;

        if (start is null || end is null)
        {
            return [];
        }

        var hit = new List<Vector2d>();
        foreach (var position in positions)
        {
            // Points within 0.01 of either endpoint are dropped, since a cut there would leave a
            // zero-length piece.
            if (position.IsNearly(start.ToVector2d(), 0.01))
            {
                continue;
            }

            if (position.IsNearly(end.ToVector2d(), 0.01))
            {
                continue;
            }

            if (this.IsOnPosition(position) is false)
            {
                continue;
            }

            hit.Add(position);
        }

        // 交点なし
        if (hit.Count is 0)
        {
            return [];
        }

        var edgeHits = this.GetEdgeToDividePositions(hit);

        if (edgeHits.Count is 0)
        {
            return [];
        }

        // Only the hits listed for the first edge are used, placed between the two endpoints; a
        // line (0,0)-(10,0) whose only hit is (4,0) gives ps = [(0,0),(4,0),(10,0)] and two
        // pieces.
        List<Vector2d> ps =
        [
            start.ToVector2d(),
            .. edgeHits[this.Edges.First()!],
            end.ToVector2d()
        ];

        // Fewer than three points means no interior cut survived, so the segment stays whole.
        if (ps.Count < 3)
        {
            return [];
        }

        var result = new List<CSegment>();

        for (var i = 0; i < ps.Count - 1; i += 1)
        {
            var e = new CEdge(ps[i], ps[i + 1]);

            // The first piece's start gets the original start as Origin, the last piece's end gets
            // the original end, and each inner joint is flagged IsDivided; with three points, i=1
            // already takes the last-piece branch.
            if (i is 0)
            {
                var a = e.StartVertex;

                if (a is not null)
                {
                    a.Origin = start;
                }
            }
            else if (i == ps.Count - 2)
            {
                if (e.StartVertex is not null)
                {
                    e.StartVertex.IsDivided = true;
                }

                var a = e.EndVertex;

                if (a is not null)
                {
                    a.Origin = end;
                }
            }
            else
            {
                if (e.StartVertex is not null)
                {
                    e.StartVertex.IsDivided = true;
                }
            }

            var s = new CSegment(e);

            var prev = s.Edges.First()!.StartVertex;
            var next = s.Edges.Last()!.EndVertex;

            if (prev is null || next is null)
            {
                continue;
            }

            // Piece endpoints within 0.01 of the original start or end get that vertex as Result,
            // linking the new pieces to the old ends.
            if (prev.ToVector2d().IsNearly(start.ToVector2d(), 0.01))
            {
                prev.Result = start;
            }

            if (next.ToVector2d().IsNearly(end.ToVector2d(), 0.01))
            {
                next.Result = end;
            }

            s.SetNeighbor(this, false);

            result.Add(s);
        }

        // Neighbour links move from this segment to the pieces only after all of them are built.
        this.ReplaceNeighbors(result);

        return result;
    }

    /// <summary>
    /// 指定点列で分割した線分を獲得する
    /// </summary>
    public List<CSegment> DivideCurve(List<Vector2d> positions)
    {
        if (this.IsCurve is false)
        {
            return [];
        }

        var start = this.Edges.First()!.StartVertex;
        var end = this.Edges.Last()!.EndVertex;

        if (start is null || end is null)
        {
            return [];
        }

        var hit = new List<Vector2d>();
        foreach (var position in positions)
        {
            var isOnCurvePosition = this.IsOnPosition(position);
            var isStartPosition = position.IsNearly(start.ToVector2d(), 0.01);
            var isEndPosition = position.IsNearly(end.ToVector2d(), 0.01);

            // On an open curve, a point at the start is not counted against the first edge and one
            // at the end not against the last edge; on a single-edge open curve such a point ends
            // up false and is dropped, while closed curves keep it because the seam can be a cut.
            if (this.IsClosed is false && (isStartPosition || isEndPosition))
            {
                foreach (var item in this.Edges)
                {
                    if (isStartPosition && item == this.Edges.First())
                    {
                        isOnCurvePosition = false;
                        continue;
                    }

                    if (isEndPosition && item == this.Edges.Last())
                    {
                        isOnCurvePosition = false;
                        continue;
                    }

                    if (item.IsOnPosition(position))
                    {
                        isOnCurvePosition = true;
                        break;
                    }

                    isOnCurvePosition = true;
                }
            }

            if (isOnCurvePosition is false)
            {
                continue;
            }

            hit.Add(position);
        }

        // 交線にかかっていない
        if (hit.Count is 0)
        {
            return [];
        }

        var edgeHits = this.GetEdgeToDividePositions(hit);

        if (edgeHits.Count is 0)
        {
            return [];
        }

        // cbeziers holds runs of Bézier pieces, one run per output segment; count indexes the run
        // being filled, and a new run opens after each cut.
        var count = 0;
        List<List<CBezier>> cbeziers = [[]];

        foreach (var item in this.Edges)
        {
            if (item.Curve is null)
            {
                continue;
            }

            if (edgeHits.TryGetValue(item, out var hs1) is false || hs1.Count <= 0)
            {
                cbeziers[count].AddRange(item.DivideBezier([], 0.01));
                continue;
            }

            var end1 = item.End!.Value;

            // A lone hit at the edge's own end keeps the edge whole and puts the cut on the joint
            // with the next edge; no new run opens after the last edge.
            if (hs1.Count is 1 && hs1[0].IsNearly(end1, 0.01))
            {
                cbeziers[count].AddRange(item.DivideBezier([], 0.01));

                // 終点だったら終わる
                if (item == this.Edges.Last())
                {
                    continue;
                }

                cbeziers.Add([]);
                count += 1;
                continue;
            }

            var bezier = item.DivideBezier(hs1, 0.01).ToList();

            for (var i = 0; i < bezier.Count; i += 1)
            {
                var cbezier = bezier[i];

                cbeziers[count].Add(cbezier);

                // A piece ending on a hit closes the current run, except the final piece of the
                // last edge, whose end is the curve's own end.
                if (cbezier.p3.IsNear(hs1, 0.01))
                {
                    if (item == this.Edges.Last() && cbezier.p3.IsNearly(end1, 0.01))
                    {
                        continue;
                    }

                    cbeziers.Add([]);
                    count += 1;
                }
            }
        }

        // 連続する空の曲線の追加分は消す
        for (var i = cbeziers.Count - 1; i >= 0; i -= 1)
        {
            var cbezier1 = cbeziers[i];

            if (cbezier1.Count is 0)
            {
                cbeziers.Remove(cbezier1);
            }
        }

        // 閉じた曲線では先頭の曲線を末尾の曲線に結合する
        if (this.IsClosed && cbeziers.Count > 1)
        {
            var firstPosition = cbeziers[0][0].p0;

            var lastCurve = cbeziers[cbeziers.Count - 1];
            var lastPosition = lastCurve[lastCurve.Count - 1].p3;

            if (firstPosition.IsNear(hit, this.LengthTolerance) is false)
            {
                if (firstPosition.IsNearly(lastPosition, this.LengthTolerance))
                {
                    var first = cbeziers[0];

                    foreach (var item in first)
                    {
                        cbeziers[cbeziers.Count - 1].Add(item);
                    }
                    cbeziers.Remove(first);
                }
            }
        }

        var result = new List<CSegment>();

        foreach (var item in cbeziers)
        {
            if (item.Count is 0)
            {
                continue;
            }

            var length = 0.0;

            foreach (var edge in item)
            {
                length += edge.Length();
            }

            // Runs whose summed Bézier length is at most LengthTolerance are skipped as
            // degenerate.
            if (length <= LengthTolerance)
            {
                continue;
            }

            var s = CSegment.Create(item, false);

            var start2 = s.Edges.First()!.StartVertex;
            var end2 = s.Edges.Last()!.EndVertex;

            if (start2 is not null && end2 is not null)
            {
                if (start2.ToVector2d().IsNearly(start.ToVector2d(), 0.01))
                {
                    start2.Result = start;
                }

                if (end2.ToVector2d().IsNearly(end.ToVector2d(), 0.01))
                {
                    end2.Result = end;
                }

                s.SetNeighbor(this, false);

                // Unlike DivideLine, curve pieces also copy this segment's pattern.
                s.CopyPattern(this);

                result.Add(s);
            }
        }

        this.ReplaceNeighbors(result);

        return result;
    }

    public List<CPath> EqualDivide(CSegment segment, List<bool> isStarts, int count)
    {
        // Only a line paired with a curve goes to EqualDivideLine; every other pairing, line with
        // line included, goes to EqualDivideCurve.
        if (this.IsLine && segment.IsCurve)
        {
            return this.EqualDivideLine(segment, isStarts, count);
        }

        return this.EqualDivideCurve(segment, isStarts, count);
    }
}
