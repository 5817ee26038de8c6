/*
 * Derives grading rules (lists of CGRule) for positions on this path and assigns them. The rules
 * come from neighbouring reference positions, from sections matched against other paths, or from
 * per-size displacement vectors taken from grading paths. Most routines find a span's start and
 * end vertices through a section's OldEdges and pass them, with the graded position and
 * sampleIndex, to ComputeGRules. Each target then receives its own copy of the result. Helpers
 * clear or copy grading, remove landmarks, and test whether points coincide with the ends of an
 * open path within EPSILON_2X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using NetTopologySuite.Geometries;
using SkiaSharp;
namespace Zenretia.CAD.Models
{
    public partial class CPath : CCurve, IDirectionObject
    {
        /// <summary>
        /// Rules are computed once, with positions[0] as the graded position and the two neighbours
        /// as span ends. Only bias vertices in positions receive them; other positions are left
        /// untouched. A null neighbour or an empty list returns without changes.
        /// </summary>
        public void UpdateGRules(CPosition prevPosition, CPosition nextPosition, List<CPosition> positions, int sampleIndex = -1)
        {
            if (prevPosition == null || nextPosition == null)
                return;
            if (positions.Count == 0)
                return;
            var gRules = ComputeGRules(positions[0], prevPosition, nextPosition, sampleIndex);
            foreach (var position in positions)
            {
                if (!position.IsBiasVertex())
                    continue;
                // Each position gets a fresh list, so later changes to one position's list do not
                // affect another's.
                position.GRules = gRules.Select(v => v).ToList();
            }
        }
        /// <summary>
        /// Collects this path's sections against each target path, keeping the non-empty groups,
        /// and against each tool path, keeping only those that give exactly one section. Decides
        /// which end vertices are parameters to grade and which are the two outer reference
        /// positions, then grades each parameter through the first overload.
        /// </summary>
        public void UpdateGRules(
            List<CPath> targetPaths,
            List<CPath> toolPaths,
            int sampleIndex = -1)
        {
            List<CSection> targetPathSectionSegments = null, toolPathSectionSegments = null;
            List<List<CSection>> gSections = new List<List<CSection>>();
            foreach (var targetPath in targetPaths)
            {
                targetPathSectionSegments = this.ComputeGSection(targetPath);
                if (targetPathSectionSegments.Count <= 0)
                    continue;
                gSections.Add(targetPathSectionSegments);
            }
            List<CSection> toolPathsSectionSegments = new List<CSection>();
            foreach (var toolPath in toolPaths)
            {
                toolPathSectionSegments = this.ComputeGSection(toolPath);
                // Tool paths giving zero or several sections are dropped, so the indices used
                // below refer only to the kept ones.
                if (toolPathSectionSegments.Count != 1)
                    continue;
                toolPathsSectionSegments.Add(toolPathSectionSegments[0]);
            }
            if (gSections.Count <= 0) return;
            else if (toolPathsSectionSegments.Count == 0) return;
            else if (toolPathsSectionSegments.Count != (((gSections.Count - 1) * 2))) return;
            List<CPosition> GPositions = new List<CPosition>();
            List<CPosition> GPositionParameters = new List<CPosition>();
            for (int i = 0; i < gSections.Count; i++)
            {
                var gSection = gSections[i];
                // The group's span runs from the start of its first section to the end of its last
                // section.
                var pBias = gSection.First().OldEdges().First().StartVertex;
                var pBiasEdges = gSection.Last().OldEdges();
                var pNext = pBiasEdges[pBiasEdges.Count - 1].EndVertex;

                if (pBias == null || pNext == null)
                    continue;
                if (i == 0)
                {
                    // The first group is compared with tool section 0.
                    var section = toolPathsSectionSegments[i * 2];
                    var pBiasRef = section.OldEdges().First().StartVertex;
                    var pBiasEdgesRef = section.OldEdges();
                    var pNextRef = pBiasEdgesRef[pBiasEdgesRef.Count - 1].EndVertex;


                    if (pBiasRef == null || pNextRef == null)
                        continue;
                    // If the group's start coincides with either end of the tool section, that
                    // start is the shared vertex and is graded, and the far end becomes an outer
                    // reference. Otherwise the roles are swapped.
                    if (pBias.Position.Equals(pBiasRef.Position, CGConstants.EPSILON_2X)
                        || pBias.Position.Equals(pNextRef.Position, CGConstants.EPSILON_2X))
                    {
                        GPositionParameters.Add(pBias);
                        GPositions.Add(pNext);
                    }
                    else
                    {
                        GPositionParameters.Add(pNext);
                        GPositions.Add(pBias);
                    }
                }
                else if (i == gSections.Count - 1)
                {
                    // The last group is compared with tool section (i - 1) * 2 + 1. With 3 groups,
                    // i = 2 gives index 3, the last tool section.
                    var section = toolPathsSectionSegments[(i - 1) * 2 + 1];
                    var pBiasRef = section.OldEdges().First().StartVertex;
                    var pBiasEdgesRef = section.OldEdges();
                    var pNextRef = pBiasEdgesRef[pBiasEdgesRef.Count - 1].EndVertex;

                    if (pBiasRef == null || pNextRef == null)
                        continue;
                    if (pBias.Position.Equals(pBiasRef.Position, CGConstants.EPSILON_2X)
                        || pBias.Position.Equals(pNextRef.Position, CGConstants.EPSILON_2X))
                    {
                        GPositionParameters.Add(pBias);
                        GPositions.Add(pNext);
                    }
                    else
                    {
                        GPositionParameters.Add(pNext);
                        GPositions.Add(pBias);
                    }
                }
                else
                {
                    // Interior groups add both ends as parameters and no outer reference.
                    GPositionParameters.Add(pBias);
                    GPositionParameters.Add(pNext);
                }
            }
            // Only the first and last groups add to GPositions, so the count is 2 only when both
            // passed their null checks. GPositions[0] then acts as the previous neighbour and
            // GPositions[1] as the next.
            if (GPositions.Count != 2) return;
            if (GPositionParameters.Count == 0) return;
            foreach (var gpParam in GPositionParameters)
            {
                // The single-item list makes gpParam both the rule source and the target, so it is
                // assigned only if it is a bias vertex.
                this.UpdateGRules(
                    GPositions[0],
                    GPositions[1],
                    new List<CPosition>() { gpParam },
                    sampleIndex);
            }

        }

        /// <summary>
        /// 刻度变换重构M、V、P。
        /// </summary>
        /// <param name="sizes">size列表</param>
        public void UpdateGRules(List<CPath> gradingPaths,List<string> sizes, int sampleIndex = -1)
        {
            // sampleIndex both picks the base size from sizes and marks which grading path
            // corresponds to this path, so that path is skipped below.
            if (sampleIndex < 0) return;
            if (gradingPaths.Count != sizes.Count) return;
            string size = sizes[sampleIndex];
            List<CPosition> firstPositions = this.CollectPositions().ToList();
            if (firstPositions.Count == 0) return;

            // positionM[j][i] holds the offset of this path's position j in size i. The sample
            // column, and any position left unmatched, keep the default vector.
            var positionM = new Vector2d[firstPositions.Count][];

            for (int i = 0; i < firstPositions.Count; i++)
            {
                positionM[i] = new Vector2d[sizes.Count];
            }
            var matchOptions = new MatchOptions()
            {
                AlignMode = SizeAlignMode.GeomAvgNearTargetSize
            };
            for (int i = 0; i < gradingPaths.Count; i++)
            {
                if (i != sampleIndex)
                {
                    CPath gradingPath = gradingPaths[i];
                    List<CPosition> gradingpositions = gradingPath.CollectPositions().ToList();
                    // With equal position counts the positions pair by index. For example, if
                    // position 2 sits at (10,5) here and at (12,6) in size i, its offset is (2,1).
                    if (gradingpositions.Count == firstPositions.Count)
                    {
                        for (int j = 0; j < firstPositions.Count; j++)
                        {
                            var position = firstPositions[j];
                            var matchedPosition = gradingpositions[j];
                            positionM[j][i] = matchedPosition.Position - position.Position;
                        }
                    }
                    else
                    {
                        // Otherwise the matcher pairs positions using GeomAvgNearTargetSize
                        // alignment. Only a Vector2d target is used; a position without a match
                        // keeps the default offset.
                        var matchedPositions = GradingPointMatcher.Instance.Match(this, gradingPath, matchOptions);
                        for (int j = 0; j < firstPositions.Count; j++)
                        {
                            var v = matchedPositions
                            .FirstOrDefault(pm => pm.Sample == firstPositions[j])?.Target;
                            if (v is Vector2d mp)
                            {
                                positionM[j][i] = mp - firstPositions[j].Position;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < firstPositions.Count; i++)
            {
                // Each position receives the full size list, the base size and its own row of
                // offsets.
                firstPositions[i].SetGRules(sizes, size, positionM[i]);
            }

            // The parameterless refresh runs only after every position has its offsets set.
            this.UpdateGRules();
        }
        /// <summary>
        /// Grades only this path's two ends: the first segment's start vertex and the last
        /// segment's end vertex. Each end is located on topPath or bottomPath, that edge's grading
        /// section is taken, and rules are computed between the section's start and end vertices.
        /// An empty result leaves the vertex's existing rules in place.
        /// </summary>
        public void UpdateGRules(CPath topPath, CPath bottomPath, int sampleIndex = -1)
        {
            if (sampleIndex < 0) return;
            var vTop = this.Segments[0].Edges[0].StartVertex;
            var lastEdges = this.Segments[this.Segments.Count - 1].Edges;
            var vBottom = lastEdges[lastEdges.Count - 1].EndVertex;

            if (vTop == null || vBottom == null)
                return;
            // Of the many out parameters, only the target edge is used.
            topPath.GetTargetInfo(vTop.Position, CGConstants.EPSILON, out _, out _, out _, out _, out _, out _, out var topTargetEdge, out var _);
            var topGrading = topPath.GetGradingSection(topTargetEdge);
            if (topGrading != null)
            {
                var topGradingStartVertex = topGrading.OldEdges().First().StartVertex;
                var topGradingEndVertex = topGrading.OldEdges().Last().EndVertex;
                var rules = ComputeGRules(vTop, topGradingStartVertex, topGradingEndVertex, sampleIndex);
                if (rules.Count > 0)
                    vTop.GRules = rules.Select(v => v).ToList();
            }

            bottomPath.GetTargetInfo(vBottom.Position, CGConstants.EPSILON, out _, out _, out _, out _, out _, out _, out var bottomTargetEdge, out var _);
            var bottomGrading = bottomPath.GetGradingSection(bottomTargetEdge);
            if (bottomGrading != null)
            {
                var bottomGradingStartVertex = bottomGrading.OldEdges().First().StartVertex;
                var bottomGradingEndVertex = bottomGrading.OldEdges().Last().EndVertex;
                var rules = ComputeGRules(vBottom, bottomGradingStartVertex, bottomGradingEndVertex, sampleIndex);
                if (rules.Count > 0)
                    vBottom.GRules = rules.Select(v => v).ToList();
            }
        }

        /// <summary>
        /// Builds a map from input points to computed rules without assigning them to any position.
        /// A point at an existing bias vertex is graded over the span from the start of the bias
        /// section before it to the end of the bias section after it. Any other point is wrapped in
        /// a new CVertex and graded over the bias section of the edge it lies on within EPSILON.
        /// Points whose lookups fail, or whose rules come out empty, are left out of the map.
        /// </summary>
        public Dictionary<Vector2d, List<CGRule>> GetPositionToGRules(List<Vector2d> positions, int sampleIndex = -1)
        {
            if (sampleIndex < 0) return new Dictionary<Vector2d, List<CGRule>>();
            Dictionary<Vector2d, List<CGRule>> gRules = new Dictionary<Vector2d, List<CGRule>>();
            foreach (var position in positions)
            {
                var gradingPosition = this.FindGradingPosition(position, CGConstants.EPSILON_2X);
                CVertex startVertex, endVertex;
                if (gradingPosition != null && gradingPosition.IsBiasVertex())
                {
                    var topSection = this.GetBiasSection((gradingPosition as CVertex)?.PrevEdge);
                    if (topSection == null) continue;
                    var bottomSection = this.GetBiasSection((gradingPosition as CVertex)?.NextEdge);
                    if (bottomSection == null) continue;
                    startVertex = topSection.OldEdges().First().StartVertex;
                    endVertex = bottomSection.OldEdges().Last().EndVertex;
                }
                else
                {
                    gradingPosition = new CVertex(position);
                    if (!this.TryGetTargetInfo(position, CGConstants.EPSILON, out _, out _, out _, out _, out _, out _, out var targetEdge, out var _))
                        continue;
                    if (targetEdge == null) continue;
                    var section = this.GetBiasSection(targetEdge);
                    if (section == null) continue;
                    startVertex = section.OldEdges().First().StartVertex;
                    endVertex = section.OldEdges().Last().EndVertex;
                }

                if (startVertex != null && endVertex != null && gradingPosition != null)
                {
                    var gRulesList = ComputeGRules(
                      gradingPosition,
                      startVertex,
                      endVertex,
                      sampleIndex);
                    if (gRulesList.Count > 0)
                    {
                        // A point equal to a key already in the map makes Dictionary.Add throw.
                        gRules.Add(position, gRulesList);
                    }
                }
            }

            return gRules;
        }
        /// <summary>
        /// Clears rules in two ways: every vertex is given a new empty list, then each grading
        /// position is cleared. Returns this path so calls can be chained.
        /// </summary>
        public CPath DeleteGradingPositions()
        {
            this.CollectVertices().ForEach(v => v.GRules = new List<CGRule>());
            this.GradingPositions().ToList().ForEach(p => p.ClearGRules());
            return this;
        }

        /// <summary>
        /// Each position copies grading from the origin's grading position found near the same
        /// coordinate within EPSILON_2X. Rules are refreshed once, after all positions are copied.
        /// </summary>
        public void CopyGrading(CPath origin)
        {
            if (origin == null)
                return;
            foreach (var position in this.CollectPositions())
            {
                var gradingPosition = origin.TryFindGradingPosition(position.Position, CGConstants.EPSILON_2X);
                position.CopyGrading(gradingPosition);
            }
            this.UpdateGRules();
        }

        public void DeleteLandmark()
        {
            this.CollectVertices().ForEach(v => v.DeleteLandmark());
        }
        public void Check()
        {
            var positions = new List<CPosition>();
            var nonCornerPositions = new List<CPosition>();
            var gRules = new Dictionary<CPosition, List<CGRule>>();
            var vList = this.CollectVertices();
            foreach (var position in vList)
            {
                positions.Add(position);
                if (position.IsBiasVertex())
                {
                    nonCornerPositions.Add(position);
                    gRules[position] = position.GRules.Select(r => (CGRule)r.Clone()).ToList();
                }
            }
            var notaches = this.GetNotches().ToList();

            var edges = this.GetEdges().ToList();
        }
        /// <summary>
        /// Returns true only for an open path whose two ends are distinct and where point matches
        /// either end within EPSILON_2X. A closed path, or one whose ends coincide, returns false.
        /// </summary>
        public bool CheckEndPoint(Vector2d point)
        {
            if (this.IsClosed)
                return false;
            var p1 = this.Segments[0].Edges[0].StartVertex.Position;
            var lastEdges = this.Segments[this.Segments.Count - 1].Edges;
            var p2 = lastEdges[lastEdges.Count - 1].EndVertex.Position;

            if (p1.Equals(p2, CGConstants.EPSILON_2X))
                return false;
            if (p1.Equals(point, CGConstants.EPSILON_2X))
                return true;
            return p2.Equals(point, CGConstants.EPSILON_2X);
        }
        /// <summary>
        /// Accepts exactly two points and compares them with the path's end pair through
        /// ArePointsMatched. Closed paths, missing end vertices or coinciding ends return false.
        /// </summary>
        public bool CheckEndPoints(List<Vector2d> points)
        {
            if (this.IsClosed)
                return false;
            if (points.Count != 2)
                return false;
            CVertex? v1 = this.Segments[0].Edges[0].StartVertex;
            var lastEdges = this.Segments[this.Segments.Count - 1].Edges;
            CVertex? v2 = lastEdges[lastEdges.Count - 1].EndVertex;
            if (v1 == null || v2 == null)
                return false;

            if (v1.Position.Equals(v2.Position, CGConstants.EPSILON_2X))
                return false;

            return CGConstants.ArePointsMatched((v1.Position, v2.Position), (points[0], points[1]), CGConstants.EPSILON_2X);
        }


    }
}
