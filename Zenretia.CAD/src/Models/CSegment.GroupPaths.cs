/*
 * Groups loose CAD segments into chains whose endpoints meet, using the tolerance argument 2, and
 * turns each chain into a CPath. The two GetGroup overloads run the same algorithm. One returns
 * parallel out lists and the other returns tuples, and each chain comes with a per-segment
 * direction flag (true means use as stored, false means reverse) and a closed flag. GetPath(list,
 * flags, ...) takes one chain: it orients and appends the segments, moves start-vertex notches
 * onto the built path, marks vertices at the origin and adds or removes a closing line.
 * GetPath(list, setClose, ...) feeds the tuple GetGroup into that per-chain GetPath for a whole
 * segment set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform
    {
        /// <summary>
        /// 【1. 解析】
        /// 按端点首尾相接将线段聚合为连通组，并输出每组内各线段的方向与该组是否闭合。
        /// 【2. 动机】
        /// 圆弧以及首尾重合的线段单独成组并视为闭合，其余线段参与首尾链接。
        /// </summary>
        public static List<List<CSegment>> GetGroup(List<CSegment> segments, out List<List<bool>> startGroup, out List<bool> isCloseds)
        {
            // results, startGroup and isCloseds are parallel, so index k in each describes the
            // same group, and every group added below touches all three together.
            List<List<CSegment>> results = [];
            startGroup = [];
            isCloseds = [];
            // assets holds the segments still waiting to be chained; each is removed once it joins
            // a group, so every kept segment lands in exactly one group.
            List<CSegment> assets = [];
            foreach (CSegment asset in segments)
            {
                // A segment missing a vertex at either end, or a point, is dropped and appears in
                // no group.
                if (asset.EdgeCollection.StartState != null && asset.EdgeCollection.EndState != null)
                {
                    if (!asset.IsPoint)
                    {
                        Vector2d startVertex = asset.EdgeCollection.StartState.Model;
                        Vector2d endVertex = asset.EdgeCollection.EndState.Model;
                        // Arcs are never chained to neighbours here, even open ones; an arc, like
                        // a segment whose two ends coincide, becomes a one-element group with
                        // direction true and closed true.
                        if (asset is Arc || startVertex.EqualsDedge(endVertex, 2))
                        {
                            List<CSegment> first = [asset];
                            results.Add(first);
                            startGroup.Add([true]);
                            isCloseds.Add(true);

                            continue;
                        }
                        assets.Add(asset);
                    }
                }
            }
            // Each pass seeds a new chain with the first remaining segment in its stored direction
            // and grows it at both ends until no remaining segment touches either end.
            while (assets.Count > 0)
            {
                CSegment first = assets[0];
                // startVertex and endVertex are the chain's current open ends; they move outward
                // as segments are attached.
                Vector2d startVertex = first.EdgeCollection.StartState.Model;
                Vector2d endVertex = first.EdgeCollection.EndState.Model;
                List<CSegment> group = [first];
                List<bool> isStarts = [true];
                bool isClosed = false;
                assets.RemoveAt(0);
                while (true)
                {
                    // minlp is a segment to prepend at the open start and minrp one to append at
                    // the open end; each takes the first match in list order, not the nearest one.
                    CSegment? minlp = null;
                    CSegment? minrp = null;
                    bool isSl = false, isSr = false;
                    foreach (CSegment? asset in assets)
                    {
                        Vector2d st = asset.EdgeCollection.StartState.Model;
                        Vector2d en = asset.EdgeCollection.EndState.Model;
                        // The open start moves to the candidate's far end at once, inside the
                        // scan. A candidate whose start touches the open start is reversed so it
                        // ends there (isSl false); one whose end touches keeps its direction (isSl
                        // true).
                        if (minlp == null)
                        {
                            if (startVertex.EqualsDedge(st, 2))
                            {
                                minlp = asset;
                                startVertex = en;
                                isSl = false;
                            }
                            else if (startVertex.EqualsDedge(en, 2))
                            {
                                minlp = asset;
                                startVertex = st;
                                isSl = true;
                            }
                        }
                        if (minrp == null)
                        {
                            // At the open end the sense is the other way round: a candidate
                            // starting at the open end runs forward (isSr true), and one ending
                            // there is reversed (isSr false).
                            if (endVertex.EqualsDedge(st, 2))
                            {
                                minrp = asset;
                                endVertex = en;
                                isSr = true;
                            }
                            else if (endVertex.EqualsDedge(en, 2))
                            {
                                minrp = asset;
                                endVertex = st;
                                isSr = false;
                            }
                        }
                        // The scan stops early once both ends have a candidate; later segments
                        // wait for the next pass.
                        if (minlp != null && minrp != null)
                        {
                            break;
                        }
                    }
                    // No segment touches either end, so the chain is finished, and it counts as
                    // closed only if its two open ends meet.
                    if (minlp == null && minrp == null)
                    {
                        isClosed = startVertex.EqualsDedge(endVertex, 2);

                        break;
                    }
                    // Example: A (0,0)->(1,0), B (1,1)->(1,0), C (1,1)->(0,0). Seeding with A, B's
                    // end meets (1,0), so minrp=B, isSr=false and the end becomes (1,1). C's end
                    // meets (0,0), so minlp=C, isSl=true and the start becomes (1,1). The group
                    // becomes [C, A, B] with flags [true, true, false], and because both ends are
                    // now (1,1) it is closed.
                    if (minlp != null && minrp != null)
                    {
                        group.Insert(0, minlp);
                        isStarts.Insert(0, isSl);
                        assets.Remove(minlp);
                        // If one segment touched both ends, it closes the ring alone; it was only
                        // prepended, so it is not added twice.
                        if (!minlp.Equals(minrp))
                        {
                            group.Add(minrp);
                            isStarts.Add(isSr);
                            assets.Remove(minrp);
                            // After two distinct segments are attached, meeting ends make a closed
                            // loop and growth stops; otherwise another scan runs.
                            if (!startVertex.EqualsDedge(endVertex, 2))
                            {
                                continue;
                            }
                            isClosed = true;

                            break;
                        }
                        isClosed = true;

                        break;
                    }
                    // Only the start grew, so the segment is prepended and the loop scans again.
                    if (minlp != null && minrp == null)
                    {
                        group.Insert(0, minlp);
                        isStarts.Insert(0, isSl);
                        assets.Remove(minlp);
                        continue;
                    }
                    // Only the end grew, so the segment is appended; the while loop then scans
                    // again.
                    if (minlp == null && minrp != null)
                    {
                        group.Add(minrp);
                        isStarts.Add(isSr);
                        assets.Remove(minrp);
                    }
                }
                // This check can only switch isClosed on, never off. It reads the open start of
                // the first segment and the open end of the last, applying their direction flags.
                startVertex = isStarts[0] ? group[0].EdgeCollection.StartState.Model : group[0].EdgeCollection.EndState.Model;
                {
                    // For the last segment, a true flag means its stored end is the chain's end,
                    // and a false flag means its stored start is, because it runs reversed.
                    CVertex end = isStarts[^1] ? group[^1].EdgeCollection.EndState : group[^1].EdgeCollection.StartState;
                    endVertex = end.Model;
                }
                if (startVertex.EqualsDedge(endVertex, 2))
                {
                    isClosed = true;
                }
                // A group is stored even when it holds a single open segment with no neighbours.
                results.Add(group);
                startGroup.Add(isStarts);
                isCloseds.Add(isClosed);
            }
            return results;
        }
        /// <summary>
        /// 【1. 解析】
        /// 重载方法 `GetGroup` (无 out 参数，以 Tuple 返回每组的线段、方向与闭合状态)。
        /// </summary>
        public static List<Tuple<List<CSegment>, List<bool>, bool>> GetGroup(List<CSegment> segments)
        {
            // Grouping here is the same, step for step, as in the out-parameter overload, with
            // each group packed as a tuple of segments, direction flags and closed flag; the two
            // give the same groups only while their steps stay identical.
            Tuple<List<CSegment>, List<bool>, bool> result;
            List<Tuple<List<CSegment>, List<bool>, bool>> results = [];
            List<CSegment> assets = [];
            foreach (CSegment asset in segments)
            {
                if (asset.EdgeCollection.StartState != null && asset.EdgeCollection.EndState != null)
                {
                    if (!asset.IsPoint)
                    {
                        Vector2d startVertex = asset.EdgeCollection.StartState.Model;
                        Vector2d endVertex = asset.EdgeCollection.EndState.Model;
                        if (asset is Arc || startVertex.EqualsDedge(endVertex, 2))
                        {
                            // Arcs and self-closed segments again become closed one-element
                            // groups.
                            result = new Tuple<List<CSegment>, List<bool>, bool>([asset], [true], true);
                            results.Add(result);

                            continue;
                        }
                        assets.Add(asset);
                    }
                }
            }
            while (assets.Count > 0)
            {
                CSegment first = assets[0];
                Vector2d startVertex = first.EdgeCollection.StartState.Model;
                Vector2d endVertex = first.EdgeCollection.EndState.Model;
                List<CSegment> group = [first];
                List<bool> isStarts = [true];
                bool isClosed = false;
                assets.RemoveAt(0);
                while (true)
                {
                    CSegment? minlp = null;
                    CSegment? minrp = null;
                    bool isSl = false, isSr = false;
                    // Scan rules match the out-parameter version: first match per end, with the
                    // open ends moved during the scan.
                    foreach (CSegment? asset in assets)
                    {
                        Vector2d st = asset.EdgeCollection.StartState.Model;
                        Vector2d en = asset.EdgeCollection.EndState.Model;
                        if (minlp == null)
                        {
                            if (startVertex.EqualsDedge(st, 2))
                            {
                                minlp = asset;
                                startVertex = en;
                                isSl = false;
                            }
                            else if (startVertex.EqualsDedge(en, 2))
                            {
                                minlp = asset;
                                startVertex = st;
                                isSl = true;
                            }
                        }
                        if (minrp == null)
                        {
                            if (endVertex.EqualsDedge(st, 2))
                            {
                                minrp = asset;
                                endVertex = en;
                                isSr = true;
                            }
                            else if (endVertex.EqualsDedge(en, 2))
                            {
                                minrp = asset;
                                endVertex = st;
                                isSr = false;
                            }
                        }
                        if (minlp != null && minrp != null)
                        {
                            break;
                        }
                    }
                    if (minlp == null && minrp == null)
                    {
                        isClosed = startVertex.EqualsDedge(endVertex, 2);

                        break;
                    }
                    if (minlp != null && minrp != null)
                    {
                        group.Insert(0, minlp);
                        isStarts.Insert(0, isSl);
                        assets.Remove(minlp);
                        if (!minlp.Equals(minrp))
                        {
                            group.Add(minrp);
                            isStarts.Add(isSr);
                            assets.Remove(minrp);
                            if (!startVertex.EqualsDedge(endVertex, 2))
                            {
                                continue;
                            }
                            isClosed = true;

                            break;
                        }
                        isClosed = true;

                        break;
                    }
                    if (minlp != null && minrp == null)
                    {
                        group.Insert(0, minlp);
                        isStarts.Insert(0, isSl);
                        assets.Remove(minlp);
                        continue;
                    }
                    if (minlp == null && minrp != null)
                    {
                        group.Add(minrp);
                        isStarts.Add(isSr);
                        assets.Remove(minrp);
                    }
                }
                // As in the other overload, this end check can only set isClosed to true.
                startVertex = isStarts[0] ? group[0].EdgeCollection.StartState.Model : group[0].EdgeCollection.EndState.Model;
                {
                    CVertex end = isStarts[^1] ? group[^1].EdgeCollection.EndState : group[^1].EdgeCollection.StartState;
                    endVertex = end.Model;
                }
                if (startVertex.EqualsDedge(endVertex, 2))
                {
                    isClosed = true;
                }
                result = new Tuple<List<CSegment>, List<bool>, bool>(group, isStarts, isClosed);
                results.Add(result);
            }
            return results;
        }
        /// <summary>
        /// 【1. 解析】
        /// 将连通线段组与方向布尔位组装为路径 `CPath`。
        /// 【2. 动机】
        /// 按方向翻转线段并首尾衔接，把线段起点上的剪口 (`CNotch`) 移交到路径上最近的顶点，
        /// 最后按 `isClosed` 与首尾是否重合决定收口方式。
        /// </summary>
        public static CPath? GetPath(List<CSegment> connectedSegs, List<bool> isStarts, bool isClosed = true, bool useClone = true)
        {
            // count comes from connectedSegs and isStarts is indexed by the same i, so a non-empty
            // isStarts needs at least count entries.
            int count = connectedSegs.Count;
            // An empty isStarts is filled in place with count true values, so the caller's list
            // changes and every segment keeps its stored direction.
            if (!isStarts.Any())
            {
                for (int i = 0; i < count; i++)
                {
                    isStarts.Add(true);
                }
            }
            List<CNotch> notchs = [];
            CPath result = new();
            CVertex? end = null;
            for (int i = 0; i < count; i++)
            {
                // With useClone true the input segments stay untouched and a clone is reversed;
                // with useClone false the caller's own segments are reversed in place and added to
                // the path.
                CSegment asset = useClone ? connectedSegs[i].Clone(false) : connectedSegs[i];
                if (!isStarts[i])
                {
                    asset.Reverse();
                }
                // Only a notch at the start vertex is carried over.
                if (asset.EdgeCollection.StartState is CNotch notch)
                {
                    notchs.Add(notch);
                }
                // From the second segment on, end is the last vertex already in the path and is
                // passed to the second Clone; for the first segment it stays null.
                if (result.EdgeCollection.Count > 0)
                {
                    EdgeCollection edges = result.EdgeCollection[^1];
                    CEdge edge = edges[^1];
                    end = edge.EndState;
                }
                CSegment seg = useClone ? asset.Clone(false, end) : asset;
                result.Add(seg);
            }
            // Notches are applied only after all segments are added, so each can land on whichever
            // path vertex lies at its position within tolerance 2; a vertex that is already a
            // notch keeps its own.
            foreach (CNotch notch in notchs)
            {
                CVertex? pose = result.GetVertex(notch.Position, 2);
                if (pose != null && pose is not CNotch)
                {
                    pose.ToNotch(notch);
                }
            }
            // Start and end vertices lying exactly at the origin are marked IsFixed.
            CVertex statedge = result.EdgeCollection[0].StartState;
            Vector2d startp = statedge.Model;
            if (startp.IsZero())
            {
                statedge.IsFixed = true;
            }
            EdgeCollection endsc = result.EdgeCollection[^1];
            CVertex endedge = endsc[^1].EndState;
            Vector2d endp = endedge.Model;
            if (endp.IsZero())
            {
                endedge.IsFixed = true;
            }
            //统一自动收口
            if (isClosed && startp.EqualsDedge(endp, 2))
            {
                // A closing line is inserted only when isClosed is requested and the first and
                // last vertices meet; in every other case RemoveClosingLineIf is called instead.
                result.InsertClosingLine(false);
            }
            else
            {
                result.RemoveClosingLineIf();
            }
            return result;
        }
        /// <summary>
        /// 【1. 解析】
        /// 将线段列表先经 `GetGroup` 分组，再逐组生成 `CPath`。
        /// 【2. 动机】
        /// 调用方通常直接传入全部图元；此重载自动完成分组与路径组装，并按 `setClose` 决定收口方式。
        /// </summary>
        public static List<CPath> GetPath(List<CSegment> segments, bool setClose = false, bool useClone = true)
        {
            // The closed flag from grouping is discarded: each chain is built with isClosed true,
            // and setClose alone decides the final form below.
            List<CPath> pathList = [];
            List<Tuple<List<CSegment>, List<bool>, bool>> tuples = CSegment.GetGroup(segments);
            for (int i = 0; i < tuples.Count; i++)
            {
                (List<CSegment> assets, List<bool> isStarts, _) = tuples[i];
                // Grouping supplies one flag per segment, so the per-chain call never has to fill
                // isStarts here.
                CPath? path = CSegment.GetPath(assets, isStarts, true, useClone);
                if (path != null)
                {
                    if (!setClose)
                    {
                        EdgeCollection edges = path.EdgeCollection[0];
                        CEdge start = edges[0];
                        {
                            EdgeCollection end = path.EdgeCollection[^1];
                            CVertex endEdge = end[^1].EndState;
                            // This runs only when setClose is false: a path the inner call closed
                            // is opened again at its start.
                            path.Open(false);
                        }
                    }
                    // Origin vertices are marked IsFixed again on the path as it stands after any
                    // Open call.
                    CVertex statedge = path.EdgeCollection[0].StartState;
                    Vector2d startp = statedge.Model;
                    if (startp.IsZero())
                    {
                        statedge.IsFixed = true;
                    }
                    EdgeCollection endsc = path.EdgeCollection[^1];
                    CVertex endedge = endsc[^1].EndState;
                    Vector2d endp = endedge.Model;
                    if (endp.IsZero())
                    {
                        endedge.IsFixed = true;
                    }
                    // With setClose true a closing line is inserted when the ends meet; otherwise
                    // RemoveClosingLineIf is called on the path.
                    if (setClose && startp.EqualsDedge(endp, 2))
                    {
                        path.InsertClosingLine(false);
                    }
                    else
                    {
                        path.RemoveClosingLineIf();
                    }
                    pathList.Add(path);
                }
            }
            // One path per group in group order: the one-element groups from arcs and self-closed
            // segments come first, then the chained groups.
            return pathList;
        }
    }
}
