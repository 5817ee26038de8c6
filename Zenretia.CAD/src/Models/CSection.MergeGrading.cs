/*
 * Joins a chain of sections into one path, then derives per-size grading rules for section end
 * vertices. GetMergePath clones and orients each section and links neighbouring paths. Each link
 * is either a joint at a common point or a straight adapter. It returns either the joined path or
 * a single resampled boundary segment that carries the notches and end grading. RemoveSeam clears
 * the seams on a section's ends. UpdateExtendGrading and UpdateRatioGrading write new rules onto
 * one end vertex. The extend variant measures a perpendicular offset against a copy of the host
 * path graded to each size. The ratio variant interpolates the rules of another section's two ends
 * through GetRatioRules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public partial class CSection : CObject, IDirectionObject
    {
        /// <summary>
        /// Works only on clones, so the input sections are left as they are. A section is skipped
        /// when it has no edges, when its ends are closer than 2, or when it yields no path.
        /// Returns null if nothing survives, if a joint is missing a vertex, or if a boundary ends
        /// up with fewer than two points.
        /// </summary>
        public static CPath GetMergePath(List<(bool IsReversed, CSection Section)> sortedSections, bool isPath = false)
        {
            var validPaths = new List<CPath>();
            var valueVertices = new List<CVertex>();
            var valueNotches = new List<CNotch>();
            foreach (var (isReversed, section) in sortedSections)
            {
                var sStart = section.Edges.FirstOrDefault()?.StartVertex;
                var sEnd = section.Edges.LastOrDefault()?.EndVertex;

                if (sStart == null || sEnd == null) continue;

                // Skip if start and end are the same (zero length)
                if (sStart.Position.DistanceTo(sEnd.Position) < 2)
                    continue;

                var sSection = section.Clone(false);
                if (sSection == null)
                    continue;
                // The clone is reversed when IsReversed is false and kept as is when it is true.
                if (!isReversed)
                {
                    sSection = sSection.Reverse();
                    if (sSection == null)
                        continue;
                }

                // Skip if no path
                var sPath = sSection.GetPath();
                if (sPath == null)
                    continue;

                validPaths.Add(sPath);

                // Vertices and notches of every accepted path are gathered in order; only the
                // boundary branch uses them, to place notches and copy end grading.
                var newVertices = sPath.AllVertices;
                valueVertices.AddRange(newVertices);

                var newNotches = sPath.Notches();
                valueNotches.AddRange(newNotches);
            }

            if (validPaths.Count == 0) return null;

            // For each adjacent pair of valid paths, if their endpoints
            // touch or intersect, join them at that point; otherwise
            // bridge the gap with a small straight adapter.
            var mergedCurves = new List<CPath>();
            var adapterSegs = new List<(CPath Prev, CPath Adapter)>();

            // Each pair compares the last segment of path i with the first segment of path i+1, so
            // a joint changes at most those two segments.
            for (int i = 0; i < validPaths.Count - 1; i++)
            {
                var path1 = validPaths[i].Segments.Last();
                var path2 = validPaths[i + 1].Segments.First();

                var segA = path1.Edges.First().StartVertex;
                var segB = path1.Edges.Last().EndVertex;
                var nextA = path2.Edges.First().StartVertex;
                var nextB = path2.Edges.Last().EndVertex;
                if (segA == null || segB == null || nextA == null || nextB == null)
                    return null;

                var points = new List<Vector2d>
                {
                    segB.Position, nextA.Position
                };

                var inter = path1.GetIntersection(path2, points, true);

                var splitSegments = new List<CSegment>();
                // A join is attempted when the facing ends are closer than 2 or when
                // GetIntersection reports a point.
                if (segB.Position.DistanceTo(nextA.Position) < 2 || inter.HasValue)
                {
                    // The result is used only when Extend returns exactly two segments; any other
                    // count falls through to the adapter branch.
                    splitSegments = CSegment.Extend(path1, path2, 27);
                    if (splitSegments.Count == 2)
                    {
                        // Replace the touching segments with the ones joined at the intersection
                        validPaths[i].Segments.Remove(path1, true);
                        // The outer ends are reattached so that only the shared joint moves.
                        splitSegments[0].Edges.First().StartVertex = segA;
                        validPaths[i].Segments.Add(splitSegments[0]);
                        validPaths[i].Refresh();

                        validPaths[i + 1].Segments.Remove(path2, true);
                        splitSegments[1].Edges.Last().EndVertex = nextB;
                        validPaths[i + 1].Segments.Insert(0, splitSegments[1]);
                        validPaths[i + 1].Refresh();
                    }
                }

                // Covers both a gap that was never joined and a join attempt whose Extend result
                // did not have two segments.
                if (splitSegments.Count != 2)
                {
                    // Gap segment: create a straight adapter between the two path endpoints
                    var adapter = CPath.FromSegment(
                        CSegment.FromEdge(CEdge.CreateLine(segB.Position, nextA.Position)));

                    adapterSegs.Add((validPaths[i], adapter));
                    // mergedCurves remembers the adapters so the boundary branch samples them by
                    // their endpoints instead of dividing them.
                    mergedCurves.Add(adapter);
                }
            }

            // Insert adapters immediately after their preceding path
            foreach (var (prev, adapter) in adapterSegs)
            {
                // Lookup by reference keeps each adapter right after its own path even as earlier
                // insertions shift indices: with [A,B,C] and adapters X after A and Y after B, the
                // list becomes [A,X,B,C] and then [A,X,B,Y,C].
                int idx = validPaths.IndexOf(prev);
                if (idx >= 0)
                {
                    validPaths.Insert(idx + 1, adapter);
                }
            }

            CPath merged;
            // With isPath the paths, adapters included, go to CPath.Merge; otherwise they are
            // flattened into points.
            if (isPath)
            {
                merged = CPath.Merge(validPaths, new List<CPath>(), false);
            }
            else
            {
                // Boundary: collect the points of all curves into a single segment
                var boundaryPoints = new List<Vector2d>();
                for (int i = 0; i < validPaths.Count; i++)
                {
                    var curve = validPaths[i];
                    var curveStart = curve.Segments.First().Edges.First().StartVertex;
                    var curveEnd = curve.Segments.Last().Edges.Last().EndVertex;
                    if (curveStart == null || curveEnd == null)
                        return null;

                    List<Vector2d> curvePoints;
                    if (curve.IsLine)
                    {
                        // Adapters and lines shorter than 4 are sampled through GetPoints(1);
                        // longer lines are sampled through DividePoints(3) on their two ends.
                        if (mergedCurves.Contains(curve) || curve.Length < 4)
                            curvePoints = curve.GetPoints(1).ToList();
                        else
                            curvePoints = (curveStart.Position, curveEnd.Position).DividePoints(3).ToList();
                    }
                    else
                    {
                        curvePoints = curve.Flatten(2);
                    }

                    for (int j = 0; j < curvePoints.Count; j++)
                    {
                        // A point within 2 of any point already collected is dropped, so shared
                        // joint points appear once.
                        if (!curvePoints[j].IsNearAny(boundaryPoints, 2))
                            boundaryPoints.Add(curvePoints[j]);
                    }
                }

                if (boundaryPoints.Count < 2) return null;

                var boundarySegment = CSegment.FromPoints(boundaryPoints, false);
                // All notches gathered from the source paths are placed onto the new segment.
                boundarySegment.SetNotches(valueNotches, true);
                merged = CPath.FromSegment(boundarySegment);
                merged.AllVertices.ForEach(vertex => vertex.DeleteSeam());
                merged.Update();

                var valueStart = merged.Segments.First().Edges.First().StartVertex;
                if (valueStart != null)
                {
                    // The new ends take their grading from the first and last vertex gathered from
                    // the source paths.
                    valueStart.CopyGrading(valueVertices[0]);
                }
                var valueEnd = merged.Segments.Last().Edges.Last().EndVertex;
                if (valueEnd != null)
                {
                    valueEnd.CopyGrading(valueVertices[valueVertices.Count - 1]);
                }
            }

            return merged;
        }

        /// <summary>
        /// Open sections only. The inner seams are always cleared, and the outer seams are cleared
        /// only at the open ends of the owning path. A section that is alone in an open path loses
        /// all four.
        /// </summary>
        public void RemoveSeam()
        {
            if (IsClosed) return;

            var start = this.Edges.FirstOrDefault()?.StartVertex;
            var end = this.Edges.LastOrDefault()?.EndVertex;

            if (start == null || end == null) return;

            // Remove the seam on the section's side of both ends
            start.SeamOut = 0;
            end.SeamIn = 0;
            var path = this.Path;
            if (path == null || path.IsClosed) return;

            // At the open ends of the path the outer side goes too
            var sections = path.Sections;
            if (ReferenceEquals(sections[0], this))
            {
                start.SeamIn = 0;
            }

            if (ReferenceEquals(sections[sections.Count - 1], this))
            {
                end.SeamOut = 0;
            }
        }

        /// <summary>
        /// Updates the extend grading for this section based on a reference section.
        /// </summary>
        public void UpdateExtendGrading(CSection referenceSection, bool isStart, int sampleIndex = -1)
        {
            // anchorCrv is the vertex whose rules are replaced; every early return below leaves
            // its existing rules unchanged.
            var startEnd = this.Edges.FirstOrDefault()?.StartVertex;
            var endEnd = this.Edges.LastOrDefault()?.EndVertex;
            if (startEnd == null || endEnd == null) return;
            CVertex anchorCrv = isStart ? startEnd : endEnd;

            if (sampleIndex < 0) return;

            // The rule count and rule types come from the first position of the reference section
            // that has any rules.
            var position = referenceSection.Positions()
                .FirstOrDefault(p => p.GRules.Count > 0);

            if (position == null) return;

            var hostPath = referenceSection.Path;
            if (hostPath == null) return;

            var hostSections = hostPath.Sections;
            int hostIndex = hostSections.IndexOf(referenceSection);
            if (hostIndex < 0) return;

            var nestPath = this.Path;
            int targetIndex = nestPath != null ? nestPath.Sections.IndexOf(this) : -1;
            // Perpendicular offset of this section's end from the ungraded reference; each size is
            // compared against it.
            Vector2d? targetLen = referenceSection.VerticalLengthOf(this, isStart);
            if (!targetLen.HasValue) return;
            // Copy the rule sizes with zeroed values
            var rules = position.GRules;
            var startRule = rules.Select(r => new CGRule { Type = r.Type, Relative = Vector2d.Zero, Absolute = Vector2d.Zero }).ToList();

            if (sampleIndex >= startRule.Count) return;

            for (int i = 0; i < startRule.Count; i++)
            {
                // The sample size keeps zero for both Absolute and Relative.
                if (i == sampleIndex) continue;

                // Grade a copy of the host path to this size
                var sectionToApply = hostPath.Clone(false);
                sectionToApply.UpdateGrading(i);
                if (hostIndex >= sectionToApply.Sections.Count) return;

                var section = sectionToApply.Sections[hostIndex];

                // Grade a copy of the nest path as well when this section belongs to one
                var targetSection = this;
                if (nestPath != null && targetIndex >= 0)
                {
                    var nestClone = nestPath.Clone(false);
                    nestClone.UpdateGrading(i);
                    if (targetIndex >= nestClone.Sections.Count) return;
                    targetSection = nestClone.Sections[targetIndex];
                }

                // Absolute for size i is how far the graded offset differs from the ungraded one.
                Vector2d? hostLen = section.VerticalLengthOf(targetSection, isStart);
                if (!hostLen.HasValue) return;

                // Store the difference to the sample size
                startRule[i].Absolute = hostLen.Value - targetLen.Value;
            }

            // Rules before the sample are relative to the next one
            for (int j = sampleIndex - 1; j >= 0; j--)
                startRule[j].Relative = startRule[j].Absolute - startRule[j + 1].Absolute;

            // Rules after the sample are relative to the previous one
            for (int k = sampleIndex + 1; k < startRule.Count; k++)
                startRule[k].Relative = startRule[k].Absolute - startRule[k - 1].Absolute;

            // Relative values step away from the sample: with four rules, sample 1 and Absolute
            // [a0,0,a2,a3], Relative becomes [a0,0,a2,a3-a2].
            anchorCrv.GRules = startRule;
        }

        /// <summary>
        /// Interpolates the rules of the target section's two ends at the position of this
        /// section's chosen end. A negative sampleIndex, a target without graded positions, a
        /// missing end, or a zero-length target all leave the anchor unchanged.
        /// </summary>
        public void UpdateRatioGrading(CSection targetSection, bool isStart, int sampleIndex = -1)
        {
            var startEnd = this.Edges.FirstOrDefault()?.StartVertex;
            var endEnd = this.Edges.LastOrDefault()?.EndVertex;
            if (startEnd == null || endEnd == null) return;
            CVertex anchorCrv = isStart ? startEnd : endEnd;

            if (sampleIndex < 0) return;

            var position = targetSection.Positions().FirstOrDefault(p => p.GRules.Count > 0);
            if (position == null) return;

            var targetStart = targetSection.Edges.FirstOrDefault()?.StartVertex;
            var targetEnd = targetSection.Edges.LastOrDefault()?.EndVertex;
            if (targetStart == null || targetEnd == null) return;

            var rules = GetRatioRules(anchorCrv, targetStart, targetEnd);
            if (rules.Count == 0) return;

            // Each rule is written as a new CGRule holding the computed values.
            anchorCrv.GRules = rules.Select(r => new CGRule { Type = r.Type, Relative = r.Relative, Absolute = r.Absolute }).ToList();
        }

        /// <summary>
        /// The step from the end of <paramref name="section"/> (its start with
        /// <paramref name="isStart"/>) square onto this section; null where there is no square foot.
        /// </summary>
        public Vector2d? VerticalLengthOf(CSection section, bool isStart)
        {
            // The chosen end is dropped square onto this section through GetPerpendicular. The
            // result is the vector from that end to the foot, so it points toward this section.
            var end = isStart ? section.FirstVertex : section.LastVertex;
            if (end == null) return null;
            return GetPerpendicular(end.Position, out _, out _, out _, out _) - end.Position;
        }

        /// <summary>
        /// The rules that keep <paramref name="anchor"/> at its place between the two ends: each size
        /// takes the ends' rules weighted by where the anchor stands along the line between them.
        /// </summary>
        private static List<CGRule> GetRatioRules(CVertex anchor, CVertex start, CVertex end)
        {
            var line = end.Position - start.Position;
            var lengthSquared = Vector2d.Dot(line, line);
            if (lengthSquared == 0) return [];
            // t is the anchor's projection onto the start-to-end line and is not clamped. With
            // start (0,0), end (10,0) and anchor (2.5,4), t is 0.25, so each value is 0.75 of the
            // start rule plus 0.25 of the end rule; an anchor beyond the end extrapolates.
            var t = Vector2d.Dot(anchor.Position - start.Position, line) / lengthSquared;
            // Only indices present on both ends are produced, and each rule takes the start
            // vertex's Type.
            var count = Math.Min(start.GRules.Count, end.GRules.Count);
            return Enumerable.Range(0, count).Select(i => new CGRule
            {
                Type = start.GRules[i].Type,
                Relative = start.GRules[i].Relative * (1 - t) + end.GRules[i].Relative * t,
                Absolute = start.GRules[i].Absolute * (1 - t) + end.GRules[i].Absolute * t,
            }).ToList();
        }
    }
}
