/*
 * Merges a set of paths into chained paths. GetGroup sorts the input into groups of end-to-end
 * connected pieces. For each piece it records whether the piece keeps its own direction, and for
 * each group whether the group forms a loop. GetPaths passes those three parallel lists to
 * CPath.Join, then fixes each joined path's start vertex, mirror first line, indices and segments,
 * and links it back to this path. GetSection, GetSections and GetDuplicateSections find this
 * path's sections by the origin indices of their end vertices or by intersection with another
 * path's sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public partial class CPath : CCurve, IDirectionObject
    {
        /// <summary>
        /// 指定したインデックスに対応するセクションを返す
        /// </summary>
        public CSection GetSection((int StartIndex, int EndIndex) indices)
        {
            CVertex? firstVertex = null;
            CVertex? lastVertex = null;

            // If any position of this path is a CSegment, the lookup returns null before any
            // section is checked.
            if (this.Positions().Any(p => p is CSegment))
            {
                return null;
            }

            // A section matches only when its first edge's previous vertex has OriginIndex
            // StartIndex and its last edge's next vertex has OriginIndex EndIndex. The first match
            // in Sections order wins. For example, (3, 7) matches a section running from origin
            // vertex 3 to 7 but not one running from 7 to 3.
            foreach (var section in this.Sections)
            {
                firstVertex = section.Edges[0].PrevVertex;
                lastVertex = section.Edges[^1].NextVertex;

                if (firstVertex != null
                    && lastVertex != null
                    && firstVertex.OriginIndex == indices.StartIndex
                    && lastVertex.OriginIndex == indices.EndIndex)
                {
                    return section;
                }
            }

            return null;
        }

        /// <summary>
        /// 指定した複数のインデックス配列に対応する複数のCSectionを返す
        /// </summary>
        public List<CSection> GetSections(List<(int, int)> indexGroup)
        {
            List<CSection> sections = [];
            // Results keep the order of indexGroup. Pairs with no matching section are dropped, so
            // the list can be shorter than the input, and a pair repeated in the input gives a
            // repeated section.
            foreach (var indices in indexGroup)
            {
                var section = this.GetSection(indices);

                if (section != null)
                {
                    sections.Add(section);
                }
            }

            return sections;
        }

        /// <summary>
        /// 指定したパスに線が重複してるセクションを返す。重複してるセクションが無ければ空配列を返します
        /// </summary>
        public List<CSection> GetDuplicateSections(CPath path)
        {
            List<CSection> sections = [];

            foreach (var shapeSection in path.GetSectionToLID())
            {
                // For each section of the other path, only the first section of this path that it
                // intersects is taken. A section of this path crossed by several of the other
                // path's sections is added once per crossing section, so the result can hold the
                // same section more than once.
                foreach (var visibleSection in this.Sections)
                {
                    if (shapeSection.GetIntersection(visibleSection, out _, out _).Count > 0)
                    {
                        sections.Add(visibleSection);
                        break;
                    }
                }
            }

            return sections;
        }

        /// <summary>
        /// 複数のパスグループを、1つのパスにまとめ上げる
        /// </summary>
        public List<CPath> GetPaths(List<CPath> paths, Dictionary<CPath, CVertex> pathToFirst, Dictionary<CPath, List<CVertex>> pathToMirrorVertices)
        {
            List<CPath> newPaths = [];

            // GetGroup runs before the Select lambda reads startGroups and isCloseds, so each
            // group is paired with the direction flags and closed flag at the same index.
            foreach (var (sectionPaths, startGroup, isClosed) in CPath.GetGroup(paths, out var startGroups, out var isCloseds).Select((g, i) => (g, startGroups[i], isCloseds[i])))
            {
                var newPath = CPath.Join(sectionPaths, startGroup, isClosed);

                // When this path is closed but the group did not form a loop, the joined path is
                // set to open.
                if (this.IsClosed)
                {
                    if (!isClosed)
                    {
                        newPath.ChangeClosed(false);
                    }
                }

                // For a closed result, the start vertex stored for this path in pathToFirst is
                // searched in newPath with argument 2. The start is shifted there only if that
                // vertex is visible and one of its neighbouring edges is a mirror edge.
                if (newPath.IsClosed)
                {
                    if (pathToFirst.TryGetValue(this, out CVertex? first))
                    {
                        if (first != null)
                        {
                            var vertex = newPath.SearchVertex(first.Position, 2);

                            if (vertex != null)
                            {
                                if (vertex.IsVisible)
                                {
                                    if (vertex.PrevEdge?.IsMirror == true || vertex.NextEdge?.IsMirror == true)
                                    {
                                        newPath = newPath.Shift(vertex.Position, false);
                                    }
                                }
                            }
                        }
                    }

                    // ミラーしたらなくなるため、始点が反映されていないので、個別に修正する
                    newPath.UpdateFirstVertex();
                    if (pathToMirrorVertices.TryGetValue(this, out List<CVertex>? vertices))
                    {
                        // Exactly two stored mirror vertices are needed. The position on newPath
                        // at their midpoint is looked up, for example vertices at (0,0) and (10,0)
                        // give (5,0), and if it is a CSegment it is marked as the first line.
                        if (vertices.Count == 2)
                        {
                            var firstVertex = newPath.SearchVertex(vertices[0].Position, 2);
                            var lastVertex = newPath.SearchVertex(vertices[1].Position, 2);

                            if (firstVertex != null && lastVertex != null)
                            {
                                var center = (firstVertex.Position + lastVertex.Position) / 2;

                                if (newPath.GetBasePosition(center, null) is CSegment segment)
                                {
                                    if (!segment.IsFirstLine)
                                    {
                                        segment.IsFirstLine = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Indices and segments are rebuilt only after all shifting and flagging is done,
                // and NestingPath links every result back to this path.
                newPath.UpdateAllVertexIndex(true);
                newPath.ResetSegments();
                newPath.NestingPath = this;

                newPaths.Add(newPath);
            }

            return newPaths;
        }

        /// <summary>
        /// 複数のパスを条件に沿って、複数のパスグループに分割する
        /// </summary>
        public static List<List<CPath>> GetGroup(List<CPath> paths, out List<List<bool>> startGroup, out List<bool> isCloseds)
        {
            // The three outputs stay parallel: group i holds the paths, startGroup i holds one
            // flag per path, and isCloseds i holds the loop flag.
            List<List<CPath>> group = [];
            startGroup = [];
            isCloseds = [];

            // 線がない場合は対象外
            var remainingItems = new List<CPath>();
            foreach (var path in paths)
            {
                // Paths with fewer than two positions and invisible paths are skipped, so they
                // appear in none of the outputs.
                if (path.PositionTotals < 2)
                {
                    continue;
                }

                if (path.Invisible)
                {
                    continue;
                }

                var startPoint = path.GetFirstSection().Edges.First().PrevVertex.Position;
                var endPoint = path.GetLastSection().Edges.Last().NextVertex.Position;

                // A closed path, or an open one whose first and last points are equal under
                // argument 2, forms a group by itself with flag true and closed true. Other open
                // paths wait in remainingItems for chaining.
                if (!path.IsClosed)
                {
                    if (!startPoint.Equals(endPoint, 2))
                    {
                        remainingItems.Add(path);
                        continue;
                    }
                }

                group.Add([path]);
                startGroup.Add([true]);
                isCloseds.Add(true);
            }

            while (remainingItems.Count > 0)
            {
                // Each outer pass starts a chain with the first remaining path in its own
                // direction. startPoint and endPoint are the chain's current free ends.
                var baseItem = remainingItems[0];
                var sectionPaths = new List<CPath>() { baseItem };
                var startFlags = new List<bool>() { true };
                bool reverseFlagM = false;

                var startPoint = baseItem.GetFirstSection().Edges.First().PrevVertex.Position;
                var endPoint = baseItem.GetLastSection().Edges.Last().NextVertex.Position;

                remainingItems.Remove(baseItem);

                // グループを探索する
                while (true)
                {
                    CPath? s = null;
                    CPath? e = null;
                    bool reverseFlagS = false;
                    bool reverseFlagE = false;

                    // One scan looks for s touching the chain's start and e touching its end. A
                    // match moves that free end to the far end of the matched path. The flag is
                    // true when the path's own direction already runs along the chain; for
                    // example, an appended path that starts at endPoint gets true.
                    foreach (var remainingItem in remainingItems)
                    {
                        var remainingItemStartPoint = remainingItem.GetFirstSection().Edges.First().PrevVertex.Position;
                        var remainingItemEndPoint = remainingItem.GetLastSection().Edges.Last().NextVertex.Position;

                        if (s == null)
                        {
                            // 開始点をsに格納する
                            if (startPoint.Equals(remainingItemStartPoint, 2))
                            {
                                s = remainingItem;
                                startPoint = remainingItemEndPoint;
                                reverseFlagS = false;
                            }
                            else if (startPoint.Equals(remainingItemEndPoint, 2))
                            {
                                s = remainingItem;
                                startPoint = remainingItemStartPoint;
                                reverseFlagS = true;
                            }
                        }

                        if (e == null)
                        {
                            // 終了点をeに格納する
                            if (endPoint.Equals(remainingItemStartPoint, 2))
                            {
                                e = remainingItem;
                                endPoint = remainingItemEndPoint;
                                reverseFlagE = true;
                            }
                            else if (endPoint.Equals(remainingItemEndPoint, 2))
                            {
                                e = remainingItem;
                                endPoint = remainingItemStartPoint;
                                reverseFlagE = false;
                            }
                        }

                        if (s != null && e != null)
                        {
                            break;
                        }
                    }

                    // Each matched path is removed from remainingItems, so every inner pass either
                    // shrinks the list or ends the chain.
                    if (s != null && e != null)
                    {
                        sectionPaths.Insert(0, s);
                        startFlags.Insert(0, reverseFlagS);

                        remainingItems.Remove(s);

                        // When one path touches both free ends, it alone closes the loop, so it is
                        // prepended once and the group is marked closed.
                        if (s != e)
                        {
                            sectionPaths.Add(e);
                            startFlags.Add(reverseFlagE);

                            remainingItems.Remove(e);

                            // Two different paths whose new far ends meet also close the loop.
                            if (startPoint.Equals(endPoint, 2))
                            {
                                reverseFlagM = true;
                                break;
                            }
                        }
                        else
                        {
                            reverseFlagM = true;
                            break;
                        }
                    }
                    else if (s == null && e == null)
                    {
                        // Nothing touches either free end, so the chain is finished.
                        break;
                    }
                    else if (s != null && e == null)
                    {
                        // 前方のみ隣接がある場合はグループに追加する
                        sectionPaths.Insert(0, s);
                        startFlags.Insert(0, reverseFlagS);

                        remainingItems.Remove(s);
                    }
                    else if (s == null && e != null)
                    {
                        // 後方のみ隣接がある場合はグループに追加する
                        sectionPaths.Add(e);
                        startFlags.Add(reverseFlagE);

                        remainingItems.Remove(e);
                    }
                }

                // 始点と終点が一致していたら閉じたグループとする
                startPoint = sectionPaths[0].GetFirstSection().Edges.First().PrevVertex.Position;
                var endSection = sectionPaths[^1].GetLastSection();
                endPoint = endSection.Edges.Last().NextVertex.Position;

                if (startPoint.Equals(endPoint, 2))
                {
                    reverseFlagM = true;
                }

                // Two line paths are never reported closed. For example, with A from P to Q and B
                // from Q to P, B matches as both s and e and closes the loop in the scan, and then
                // this check resets the flag to false.
                if (sectionPaths.Count == 2)
                {
                    if (sectionPaths[0].IsLine)
                    {
                        if (sectionPaths[1].IsLine)
                        {
                            if (reverseFlagM)
                            {
                                reverseFlagM = false;
                            }
                        }
                    }
                }

                group.Add(sectionPaths);
                startGroup.Add(startFlags);

                isCloseds.Add(reverseFlagM);
            }

            return group;
        }
    }
}
