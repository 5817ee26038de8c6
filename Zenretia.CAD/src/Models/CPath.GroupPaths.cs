/*
 * Groups curve paths whose ends touch into chains, rebuilds one path from such a chain, and draws
 * evenly spaced lines between two paths. GetGroup returns, per group, the member paths, a
 * per-member orientation flag (true keeps the path's own direction, false runs it reversed) and a
 * flag set when the chain closes on itself. GetPath takes the first two of these and joins the
 * members in that order and orientation. All endpoint comparisons pass 2 to CheckIsSame, and path
 * ends are read through FirstVertexOf and LastVertexOf.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenretia.Numerics;
using Zenretia.Dxf;

namespace Zenretia.CAD.Models
{
    // Path of Curve
    public partial class CPath : CCurve, IDirectionObject
    {
        /// <summary>
        /// The start of a path is the previous vertex of its first shape's first edge; the path
        /// needs at least one shape with at least one edge, or the indexing throws.
        /// </summary>
        private static CVertex FirstVertexOf(CPath path)
        {
            return path.Shapes[0].Edges[0].PrevVertex;
        }

        /// <summary>
        /// The end of a path is the next vertex of its last shape's last edge, with the same
        /// non-empty requirement.
        /// </summary>
        private static CVertex LastVertexOf(CPath path)
        {
            var shapes = path.Shapes;
            var edges = shapes[shapes.Count - 1].Edges;
            return edges[edges.Count - 1].NextVertex;
        }

        /// <summary>
        /// 同じラインに乗っているパスをグループにして返す
        /// </summary>
        public static List<Tuple<List<CPath>, List<bool>, bool>> GetGroup(List<CPath> paths)
        {
            // Groups are built in two phases: each usable path that is closed or whose ends
            // coincide becomes a one-member group flagged closed, then the remaining open paths
            // are chained end to end, one group at a time.
            var groups = new List<Tuple<List<CPath>, List<bool>, bool>>();
            Tuple<List<CPath>, List<bool>, bool> group = null;

            var byHold = new List<CPath>();

            Vector2d start; Vector2d end; List<CPath> connectedPaths = null; List<bool> isStart = null; bool isSameDirection = false;
            foreach (var p in paths)
            {
                // Paths with Length below 2 or marked IsPoint are left out of every group.
                if ((p.Length < 2) || p.IsPoint) continue;

                var p0 = FirstVertexOf(p).Position;
                var p1 = LastVertexOf(p).Position;

                if ((p.IsClosed == false)
                && (p0.CheckIsSame(p1, 2) == false))
                {
                    byHold.Add(p);
                    continue;
                }

                connectedPaths = new List<CPath>() { p };
                isStart = new List<bool>() { true };
                group = new Tuple<List<CPath>, List<bool>, bool>(connectedPaths, isStart, true);
                groups.Add(group);
            }

            while (byHold.Count > 0)
            {
                // Each pass seeds a new chain with the first held path; sp and lp track the
                // chain's free start and free end as members are added on either side.
                var connect = byHold[0];

                // connectを始点として次の始点または終点を探して接続したパスを得る
                var sp = FirstVertexOf(connect).Position;
                var lp = LastVertexOf(connect).Position;

                connectedPaths = new List<CPath>() { connect };
                isStart = new List<bool>() { true };
                isSameDirection = false;

                byHold.Remove(connect);

                var isJoined = false;
                while (true)
                {
                    var startpath = default(CPath);
                    var endpath = default(CPath);
                    var isSw = false;
                    var isEw = false;

                    // One scan looks for at most one path touching the free start and one touching
                    // the free end; sp or lp then moves to the far end of the matched path.
                    foreach (var path2 in byHold)
                    {
                        start = FirstVertexOf(path2).Position;
                        end = LastVertexOf(path2).Position;

                        if (startpath == null)
                        {
                            // If a candidate's own start touches sp, it must run backwards to lead
                            // into the chain (flag false); if its end touches sp, it runs forwards
                            // (flag true).
                            if (sp.CheckIsSame(start, 2))
                            {
                                startpath = path2;
                                sp = end;
                                isSw = false;
                            }
                            else if (sp.CheckIsSame(end, 2))
                            {
                                startpath = path2;
                                sp = start;
                                isSw = true;
                            }
                        }

                        if (endpath == null)
                        {
                            // The end side mirrors this: a candidate whose start touches lp keeps
                            // its direction (true), and one whose end touches lp is reversed
                            // (false).
                            if (lp.CheckIsSame(start, 2))
                            {
                                endpath = path2;
                                lp = end;
                                isEw = true;
                            }
                            else if (lp.CheckIsSame(end, 2))
                            {
                                endpath = path2;
                                lp = start;
                                isEw = false;
                            }
                        }

                        if ((startpath != null) && (endpath != null)) break;
                    }

                    // Example: held A (0,0)-(10,0), B (10,0)-(10,10) and C (0,0)-(10,10), seeded
                    // with A. B's start meets lp, so lp becomes (10,10); C's start meets sp, so sp
                    // becomes (10,10). C goes in front with false and B at the back with true; sp
                    // equals lp, so the group [C,A,B] is closed.
                    if ((startpath != null) && (endpath != null))
                    {
                        connectedPaths.Insert(0, startpath);
                        isStart.Insert(0, isSw);
                        byHold.Remove(startpath);
                        // A single path touching both free ends closes the chain; it is added
                        // once, at the front.
                        if (!ReferenceEquals(startpath, endpath))
                        {
                            connectedPaths.Add(endpath);
                            isStart.Add(isEw);
                            byHold.Remove(endpath);
                            // Two different paths whose new free ends do not meet leave the chain
                            // open, so scanning repeats.
                            if (sp.CheckIsSame(lp, 2) == false) continue;
                        }
                        isSameDirection = true;
                        isJoined = true;
                        break;
                    }

                    if (startpath != null)
                    {
                        connectedPaths.Insert(0, startpath);
                        isStart.Insert(0, isSw);
                        byHold.Remove(startpath);
                        continue;
                    }

                    // Nothing touches either end, so the chain is finished.
                    if (endpath == null) break;

                    connectedPaths.Add(endpath);
                    isStart.Add(isEw);
                    byHold.Remove(endpath);
                }

                if (isJoined == false)
                {
                    // A chain that did not close while growing is still flagged closed when its
                    // first and last members, taken in their chosen orientations, meet at one
                    // point.
                    sp = isStart[0] ? FirstVertexOf(connectedPaths[0]).Position : LastVertexOf(connectedPaths[0]).Position;
                    var ep = isStart[isStart.Count - 1] ? LastVertexOf(connectedPaths[connectedPaths.Count - 1]).Position : FirstVertexOf(connectedPaths[connectedPaths.Count - 1]).Position;
                    if (sp.CheckIsSame(ep, 2))
                    {
                        isSameDirection = true;
                    }
                }

                // A group of exactly two lines is never flagged closed.
                if (connectedPaths.Count == 2)
                {
                    if (connectedPaths[0].IsLine
                    && connectedPaths[1].IsLine)
                    {
                        if (isSameDirection == true)
                        {
                            isSameDirection = false;
                        }
                    }
                }

                group = new Tuple<List<CPath>, List<bool>, bool>(connectedPaths, isStart, isSameDirection);
                groups.Add(group);
            }

            return groups;
        }

        /// <summary>
        /// group情報からパスを再構築する
        /// </summary>
        public static CPath GetPath(List<CPath> connectedPaths, List<bool> isStarts, bool isClosed = true)
        {
            // Joins the members in list order into one new path. connectedPaths must be non-empty,
            // and a non-empty isStarts needs an entry for each member.
            var path = new CPath();
            CVertex sv, ev, lv = null;

            // Count 1 にはstartsを作っていなかったので作る
            var count = connectedPaths.Count;
            // An empty isStarts is filled in place with true for every member, so the caller's
            // list changes and each member keeps its own direction.
            if (isStarts.Count() == 0)
            {
                for (var i = 0; i < count; i++)
                {
                    isStarts.Add(true);
                }
            }

            var notches = new List<CNotch>();

            // ザグリやら突起やらを繋げる
            for (int i = 0; i < count; i++)
            {
                // Members are cloned and, where flagged false, reversed on the copy, so the inputs
                // keep their orientation.
                var p = connectedPaths[i].Clone(false);
                if (isStarts[i] == false) p.Reverse();

                // Only a notch sitting at the start of a member, after any reversal, is recorded.
                if (FirstVertexOf(p) is CNotch n1)
                {
                    notches.Add(n1);
                }

                if (path.Shapes.Count > 0)
                {
                    lv = LastVertexOf(path);
                }

                foreach (var p2 in p.Shapes)
                {
                    if (path.Shapes.Count > 0)
                    {
                        lv = LastVertexOf(path);
                    }

                    // Each shape is cloned against lv, the current last vertex of the joined path;
                    // lv is null only for the very first shape.
                    var p3 = p2.Clone(false, lv);
                    path.Shapes.Add(p3);
                }
            }

            // 追加したノッチ位置のCVertexをCNotchに変換する

            foreach (var n in notches)
            {
                // Recorded notches are reapplied by position: the vertex the joined path has there
                // becomes a notch unless it already is one, and a notch with no vertex found there
                // is skipped.
                var c = path.GetVertex(n.Position, 2);
                if (c != null)
                {
                    if (!(c is CNotch))
                    {
                        c.ToNotch(n);
                    }
                }
            }

            // 開始位置と終了位置のCVertex（ToolRadiusの影響を受けないもの）を取得し、IsFixedを設定する
            sv = FirstVertexOf(path);
            // Both outer ends of the joined path are marked fixed.
            if (!(sv.IsFixed))
            {
                sv.IsFixed = true;
            }
            ev = LastVertexOf(path);
            if (!(ev.IsFixed))
            {
                ev.IsFixed = true;
            }

            // A closing line is inserted only when closing is requested and the two ends meet;
            // otherwise any closing line is removed.
            if (isClosed == true
            && (sv.Position.CheckIsSame(ev.Position, 2) == true))
            {
                path.InsertClosingLine(false);
            }
            else
            {
                path.RemoveClosingLineIf();
            }
            return path;
        }

        /// <summary>
        /// パスを等分して線を返す
        /// </summary>
        public List<CPath> GetEqualDivisionLines(CPath bottomPath, int count, int sampleIndex = -1)
        {
            // Pairs interior division points of this path with those of bottomPath and returns the
            // straight lines between them; a count below 2 yields an empty list.
            if (count < 2)
            {
                return new();
            }

            var t = FirstVertexOf(this);
            var o = LastVertexOf(this);
            var b = FirstVertexOf(bottomPath);
            var e = LastVertexOf(bottomPath);
            // Missing end vertices, and below that missing centres, also yield an empty list.
            if ((t == null) || (o == null) || (b == null) || (e == null)) return new List<CPath>();

            var c1 = this.GetCenterPoint();
            var c2 = bottomPath.GetCenterPoint();
            if ((c1.HasValue == false) || (c2.HasValue == false)) return new List<CPath>();

            var inPoints = this.GetDivisions(count).ToList();
            // The first and last division points are dropped, so lines join only interior points;
            // bottomPath must give at least as many points, since both lists are indexed together.
            inPoints.RemoveAt(inPoints.Count - 1);
            inPoints.RemoveAt(0);
            var outPoints = bottomPath.GetDivisions(count).ToList();
            outPoints.RemoveAt(outPoints.Count - 1);
            outPoints.RemoveAt(0);

            if (inPoints.Count > 1)
            {
                // dir points from bottomPath's centre to this path's centre; each dot product
                // tells on which side of its own centre, along dir, a path starts.
                var dir = (c1.Value - c2.Value).Normalize();
                var dot1 = Vector2d.Dot(dir, (t.Position - c1.Value).Normalize());
                var dot2 = Vector2d.Dot(dir, (b.Position - c2.Value).Normalize());
                if (((dot1 > 0) && (dot2 < 0))
                || ((dot1 < 0) && (dot2 > 0)))
                {
                    // Example: with dir (1,0), this path starting left of its centre (dot1 < 0)
                    // and bottomPath starting right of its centre (dot2 > 0) run opposite ways, so
                    // outPoints is reversed to pair matching sides.
                    outPoints.Reverse();
                }
            }

            var lines = new List<CPath>();
            for (var i = 0; i < inPoints.Count; i++)
            {
                var line = CPath.CreateLine(inPoints[i], outPoints[i]);
                lines.Add(line);
            }

            var intsLines = new List<CPath>();
            // Every ordered pair of lines is tested, and any line that another line reports an
            // intersection with is collected and removed below.
            foreach (var line1 in lines)
            {
                foreach (var line2 in lines)
                {
                    if (!ReferenceEquals(line1, line2))
                    {
                        var intersects = line1.GetIntersectsAll(line2, true);
                        if (intersects.Count != 0)
                        {
                            if (!intsLines.Contains(line2))
                            {
                                intsLines.Add(line2);
                            }
                        }
                    }
                }
            }

            foreach (var line1 in intsLines)
            {
                lines.Remove(line1);
            }

            if (lines.Count == 0)
            {
                return new();
            }

            // A negative sampleIndex returns the lines unadjusted; otherwise each line is adjusted
            // against both paths with that index before returning.
            if (sampleIndex < 0)
            {
                return lines;
            }

            foreach (var line in lines)
            {
                line.AdjustLine(this, bottomPath, sampleIndex);
            }
            return lines;
        }
    }
}
