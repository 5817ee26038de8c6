/*
 * Splits a set of drawing objects into connected groups. GetGroup first filters the input. Each
 * closed path, closed segment, circle or loop-shaped arc becomes a one-member closed group, and
 * open paths, segments and arcs go into a pool. It then seeds a chain with the longest piece left
 * in the pool and grows it at both ends wherever endpoints match within 0.01, recording for each
 * member whether it runs in its own direction. Each result tuple holds the members in chain order,
 * those direction flags and a closed flag, and GetEntity converts an entity list and forwards it
 * to the object-list overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

using Zenretia.CAD.Models;

public static partial class CExtensions
{
    /// <summary>
    /// Every endpoint comparison in this file goes through this helper with a tolerance of 0.01,
    /// the same value used as the minimum-length filter.
    /// </summary>
    static bool AEqual(Vector2d a, Vector2d b, double tolerance) => a.IsNear(b, tolerance);

    public static List<Tuple<List<CObject>, List<bool>, bool>> GetGroup(this IEnumerable<CObject> objects)
    {
        // Both the filtering pass and the chaining pass reuse these locals. Each group gets newly
        // created lists, so reassigning them does not alter tuples already added.
        Tuple<List<CObject>, List<bool>, bool> tuple = null!;
        List<CObject> cobjects = null!;
        List<bool> areStarts = null!;
        bool isClosed = default;

        var groups = new List<Tuple<List<CObject>, List<bool>, bool>>();
        // Pool of open pieces still waiting to be chained. The chaining pass removes pieces as it
        // places them, and the outer loop runs until the pool is empty.
        var sSinglePathOrSegments = new List<CObject>();

        foreach (var get in objects)
        {
            // Pieces and frames are skipped, as is any object shorter than 0.01. Objects of types
            // not handled below also fall through without being grouped.
            if (!(get is CPiece) && !(get is CFrame) && !(get.GetLength() < 0.01))
            {
                var path = get as CPath;
                if (path != null)
                {
                    // An empty path is dropped: it neither forms a group nor enters the pool.
                    if (!path.IsEmpty)
                    {
                        var firstPoint = path.Segments.First().Edges.First().Start!.Value;
                        var lastPoint = path.Segments.Last().Edges.Last().End!.Value;
                        // A path counts as closed if it is flagged closed or if its first edge's
                        // start and last edge's end coincide within tolerance. Such a path becomes
                        // a single-member closed group and never enters the pool.
                        if (path.IsClosed || AEqual(firstPoint, lastPoint, 0.01))
                        {
                            cobjects = new List<CObject> { path };
                            areStarts = new List<bool> { true };

                            tuple = new Tuple<List<CObject>, List<bool>, bool>(cobjects, areStarts, true);
                            groups.Add(tuple);
                            continue;
                        }
                        sSinglePathOrSegments.Add(path);
                    }
                }
                else
                {
                    var segment = get as CSegment;
                    if (segment != null)
                    {
                        if (!segment.IsEmpty)
                        {
                            var firstPoint = segment.Edges.First().Start!.Value;
                            var lastPoint = segment.Edges.Last().End!.Value;
                            if (segment.IsClosed || AEqual(firstPoint, lastPoint, 0.01))
                            {
                                cobjects = new List<CObject> { segment };
                                areStarts = new List<bool> { true };

                                tuple = new Tuple<List<CObject>, List<bool>, bool>(cobjects, areStarts, true);
                                groups.Add(tuple);
                                continue;
                            }
                            sSinglePathOrSegments.Add(segment);
                        }
                    }
                    else
                    {
                        var circle = get as CCircle;
                        if (circle != null)
                        {
                            // A circle always forms a closed group of its own, with no endpoint
                            // test.
                            cobjects = new List<CObject> { circle };
                            areStarts = new List<bool> { true };

                            tuple = new Tuple<List<CObject>, List<bool>, bool>(cobjects, areStarts, true);
                            groups.Add(tuple);
                        }
                        else
                        {
                            var arc = get as Arc;
                            if (arc != null)
                            {
                                // An arc whose start and end points coincide is treated as a full
                                // loop; any other arc joins the pool.
                                if (AEqual(arc.StartPoint, arc.EndPoint, 0.01))
                                {
                                    cobjects = new List<CObject> { arc };
                                    areStarts = new List<bool> { true };

                                    tuple = new Tuple<List<CObject>, List<bool>, bool>(cobjects, areStarts, true);
                                    groups.Add(tuple);
                                    continue;
                                }
                                sSinglePathOrSegments.Add(arc);
                            }
                        }
                    }
                }
            }
        }

        // With no open pieces, only the single-member closed groups are returned.
        if (sSinglePathOrSegments.Count == 0)
            return groups;

        // Sorting longest first means each chain starts from the longest unplaced piece; with
        // pieces of length 3, 10 and 5, the first chain starts from the 10.
        var sortByDescLength = sSinglePathOrSegments.OrderByDescending(e => e.GetLength()).ToList();
        sSinglePathOrSegments = sortByDescLength;

        while (sSinglePathOrSegments.Count > 0)
        {
            var entity = sSinglePathOrSegments[0];

            // frontPoint is the free end before the chain's first member and backPoint the free
            // end after its last; both move outward as members are attached.
            Vector2d frontPoint;
            Vector2d backPoint;

            var path = entity as CPath;
            if (path != null)
            {
                frontPoint = path.Segments[0].Edges[0].Start!.Value;
                var lists = path.Segments.Last().Edges;
                var neew = lists[lists.Count - 1];
                backPoint = neew.End!.Value;
            }
            else
            {
                var segment = entity as CSegment;
                if (segment != null)
                {
                    frontPoint = segment.Edges.First().Start!.Value;
                    var lists = segment.Edges;
                    var neew = lists[lists.Count - 1];
                    backPoint = neew.End!.Value;
                }
                else
                {
                    var arc = entity as Arc;
                    if (arc != null)
                    {
                        frontPoint = arc.StartPoint;
                        backPoint = arc.EndPoint;
                    }
                    else break;
                }
            }

            cobjects = new List<CObject> { entity };
            areStarts = new List<bool> { true };
            isClosed = false;

            sSinglePathOrSegments.Remove(entity);

            // Each pass scans the pool once for one piece touching the front and one touching the
            // back. The loop ends when neither is found or the chain closes, and every pass that
            // continues removes at least one piece, so it terminates.
            while (true)
            {
                CObject? temp = null;
                CObject? top = null;
                bool bStart = false, bTop = false;
                foreach (var get in sSinglePathOrSegments)
                {
                    // pend holds the candidate's own start point and pTop its own end point.
                    Vector2d pend;
                    Vector2d pTop;

                    var gg = get as CPath;
                    if (gg != null)
                    {
                        pend = gg.Segments[0].Edges[0].Start!.Value;
                        var lists = gg.Segments.Last().Edges;
                        var pTemp = lists[lists.Count - 1];
                        pTop = pTemp.End!.Value;
                    }
                    else
                    {
                        var segment = get as CSegment;
                        if (segment != null)
                        {
                            pend = segment.Edges.First().Start!.Value;
                            var lists = segment.Edges;
                            var pTemp = lists[lists.Count - 1];
                            pTop = pTemp.End!.Value;
                        }
                        else
                        {
                            var arc = get as Arc;
                            if (arc != null)
                            {
                                pend = arc.StartPoint;
                                pTop = arc.EndPoint;
                            }
                            else break;
                        }
                    }

                    if (temp == null)
                    {
                        // A piece matched at the front is prepended. If its start meets the front,
                        // it runs against the chain, so its flag is false and the new front is its
                        // end. If its end meets the front, the flag is true. Example: with the
                        // front at (0,0), a segment from (0,0) to (0,5) gets false and moves the
                        // front to (0,5).
                        if (AEqual(frontPoint, pend, 0.01))
                        {
                            temp = get;
                            frontPoint = pTop;
                            bStart = false;
                        }
                        else if (AEqual(frontPoint, pTop, 0.01))
                        {
                            temp = get;
                            frontPoint = pend;
                            bStart = true;
                        }
                    }

                    if (top == null)
                    {
                        // At the back the sense is mirrored: a piece whose start meets the back
                        // runs forwards (true) and the new back is its end; one whose end meets
                        // the back is reversed (false).
                        if (AEqual(backPoint, pend, 0.01))
                        {
                            top = get;
                            backPoint = pTop;
                            bTop = true;
                        }
                        else if (AEqual(backPoint, pTop, 0.01))
                        {
                            top = get;
                            backPoint = pend;
                            bTop = false;
                        }
                    }

                    // Scanning stops once both ends have a match. The same piece can match both
                    // ends when it bridges the two free ends.
                    if (temp != null && top != null) break;
                }

                if (temp != null && top != null)
                {
                    cobjects.Insert(0, temp);
                    areStarts.Insert(0, bStart);
                    sSinglePathOrSegments.Remove(temp);

                    // When one piece matched both ends, it alone closes the loop and is only
                    // prepended. Otherwise both pieces are placed, and the chain closes only if
                    // the new front and back meet.
                    if (!ReferenceEquals(temp, top))
                    {
                        cobjects.Add(top);
                        areStarts.Add(bTop);
                        sSinglePathOrSegments.Remove(top);

                        if (!AEqual(frontPoint, backPoint, 0.01))
                            continue;
                    }

                    isClosed = true;
                    break;
                }

                // If only one end found a match, the piece is attached there and scanning repeats.
                // If neither end matched, the chain is finished and stays open unless the check
                // below closes it.
                if (temp != null)
                {
                    cobjects.Insert(0, temp);
                    areStarts.Insert(0, bStart);
                    sSinglePathOrSegments.Remove(temp);
                    continue;
                }

                if (top == null)
                    break;

                cobjects.Add(top);
                areStarts.Add(bTop);
                sSinglePathOrSegments.Remove(top);
            }

            // Closure is checked again using the first member's own start point and the last
            // member's own end point, read directly without the direction flags.
            var item = cobjects.First();
            if (item is CPath)
            {
                var i = cobjects.First() as CPath;
                frontPoint = i!.Segments[0].Edges[0].Start!.Value;
            }
            else if (item is CSegment)
            {
                var i = cobjects.First() as CSegment;
                frontPoint = i!.Edges.First().Start!.Value;
            }
            else if (item is Arc)
            {
                var i = cobjects.First() as Arc;
                frontPoint = i!.StartPoint;
            }

            var item2 = cobjects.Last();
            if (item2 is CPath)
            {
                var cpart = cobjects.Last() as CPath;
                var neew = cpart!.Segments.Last().Edges;
                var pEnd = neew[neew.Count - 1];
                backPoint = pEnd.End!.Value;
            }
            else if (item2 is CSegment)
            {
                var i = cobjects.Last() as CSegment;
                backPoint = i!.Edges.Last().End!.Value;
            }
            else if (item2 is Arc)
            {
                var i = cobjects.Last() as Arc;
                backPoint = i!.EndPoint;
            }

            if (AEqual(frontPoint, backPoint, 0.01))
            {
                isClosed = true;
            }

            // A two-member chain made of two paths that each report themselves closed is never
            // marked closed, even if a check above set the flag.
            if (cobjects.Count == 2)
            {
                var cpath = cobjects.First() as CPath;
                if (cpath != null && cpath.GetIsClosed())
                {
                    var path2 = cobjects.Last() as CPath;
                    if (path2 != null && path2.GetIsClosed())
                    {
                        if (isClosed)
                        {
                            isClosed = false;
                        }
                    }
                }
            }

            // Open groups are appended after all single-member closed groups, in the order their
            // starting pieces were taken.
            tuple = new Tuple<List<CObject>, List<bool>, bool>(cobjects, areStarts, isClosed);
            groups.Add(tuple);
        }

        return groups;
    }

    /// <summary>
    /// Casts each entity to CObject and delegates to the object-list overload of GetEntity, passing
    /// isStarts and isClosed through unchanged.
    /// </summary>
    public static CEntity GetEntity(this List<CEntity> connectedEntities, List<bool> isStarts, bool isClosed = true)
    {
        return connectedEntities.Cast<CObject>().ToList().GetEntity(isStarts, isClosed);
    }
}
