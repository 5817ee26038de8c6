/*
 * For an open path, matches each given point to the segment it lies on and groups the points by
 * segment, ordered along the path. Each point is located by walking the segments while adding up
 * their lengths, which gives its distance from the path start. The matches are then sorted by that
 * distance. A point on a joint between two segments is filed under the earlier segment.
 */
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    public Dictionary<CSegment, List<Vector2d>> GetSegmentToDividePositions(List<Vector2d> positions)
    {
        // A closed path, or an open one whose ends have no vertex, yields an empty dictionary.
        if (IsClosed)
        {
            return [];
        }
        var startVertex = Segments[0].Edges[0].PrevVertex;
        var endVertex = Segments[^1].Edges[^1].NextVertex;
        if (startVertex == null || endVertex == null)
        {
            return [];
        }
        List<(double T, CSegment Segment, Vector2d Position)> tuples = [];
        List<double> startTs = [];
        foreach (var position in positions)
        {
            // endT is the running path length up to the end of segment i, so endT minus the
            // segment length is where that segment starts.
            var endT = 0d;
            for (var i = 0; i < Segments.Count; i++)
            {
                var segment = Segments[i];
                endT += segment.GetLength();
                var segmentStart = segment.Edges[0].PrevVertex;
                var segmentEnd = segment.Edges[^1].NextVertex;
                if (segmentStart == null || segmentEnd == null)
                {
                    continue;
                }
                Vector2d? dividePosition;
                double startT;
                var toStart = position - segmentStart.Position;
                var toEnd = position - segmentEnd.Position;
                // Points near an end vertex snap to it. For lengths 3 and 4 with a point at the
                // joint, i=0 gives startT 3 and i=1 gives 7-4=3.
                if (Vector2d.Dot(toStart, toStart) <= GsConstants.PositionEpsilonSquared)
                {
                    dividePosition = segmentStart.Position;
                    startT = i == 0 ? 0 : endT - segment.GetLength();
                }
                else if (Vector2d.Dot(toEnd, toEnd) <= GsConstants.PositionEpsilonSquared)
                {
                    dividePosition = segmentEnd.Position;
                    startT = endT;
                }
                else
                {
                    // closestDistance is added to the segment's start length, so it is used as the
                    // offset from that start.
                    if (!segment.GetNearest(position, 1, out var closestPosition, out var _, out var _, out var _, out var onSegment, out var closestDistance, out var _)
                        || closestPosition == null)
                    {
                        continue;
                    }
                    var constant = position - closestPosition.Value;
                    if (Vector2d.Dot(constant, constant) > GsConstants.PositionEpsilonSquared)
                    {
                        continue;
                    }
                    dividePosition = closestPosition;
                    startT = i == 0 ? closestDistance : endT - segment.GetLength() + closestDistance;
                }
                // Duplicates are removed by exact equal distance, so the joint in the example is
                // kept once, for the first segment.
                if (dividePosition.HasValue && !startTs.Contains(startT))
                {
                    startTs.Add(startT);
                    tuples.Add((startT, segment, dividePosition.Value));
                }
            }
        }
        // Sorting by path distance lists each segment's points from the path start onward.
        tuples.Sort(static (x, y) =>
        {
            return x.T.CompareTo(y.T);
        });
        Dictionary<CSegment, List<Vector2d>> dictionary = [];
        foreach (var tuple in tuples)
        {
            var (t, segment, position) = tuple;
            var segmentStart = segment.Edges[0].PrevVertex;
            var segmentEnd = segment.Edges[^1].NextVertex;
            if (segmentStart == null || segmentEnd == null)
            {
                continue;
            }
            var constant = segmentStart.Position - position;
            if (Vector2d.Dot(constant, constant) <= GsConstants.PositionEpsilonSquared)
            {
                // A point on a segment's start vertex moves to the segment before it. If there is
                // none, as may happen at the path start, the point is dropped.
                segment = segmentStart.PreviousSegment;
            }
            if (segment == null)
            {
                continue;
            }
            // Points within PositionEpsilon of one already stored for the segment are skipped.
            if (dictionary.TryGetValue(segment, out var u))
            {
                if (!u.Contains(position, GsConstants.PositionEpsilon))
                {
                    u.Add(position);
                }
            }
            else
            {
                dictionary.Add(segment, [position]);
            }
        }
        dictionary = dictionary
            .Where(x => x.Key != null)
            .ToDictionary(x => x.Key, x => x.Value);
        return dictionary;
    }

    /// <summary>
    /// Wraps the single point in a list and hands it to the list-based Divide.
    /// </summary>
    public List<CEntity> Divide(Vector2d position, bool isSelectedOnly = false)
    {
        return this.Divide([position], isSelectedOnly);
    }
}
