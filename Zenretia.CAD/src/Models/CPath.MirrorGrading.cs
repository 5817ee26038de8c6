/*
 * Holds the notch, mirror-line and grading logic of the pattern curve. Notches are copied onto
 * other paths they lie on, or turned back into plain vertices. A mirror line is marked by flagging
 * one segment with IsMirror; UpdateMirrorLine may first divide the path and return a new piece.
 * Grading moves vertices by per-size offsets taken from each section's end rules. Missing rules
 * are derived from neighbouring positions or from dividing points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;


namespace Zenretia.CAD.Models
{
    /// <summary>
    ///     패턴 도안 線 (PATTERN DRAFTING CURVE)
    /// </summary>
    public partial class CPath : CCurve, IDirectionObject
    {
        /// <summary>
        /// Copies each notch of this path onto every other path whose curve passes through the
        /// notch position. The vertex is appended with a 0.01 tolerance; if that gives null, one is
        /// created carrying the notch's IsGrading flag. Notch properties and grading are then
        /// copied onto it.
        /// </summary>
        private void AttachNotchesTo(List<CPath> othPaths)
        {
            if (!othPaths.Any()) return;
            if (!IsValid()) return;
            var line = Layer.Type;
            // Contour-layer paths never hand their notches to other paths.
            if (line == CLayerType.Contour) return;

            var notches = GetVertices().OfType<CNotch>().ToList();
            if (!notches.Any()) return;

            foreach (var othPath in othPaths)
            {
                foreach (var notch in notches)
                {
                    if (!othPath.IsOnPath(notch.Position)) continue;
                    var vertex = othPath.AppendVertex(notch.Position, 0.01);
                    vertex ??= othPath.CreateVertex(notch.Position, notch.IsGrading);
                    if (vertex != null)
                    {
                        vertex.CopyFrom(notch);
                        vertex.CopyGrading(notch);
                    }
                }

                // Runs once per other path, after all notches are placed on it.
                othPath.Update();
            }
        }

        /// <summary>
        ///     ノッチを削除します (Remove all notches)
        /// </summary>
        public void DeleteNotch()
        {
            // The list is built before any conversion, so the loop runs over a fixed snapshot of
            // the notches.
            var notches = GetVertices().OfType<CNotch>().ToList();
            for (var i = 0; i < notches.Count; i++) notches[i].ToVertex();
            UpdatePath();
        }

        /// <summary>
        ///     Update mirror line with new segment (line symmetry)
        ///     このパスの対称線を指定されたセグメントに更新します。
        /// </summary>
        /// <param name="mirrorSegment">対称線を表すセグメント</param>
        public void SetMirrorLine(CSegment? mirrorSegment)
        {
            // Existing flags are cleared first, so a null or invalid segment simply removes the
            // mirror line.
            DeleteMirrorLine();
            if (mirrorSegment == null) return;
            if (!mirrorSegment.IsValid()) return;
            // The mirror line runs from the first edge's start vertex to the last edge's end
            // vertex.
            var stVertex = mirrorSegment.Edges[0].StartVertex;
            var arc = mirrorSegment.Edges;
            var enVertex = arc[arc.Count - 1].EndVertex;
            if (stVertex == null || enVertex == null) return;
            CutAlongLine(stVertex.Position, enVertex.Position);
        }

        internal void SetMirrorLinePoints(Vector2d mSt, Vector2d mEn)
        {
            DeleteMirrorLine();
            CutAlongLine(mSt, mEn);
        }

        /// <summary>
        /// Flags only the first valid segment whose two end points lie on the mirror line and
        /// overlap its span; no geometry is split. UpdatePath runs even when no segment matched.
        /// </summary>
        private void CutAlongLine(Vector2d mSt, Vector2d mEn)
        {
            CVertex? prevVertex = null, lastVertex = null;
            foreach (var segment in Segments)
            {
                if (!segment.IsValid()) continue;
                prevVertex = segment.Edges[0].StartVertex;
                var arc = segment.Edges;
                lastVertex = arc[arc.Count - 1].EndVertex;

                if (prevVertex == null || lastVertex == null) continue;
                if (!IsBetweenWithTolerance(prevVertex.Position, lastVertex.Position, mSt, mEn, 0.01)) continue;
                segment.IsMirror = true;
                break;
            }

            UpdatePath();
        }

        /// <summary>
        /// Both points must lie within tol of the infinite line through basePos towards perpPos;
        /// since norm is a unit vector, the cross product is the perpendicular distance. Their
        /// projections must then overlap [0, length] by at least tol. Example: base (0,0), perp
        /// (10,0), st (2,0), en (5,0) gives min(5,10) - max(2,0) = 3, so true. With st (12,0), en
        /// (15,0) it gives 10 - 12 = -2, so false.
        /// </summary>
        private static bool IsBetweenWithTolerance(Vector2d stPos, Vector2d enPos, Vector2d basePos, Vector2d perpPos,
            double tol = 0.01)
        {
            var dir = perpPos - basePos;
            var length = dir.Magnitude();
            // A degenerate line, shorter than tol, never matches.
            if (length < tol) return false;
            var norm = dir.Normalize();
            if (Math.Abs(norm.Cross(stPos - basePos)) > tol) return false;
            if (Math.Abs(norm.Cross(enPos - basePos)) > tol) return false;
            var stDot = norm.Dot(stPos - basePos);
            var enDot = norm.Dot(enPos - basePos);
            return Math.Min(Math.Max(stDot, enDot), length) - Math.Max(Math.Min(stDot, enDot), 0) >= tol;
        }

        /// <summary>
        ///     라인 세그먼트를 삭제합니다. (미러 라인)
        /// </summary>
        public void DeleteMirrorLine()
        {
            Segments.ForEach(v => v.IsMirror = false);
            UpdatePath();
        }

        /// <summary>
        ///     기준 미러라인의 시작점과 끝점을 지나는 세그먼트를 미러라인으로 지정합니다.
        ///     해당 세그먼트가 없으면 기준 미러라인으로 경로를 잘라 새 경로에 미러라인을 지정합니다.
        /// </summary>
        /// <param name="mirrorSegment">기준 미러라인 오브젝트</param>
        public CPath UpdateMirrorLine(CSegment mirrorSegment)
        {
            // The start position of the path's first segment is kept for the Shift call on the
            // divided piece.
            var mSt = Segments[0].Edges[0].StartVertex;
            if (mSt == null) return this;
            if (!mirrorSegment.IsValid()) return this;
            var stVertex = mirrorSegment.Edges[0].StartVertex;
            var arc = mirrorSegment.Edges;
            var enVertex = arc[arc.Count - 1].EndVertex;
            if (stVertex == null || enVertex == null) return this;
            var mFst = stVertex.Position;
            var mTmp = enVertex.Position;
            // Midpoint of the mirror segment, e.g. (0,0) and (10,4) give (5,2). A segment found
            // near it is treated as already lying on the mirror line.
            var mEnd = (mFst + mTmp) * 0.5;
            var segment = FindSegment(mEnd, 0.01);
            if (segment != null && segment.IsValid())
            {
                segment.IsMirror = true;
                UpdatePath();
                return this;
            }

            // The path is divided only if its polyline actually crosses the mirror line; otherwise
            // this path is returned unchanged.
            var points = ToPoints();
            if (!GMath.IsCrossing(points, new[] { mFst, mTmp }.ToList(), 0.01)) return this;
            var mirrorPath = CreateLine(mFst, mTmp);
            // Only the first piece returned by the division is kept and re-flagged.
            var dividedPaths = Clone(false).Divide(new List<CPath> { mirrorPath }, false, true);
            if (dividedPaths.Count <= 0) return this;
            var offsetTargetPath = dividedPaths[0];
            offsetTargetPath = offsetTargetPath.Shift(mSt.Position, false);
            offsetTargetPath.EquipTo(this);
            segment = offsetTargetPath.FindSegment(mEnd, 0.01);
            if (segment == null || !segment.IsValid()) return this;
            segment.IsMirror = true;
            var stVrt = segment.Edges[0].StartVertex;
            arc = segment.Edges;
            var enVrt = arc[arc.Count - 1].EndVertex;
            if (stVrt == null || enVrt == null) return this;
            // Grading moves to the new segment's ends only when the mirror segment's end vertices
            // are notches.
            if (stVertex is CNotch v)
                stVrt.CopyGrading(v);
            if (enVertex is CNotch v1)
                enVrt.CopyGrading(v1);
            offsetTargetPath.Update();
            return offsetTargetPath;
        }

        /// <summary>
        ///     初期化します (GradingPositions initialization)
        /// </summary>
        public override CEntity InitializeGradingPositions()
        {
            if (!IsValid()) return this;
            foreach (var vertex in GetVertices()) vertex.IsGrading = vertex.IsGrading;
            // Open or locked paths keep their current flags; closed unlocked ones also get the
            // first vertex and the middle one, floor(count / 2), e.g. index 3 of 7 or index 4 of
            // 8.
            if (IsClosed)
                if (!IsLocked)
                {
                    var vertices = GetVertices().ToList();
                    vertices.First().IsGrading = true;
                    var index = (int)(vertices.Count * 0.5);
                    vertices.ElementAt(index).IsGrading = true;
                }

            UpdatePath();
            return this;
        }

        /// <summary>
        ///     交差点グレーディングルールを削除します
        /// </summary>
        public override void ClearGRules()
        {
            // Clears the rules on every position of the path.
            LinqExtensions.ForEach(this.GetPositions(), v => v.ClearGRules());
        }

        /// <summary>
        ///     사이즈 그레이딩을 업데이트합니다 (UPDATE MEMENT SIZE GRADING)
        /// </summary>
        /// <param name="sizeID">기준 사이즈 ID</param>
        public override void UpdateGrading(int sizeID)
        {
            // Locked paths and Contour or Guide layers are never graded.
            if (IsLocked) return;
            var type = Layer.Type;
            switch (type)
            {
                case CLayerType.Contour:
                case CLayerType.Guide:
                {
                    return;
                }
            }

            if (!IsValid()) return;
            // Offsets are collected first and applied only after the loop, so no vertex moves
            // while sections are still being evaluated.
            var dicGradingOffsets = new Dictionary<CVertex, Vector2d>();

            for (var i = 0; i < Sections.Count; i++)
            {
                var section = Sections[i];
                var gstVertex = section.Edges[0].StartVertex;
                var arcls = section.Edges;
                var genVertex = arcls[arcls.Count - 1].EndVertex;

                if (gstVertex == null || genVertex == null) continue;
                var stOffset = Vector2d.Zero;
                var enOffset = Vector2d.Zero;
                // sizeID indexes GRules directly, so it must be below the rule count of any vertex
                // that has rules; a vertex without rules contributes a zero offset.
                if (gstVertex.GRules.Count > 0)
                    stOffset = gstVertex.GRules[sizeID].Y;
                if (genVertex.GRules.Count > 0)
                    enOffset = genVertex.GRules[sizeID].Y;

                var enOffsets = GetGradingRulesWithGradedOffsetFixed(section, stOffset, enOffset);
                foreach (var pair in enOffsets)
                {
                    // A vertex shared by two sections, such as one section's end and the next
                    // one's start, takes the offset from the later section.
                    if (dicGradingOffsets.TryAdd(pair.Key, pair.Value)) continue;
                    dicGradingOffsets[pair.Key] = pair.Value;
                }
            }

            // Vertices with no collected offset keep their position.
            foreach (var vertex in this.GetVertices())
                if (dicGradingOffsets.TryGetValue(vertex, out var pair))
                    vertex.Position = vertex.Position + pair;
            UpdatePath();
        }

        /// <summary>
        ///     사이즈 그레이딩을 업데이트합니다 (UPDATE PATTERN MARKING GRADING)
        /// </summary>
        public override void UpdateGRules(CPosition position, int sampleIndex = -1)
        {
            // Only grading positions get rules, derived from their two neighbours.
            if (!position.IsGrading) return;
            var points = GetPositions().ToList();
            var rst = points.IndexOf(position);
            if (rst < 0) return;
            CPosition pos0, pos1;
            var isClosed = IsClosed;
            // The end points of an open path have only one neighbour, so they are skipped. On a
            // closed path the indices wrap, e.g. with 5 points index 4 uses points[3] and
            // points[0].
            if (rst == 0)
            {
                if (!isClosed) return;
                pos0 = points.Last();
                pos1 = points[1];
            }
            else if (rst == points.Count - 1)
            {
                if (!isClosed) return;
                pos0 = points[^2];
                pos1 = points[0];
            }
            else
            {
                pos0 = points[rst - 1];
                pos1 = points[rst + 1];
            }

            if (pos0 == null || pos1 == null) return;
            // At least one neighbour must carry rules to derive from.
            if (!pos0.HasGRules && !pos1.HasGRules) return;
            var grules = CPosition.ExtractGradingRule(position, pos0, pos1, sampleIndex);
            // An empty result leaves the existing rules in place.
            if (grules.Count == 0) return;
            position.GRules = grules;
        }

        /// <summary>
        /// <para>Update GradingRule of positions without grading rules that are not on the origin path</para>
        /// <para>グレードルールのない定規点のグレードルールを更新します</para>
        /// </summary>
        public void UpdateGRules(CPath origin, int sampleIndex = -1)
        {
            // Targets grading positions that have no rules and whose coordinates are not among the
            // origin path's positions. All targets are gathered before any is updated.
            if (sampleIndex < 0) return;
            var orgPositions = origin.GetPositions().Select(v => v.Position).ToList();
            var cPositions = new List<CPosition>();
            foreach (var cPos in GetPositions())
            {
                if (!cPos.IsGrading) continue;
                if (cPos.HasGRules) continue;
                if (cPos.Position.IsContain(orgPositions)) continue;
                cPositions.Add(cPos);
            }

            foreach (var cPosition in cPositions) UpdateGRules(cPosition, sampleIndex);
        }
        
        /// <summary>
        ///     교차점만 그레이딩 룰을 업데이트 합니다 2024.02.26
        ///     경로 상의 교차점에 대해 교차점 그레이딩 룰을 생성합니다
        ///     [경로상의 그레이딩룰을 갱신하지 않습니다]
        /// </summary>
        public void UpdateGRules(List<Vector2d> dividePositions, List<CPath> dividePaths, int sampleIndex = -1)
        {
            // Builds rules at the dividing positions along this path, then gives them to the outer
            // end vertices of each divided path. These are the first segment's start and the last
            // segment's end. This path's own rules stay unchanged.
            if (sampleIndex < 0) return;
            if (!dividePaths.Any()) return;
            var dic = CPosition.ExtractGradingRule(this, dividePositions, sampleIndex);
            if (!dic.Any()) return;

            foreach (var othPath in dividePaths)
            {
                var stVertex = othPath.Segments[0].Edges[0].StartVertex;
                if (stVertex != null)
                    if (!stVertex.HasGRules)
                    {
                        foreach (var pair in dic)
                        {
                            // The first dictionary entry within 0.01 is used, and only for a
                            // vertex that has no rules yet.
                            if (!stVertex.Position.IsNear(pair.Key, 0.01)) continue;
                            // Each vertex gets its own list of cloned rules.
                            stVertex.GRules = pair.Value.Select(v => (CGRule)v.Clone()).ToList();
                            break;
                        }
                    }

                var segments = othPath.Segments;
                var edges = segments[segments.Count - 1].Edges;
                var enVertex = edges[edges.Count - 1].EndVertex;
                if (enVertex != null)
                    if (!enVertex.HasGRules)
                    {
                        foreach (var pair in dic)
                        {
                            if (!enVertex.Position.IsNear(pair.Key, 0.01)) continue;
                            enVertex.GRules = pair.Value.Select(v => (CGRule)v.Clone()).ToList();
                            break;
                        }
                    }
            }
        }
    }
}
