/*
 * Groups CSection pieces into chains whose ends meet within 1E-10, turns a chain into a single
 * CPath, and orders sections by nearest endpoint. GetGroup walks outward from a seed section,
 * prepending and appending touching sections and recording for each section whether it runs in its
 * own direction. GetPath uses those direction flags to invert reversed pieces and merge their
 * vertex lists so each shared junction appears once, then joins the pieces through CPath.GetGroup
 * and CPath.Join. GetSelectedPath builds a closed path from selected sections and re-inserts their
 * IsStart end vertices, keeping notches. GetSort greedily chains open sections, starting from a
 * given first item.
 */
using System.Text.Json.Serialization;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSection : CObject, IDirectionObject
{
    /// <summary>
    /// Returns one tuple per chain: the sections in chain order, a flag per section that is true
    /// when it is traversed from its first edge's start to its last edge's end, and whether the
    /// chain closes. Each input section lands in exactly one chain, and the caller's list is
    /// untouched because the work is done on a copy.
    /// </summary>
    public static List<Tuple<List<CSection>, List<bool>, bool>> GetGroup(List<CSection> sections)
    {
        var EPS = 1E-10d;

        var sides = new List<Tuple<List<CSection>, List<bool>, bool>>();

        var allSections = new List<CSection>();
        foreach (var section in sections) { allSections.Add(section); }

        // Each pass seeds a new chain with the first leftover section, taken in its own direction,
        // and consumes sections until nothing touches either free end.
        while (allSections.Count > 0)
        {
            bool isClosed = false;

            var section = allSections[0];
            Vector2d startPoint = section.Edges!.First().StartVertex!;
            Vector2d endPoint = section.Edges!.Last().EndVertex!;

            List<CSection> connectedSections = [section];
            List<bool> isStarts = [true];

            allSections.Remove(section);

            while (true)
            {
                CSection? startSection = null;
                CSection? endSection = null;

                bool isStart = false;
                bool isEnd = false;

                // One scan can find both a section to prepend and one to append. startPoint and
                // endPoint move to the far end of a match at once, which the closure check further
                // down relies on.
                foreach (var allSection in allSections)
                {
                    Vector2d oStartPoint = allSection.Edges!.First().StartVertex!;
                    Vector2d oEndPoint = allSection.Edges!.Last().EndVertex!;

                    if (startSection == null)
                    {
                        // A candidate whose start touches the chain start runs away from the
                        // chain, so it is flagged reversed (false); one whose end touches it runs
                        // in chain direction.
                        if (Vector2d.Range(startPoint, oStartPoint) < EPS)
                        {
                            startSection = allSection;
                            startPoint = oEndPoint;
                            isStart = false;
                        }
                        else if (Vector2d.Range(startPoint, oEndPoint) < EPS)
                        {
                            startSection = allSection;
                            startPoint = oStartPoint;
                            isStart = true;
                        }
                    }

                    if (endSection == null)
                    {
                        // At the chain end the flags mirror the start case: touching at the
                        // candidate's start means it continues forward (true).
                        if (Vector2d.Range(endPoint, oStartPoint) < EPS)
                        {
                            endSection = allSection;
                            endPoint = oEndPoint;
                            isEnd = true;
                        }
                        else if (Vector2d.Range(endPoint, oEndPoint) < EPS)
                        {
                            endSection = allSection;
                            endPoint = oStartPoint;
                            isEnd = false;
                        }
                    }

                    if (startSection != null && endSection != null)
                    {
                        break;
                    }
                }

                // Neither end can be extended, so the chain is complete.
                if (startSection == null && endSection == null)
                {
                    break;
                }

                if (startSection != null)
                {
                    connectedSections.Insert(0, startSection);
                    isStarts.Insert(0, isStart);

                    allSections.Remove(startSection);

                    // Only the start grew; rescan for more neighbours.
                    if (endSection == null)
                    {
                        continue;
                    }

                    // The same section touches both free ends, so adding it once closes the ring;
                    // it must not also be appended.
                    if (startSection == endSection)
                    {
                        isClosed = true;
                        break;
                    }
                }

                connectedSections.Add(endSection!);
                isStarts.Add(isEnd);

                allSections.Remove(endSection!);

                // Both ends grew in this pass; if their new far ends meet, the chain is a ring.
                if (startSection != null && Vector2d.Range(startPoint, endPoint) < EPS)
                {
                    isClosed = true;
                    break;
                }
            }

            // The outer ends are recomputed from the direction flags, so a chain that was never
            // extended is still marked closed when its single section starts and ends at the same
            // point, such as a full circle.
            startPoint = isStarts[0] ? connectedSections[0].Edges!.First().StartVertex! : connectedSections[0].Edges!.Last().EndVertex!;
            endPoint = isStarts[isStarts.Count - 1] ? connectedSections[connectedSections.Count - 1].Edges![connectedSections[connectedSections.Count - 1].Edges!.Count - 1].EndVertex! : connectedSections[connectedSections.Count - 1].Edges!.First().StartVertex!;

            if (Vector2d.Range(startPoint, endPoint) < EPS)
            {
                isClosed = true;
            }

            var group = new Tuple<List<CSection>, List<bool>, bool>(connectedSections, isStarts, isClosed);

            sides.Add(group);
        }

        return sides;
    }

    /// <summary>
    /// Builds one CPath from an ordered chain such as a GetGroup result. Returns null when the
    /// pieces do not form exactly one group or an end vertex is missing. An empty isStarts is
    /// filled with true for every section, which changes the caller's list.
    /// </summary>
    public static CPath? GetPath(List<CSection>? connectedSections, List<bool>? isStarts)
    {
        var EPS = 1E-10d;

        int num = connectedSections!.Count;
        if (isStarts!.Count == 0)
        {
            for (int i = 0; i < num; i++)
            {
                isStarts.Add(true);
            }
        }

        var secs = new List<CPath>();
        var verts = new List<CVertex>();

        for (int i = 0; i < num; i++)
        {
            var section = connectedSections[i];

            // The vertex list is taken before cloning; these vertices later supply the data copied
            // back onto the joined path.
            var vertexes = section.Vertices().ToList();

            var section2 = section.Clone(false);
            // Sections that cannot be cloned or yield no path are dropped, together with their
            // vertices.
            if (section2 == null)
            {
                continue;
            }

            var path = section2.GetPath();

            if (path is not { } p)
            {
                continue;
            }

            // Reversed pieces are inverted so all of them run in chain order; the vertex list is
            // reversed to match and each vertex's IsStart is toggled.
            if (!isStarts[i])
            {
                p.Invert();
                vertexes.Reverse();
                vertexes.ForEach(x => x.IsStart = !x.IsStart);
            }

            if (verts.Count == 0)
            {
                verts.AddRange(vertexes);
            }
            else
            {
                // Adjacent pieces share a junction vertex, and only one copy is kept. If the new
                // piece's first vertex has IsStart set, it replaces the previous piece's last
                // vertex; otherwise the previous one stays. Example: [a,b] then [b',c] with
                // b'.IsStart gives [a,b',c].
                if (vertexes[0].IsStart)
                {
                    verts.RemoveAt(verts.Count - 1);
                }
                else
                {
                    vertexes.RemoveAt(0);
                }

                verts.AddRange(vertexes);
            }

            secs.Add(p);

        }

        // The inverted pieces are regrouped and joined by CPath; any result other than one group
        // means they do not form a single continuous path.
        var groups = CPath.GetGroup(secs);

        if (groups.Count == 1)
        {
            var group = groups[0];

            var path = CPath.Join(group.Item1, group.Item2, group.Item3);

            CVertex? startVertex = path.Segments[0].Edges[0].StartVertex;

            SegmentCollection sc = path.Segments;
            EdgeCollection ec = sc[sc.Count - 1].Edges;
            CVertex? endVertex = ec[ec.Count - 1].EndVertex;

            if (startVertex == null || endVertex == null)
            {
                return null;
            }

            // The accumulated list's first and last vertices overwrite the joined path's ends.
            // Interior vertices are matched to path vertices by position within EPS, and IsStart
            // is then set explicitly if it still differs.
            startVertex.CopyFrom(verts[0]);
            endVertex.CopyFrom(verts[verts.Count - 1]);

            for (int i = 1; i < verts.Count - 1; i++)
            {
                CVertex vert1 = verts[i];
                CVertex? vert2 = path.FindVertex(vert1, EPS);
                if (vert2 != null)
                {
                    vert2.CopyFrom(vert1);

                    if (vert2.IsStart != vert1.IsStart)
                    {
                        vert2.IsStart = vert1.IsStart;
                    }
                }
            }

            // Update runs last, after all vertex data has been copied in.
            path.Update();
            return path;
        }

        return null;
    }

    /// <summary>
    /// Joins the selected sections into one path, always joined as closed, and returns null unless
    /// CPath.GetGroup finds exactly one group. Sections lacking a start or end vertex are skipped
    /// entirely.
    /// </summary>
    public static CPath? GetSelectedPath(List<CSection>? selectedSections)
    {
        var EPS = 1E-10d;
        var paths = new List<CPath>();
        var vertexesGT2 = new List<CVertex>();

        foreach (var selectedSection in selectedSections!)
        {
            CVertex? start = selectedSection.Edges!.First().StartVertex;
            CVertex? end = selectedSection.Edges!.Last().EndVertex;

            if (start != null && end != null)
            {
                // End vertices flagged IsStart are remembered, each once by Contains, so they can
                // be re-added to the joined path, which is built from clones.
                if (start.IsStart)
                {
                    if (!vertexesGT2.Contains(start))
                    {
                        vertexesGT2.Add(start);
                    }
                }
                if (end.IsStart)
                {
                    if (!vertexesGT2.Contains(end))
                    {
                        vertexesGT2.Add(end);
                    }
                }

                CSection? oneShot = selectedSection.Clone(false);
                if (oneShot != null)
                {
                    CPath? path = oneShot.GetPath();
                    if (path != null)
                    {
                        paths.Add(path);
                    }
                }
            }
        }

        var groups = CPath.GetGroup(paths);
        if (groups.Count == 1)
        {
            var group = groups[0];

            var path = CPath.Join(group.Item1, group.Item2, true);

            CVertex? startVertex = path.Segments[0].Edges[0].StartVertex;

            SegmentCollection sc = path.Segments;
            EdgeCollection ec = sc[sc.Count - 1].Edges;
            CVertex? endVertex = ec[ec.Count - 1].EndVertex;

            if (startVertex == null || endVertex == null)
            {
                return null;
            }

            foreach (var V in vertexesGT2)
            {
                // Vertices lying at the path's start or end are skipped. Any other vertex is
                // inserted, then looked up again by position, and a CNotch source turns the path's
                // vertex into a notch.
                if (Vector2d.Range(V, startVertex) >= EPS && Vector2d.Range(V, endVertex) >= EPS)
                {
                    path.InsertVertex(V, true);
                    CVertex? pathVertex = path.FindVertex(V, EPS);
                    if (pathVertex != null)
                    {
                        CNotch? notch = V as CNotch;
                        if (notch != null)
                        {
                            pathVertex.ToNotch(notch);
                        }
                    }
                }
            }

            return path;
        }

        return null;
    }

    /// <summary>
    /// Orders unsortedSections by greedy nearest endpoint, starting from firstItem, and returns
    /// firstItem followed by (entered-at-start, section) pairs. The caller's list is emptied as
    /// sections are taken. Returns an empty list if any section lacks end vertices or is closed, or
    /// if unsortedSections starts empty.
    /// </summary>
    public static List<(bool, CSection)> GetSort((bool, CSection) firstItem, List<CSection> unsortedSections)
    {
        var EPS = 1E-10d;

        foreach (var section in unsortedSections)
        {
            CVertex? P0 = section.Edges!.First().StartVertex;
            CVertex? P1 = section.Edges!.Last().EndVertex;

            if (P0 == null || P1 == null)
            {
                return [];
            }

            if (Vector2d.Range(P0, P1) < EPS)
            {
                return [];
            }
        }

        bool isStart = firstItem.Item1;
        CSection firstSec = firstItem.Item2;
        CVertex? firstStart = firstSec.Edges!.First().StartVertex;
        CVertex? firstEnd = firstSec.Edges!.Last().EndVertex;

        if (firstStart == null || firstEnd == null)
        {
            return [];
        }

        // The walk resumes at the free end of the first section: its end when its flag is true,
        // otherwise its start.
        var current = new Vector2d(firstEnd);

        if (!isStart)
        {
            current = new Vector2d(firstStart);
        }

        var sortItems = new List<(bool, CSection)>();

        while (unsortedSections.Count > 0)
        {
            (bool, CSection)? min = null;
            double maxRange = 1E18d;

            foreach (var section in unsortedSections)
            {
                CVertex? P0 = section.Edges!.First().StartVertex;
                CVertex? P1 = section.Edges!.Last().EndVertex;

                if (P0 == null || P1 == null)
                {
                    return [];
                }

                var sP0 = Vector2d.Range(new Vector2d(P0), current);
                var sP1 = Vector2d.Range(new Vector2d(P1), current);

                // Each section is measured from its nearer end to the current point. Because the
                // test is !(range > maxRange), the later section in the list wins on equal
                // distances. Example: current (0,0), start (5,0), end (1,0) gives range 1, entered
                // at its end, so isP0 is false.
                var range = sP0;
                var isP0 = true;
                if (sP1 < sP0)
                {
                    range = sP1;
                    isP0 = false;
                }

                if (!(range > maxRange))
                {
                    maxRange = range;
                    min = (isP0, section);
                }
            }

            if (min == null)
            {
                return [];
            }

            CSection minSec = min.Value.Item2;
            CVertex? minStart = minSec.Edges!.First().StartVertex;
            CVertex? minEnd = minSec.Edges!.Last().EndVertex;

            if (minStart == null || minEnd == null)
            {
                return [];
            }

            // The walk moves to the far end of the chosen section: its end when it was entered at
            // the start, otherwise its start. Continuing the example, current becomes (5,0).
            current = new Vector2d(minEnd);

            if (!min.Value.Item1)
            {
                current = new Vector2d(minStart);
            }

            sortItems.Add(min.Value);
            unsortedSections.Remove(minSec);
        }

        // firstItem is prepended only when at least one section was sorted.
        if (sortItems.Count > 0)
        {
            sortItems.Insert(0, firstItem);
        }

        return sortItems;
    }
}
