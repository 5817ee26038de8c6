/*
 * Builds pleated outlines from a closed CPath. GetPleatPath sorts this path's sections into a top
 * group and a bottom group by index. It then uses GetPolygonData on the path's outline to order
 * the tool lines and cut them against both groups and against this path. The pieces go into a
 * CPleatData of the requested pleat type, whose segments are merged into one outline and trimmed
 * at the original start vertex. The two GetReferenceLines overloads build tilted lines for each
 * tool line, flipping the tilt side at a given index. Notches yields marks at a graded interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;


namespace Zenretia.CAD.Models {

    public partial class CPath : CCurve, IDirectionObject {

        /// <summary>
        /// Orders the tool lines and cuts each against the top, bottom and optional internal paths,
        /// returning the ordered lines or an empty list on any failure. The out lists are assigned
        /// before any check, so they are never null, but they may be partly filled when a later
        /// line fails.
        /// </summary>
        public List<CPath> GetPolygonData(List<CPath> linePaths, CPath topPath, CPath bottomPath, CPath internalPath, out List<CPath> topPaths, out List<CPath> bottomPaths, out List<List<CPath>> pathData, int sampleIndex = -1)
        {
            topPaths = new();
            bottomPaths = new();
            pathData = new();

            if (!this.IsClosed) return new();

            var firstPath = linePaths[0];
            var firstVertex = firstPath.Segments.First().Edges.First().Vertex;
            var lastVertex = firstPath.Segments.Last().Edges.Last().EndVertex;
            var top = topPath.Segments.First().Edges.First().Vertex;

            if (firstVertex is null || lastVertex is null || top is null) return new();

            // The reference point is the top path's first vertex, unless the first tool line's
            // start projects beyond an IntConstants threshold along the top path. In that case the
            // point a fixed distance before that projection is used, falling back to the first
            // vertex when GetPointAt yields nothing.
            Vector2d? point = top.ToV2d();
            var param = topPath.PointClosestParameter(firstVertex.ToV2d(), true);
            if (param > IntConstants.DoubleConstant(4))
            {
                point = topPath.GetPointAt(param - IntConstants.DoubleConstant(6), true);
            }
            if (!point.HasValue)
                point = top.ToV2d();

            // The sign of the cross product between the first line's unit normal and the direction
            // to the reference point shows which side that point lies on. When it is non-negative,
            // the caller's list is reversed in place and the flag is reset, so GetClockwisePaths
            // always receives false.
            var normal = (lastVertex.ToV2d() - firstVertex.ToV2d()).Normal(true).Normalize();
            var reverseDirection = normal.Cross((point.Value - firstVertex.ToV2d()).Normalize()) >= 0;
            if (reverseDirection)
            {
                linePaths.Reverse();
                reverseDirection = false;
            }
            var linePoints = GetClockwisePaths(linePaths, reverseDirection, true);
            // GetClockwisePaths must return exactly one more path than there are tool lines; any
            // other count rejects the input.
            if (linePoints.Count != linePaths.Count + 1) return new();

            foreach (var linePath in linePoints)
            {
                // Each ordered path must meet the top path, and then the bottom path, in exactly
                // one piece, or the whole call fails.
                if (linePath.PathIntersect(new[] { topPath }.Cast<CEntity>().ToList(), sampleIndex).Cast<CPath>().ToList() is var dx &&
                    dx.Count == 1)
                {
                    topPaths.Add(dx[0]);
                }
                else return new();
                if (linePath.PathIntersect(new[] { bottomPath }.Cast<CEntity>().ToList(), sampleIndex).Cast<CPath>().ToList() is var dy &&
                    dy.Count == 1)
                {
                    bottomPaths.Add(dy[0]);
                }
                else return new();

                // Internal cuts are optional; when internalPath is null, pathData stays empty, and
                // any number of pieces per line is kept.
                if (internalPath is not null)
                {
                    pathData.Add(linePath.PathIntersect(new[] { internalPath }.Cast<CEntity>().ToList(), sampleIndex).Cast<CPath>().ToList());
                }
            }

            return linePoints;
        }

        public CPath? GetPleatPath(List<int> topIDs, List<int> bottomIDs, List<CPath> lines, double top, double bottom, int fixedNumber, PleatType type = PleatType.Oneway, int sampleIndex = -1)
        {
            var firstVertex = this.Segments.First().Edges.First().Vertex;
            if (firstVertex is null)
                return null;

            var edges = new List<CSection>();
            var vertxs = new List<CSection>();
            // An index listed in both topIDs and bottomIDs goes to the top group only. Indexes in
            // neither list are left out.
            for (int i = 0; i < this.Sections.Count; i++)
            {
                var section = this.Sections[i];
                if (topIDs.Contains(i)) edges.Add(section);
                else if (bottomIDs.Contains(i)) vertxs.Add(section);
            }
            if (edges.Count == 0 || vertxs.Count == 0) return null;
            // Direction is switched on for only one group before each copy, so each PatchTo call
            // works on that group alone. Each call must produce exactly one path. The flags on
            // this path are cleared before, between and after the two copies.
            this.DirectionOff();
            edges.ForEach(e => e.DirectionOn());
            var edgeIDs = (this.Copy(true) as CPath)!.PatchTo(true);
            this.DirectionOff();
            vertxs.ForEach(e => e.DirectionOn());
            var vertxIDs = (this.Copy(true) as CPath)!.PatchTo(true);
            this.DirectionOff();
            if (edgeIDs.Count != 1 || vertxIDs.Count != 1) return null;

            var edgePath = edgeIDs[0];
            var vertxPath = vertxIDs[0];

            var outlinePath = CPath.GetOutline(new List<CEntity> { this }, IntConstants.DoubleConstant(13));
            if (outlinePath is null) return null;

            // The outline is cut using the top group as top path, the bottom group as bottom path
            // and this path as the internal path.
            if (outlinePath.GetPolygonData(lines, edgePath, vertxPath, this, out var outlines, out var referencePaths, out var pathData, sampleIndex).Count == 0) return null;

            CVertex? referenceVertx = null;
            var pathList = new List<CPath>();
            var entityData = new List<List<CEntity>>();
            // Pieces are flattened for the vertex search but kept grouped per line for PathData.
            foreach (var paths in pathData)
            {
                pathList.AddRange(paths);
                entityData.Add(paths.Cast<CEntity>().ToList());
            }
            foreach (var path in pathList)
            {
                // The first internal piece with a vertex within tolerance of this path's start
                // vertex supplies the point where the final outline is trimmed.
                referenceVertx = path.FindVertex(firstVertex.ToV2d(), IntConstants.DoubleConstant(2));
                if (referenceVertx is not null) break;
            }
            if (referenceVertx is null) return null;

            var segments = new List<CPath>();
            // For example, fixedNumber 3 passes 2 to SamplePositions.
            var nPoth = fixedNumber - 1;
            CPleatData? data = null;
            // Oneway and Square sample against the outlines and reference paths. Square also takes
            // a second sampling with the last flag true, and both samplings must match the line
            // count. Other types use the overload without paths.
            if (type == PleatType.Oneway)
            {
                var lineIndexes = lines.ToList().SamplePositions(top, bottom, nPoth, outlines.ToList(), referencePaths.ToList(), false);
                if (lines.Count != lineIndexes.Count) return null;
                data = CPleatData.Init(type);
                data.SetLines(lines);
                data.SetLineIndexes(lineIndexes);
                data.OutlinePaths = outlines;
                data.ReferencePaths = referencePaths;
                data.PathData = entityData;
                data.FixedNumber = fixedNumber;
            }
            else if (type == PleatType.Square)
            {
                var fitingLineIndexes = lines.ToList().SamplePositions(top, bottom, nPoth, outlines.ToList(), referencePaths.ToList(), false);
                var referenceLineIndexes = lines.ToList().SamplePositions(top, bottom, nPoth, outlines.ToList(), referencePaths.ToList(), true);
                if (lines.Count != fitingLineIndexes.Count)
                    return null;
                if (fitingLineIndexes.Count != referenceLineIndexes.Count)
                    return null;
                data = CPleatData.Init(type);
                data.SetLines(lines);
                data.SetLineIndexes(fitingLineIndexes);
                data.SetReferenceLineIndexes(referenceLineIndexes);
                data.OutlinePaths = outlines;
                data.ReferencePaths = referencePaths;
                data.PathData = entityData;
                data.FixedNumber = fixedNumber;
            }
            else
            {
                var lineIndexes = lines.ToList().SamplePositions(top, bottom, nPoth, true, true);
                if (lines.Count != lineIndexes.Count) return null;
                data = CPleatData.Init(type);
                data.SetLines(lines);
                data.SetLineIndexes(lineIndexes);
                data.OutlinePaths = outlines;
                data.ReferencePaths = referencePaths;
                data.PathData = entityData;
                data.FixedNumber = fixedNumber;
            }
            if (data is null) return null;
            // SetCount runs before the segments are read, and the 2D path data and front lines are
            // added after them.
            data.SetCount();
            if ((from e in data.GetSegments() select e.Cast<CPath>().ToList()).ToList() is var xsegments)
                foreach (var xsegment in xsegments)
                    segments.AddRange(xsegment);
            segments.AddRange(data.PathData2D);
            segments.AddRange(data.FrontLines);
            if (segments.Count == 0) return null;
            var os = segments.GetOutlines();
            // The merged segments must form exactly one outline whose third item is true. The
            // trimmed result then takes its layer, width, thickness and line type from this path.
            if (os.Count != 1 || !os[0].Item3) return null;

            var result = CPath.Create(os[0].Item1, os[0].Item2, os[0].Item3).TrimAt(referenceVertx.ToV2d(), false);
            result.Layer = Layer;
            result.EndWidth = EndWidth;
            result.Thickness = Thickness;
            result.LineType = LineType;
            return result;
        }

        /// <summary>
        /// Builds one tilted line per tool line, returning an empty list if any line fails. An
        /// index equal to the count is accepted, and then the tilt side never flips.
        /// </summary>
        public static List<CPath> GetReferenceLines(List<CPath> toolLines, double top, double bottom, int index, bool isSameLength = true, bool isReverse = false)
        {
            if (index < 0 || index > toolLines.Count) return new();
            // Opposite signs pick the rotation branch. A zero in either value picks the offset
            // branch.
            bool withLength = top > 0 && bottom < 0 || top < 0 && bottom > 0;

            var points = new List<CPath>();
            var isTrueOrder = isReverse;
            for (int i = 0, length = toolLines.Count; i < length; i++)
            {
                if (i == index) isTrueOrder = !isTrueOrder;
                var path = toolLines[i];
                var f = path.Segments.First().Edges.First().Vertex;
                SegmentCollection segments = path.Segments;
                var t = segments.Last().Edges.Last().EndVertex;
                if (f is null || t is null) return new();
                CPath? point;
                double dl;
                if (withLength)
                {
                    if (!isSameLength) return new();
                    // The pivot lies at the fraction |top|/(|top|+|bottom|) of the line's length.
                    // The angle is the apex angle of an isosceles triangle with legs of that
                    // length and base |top|. For example, top 2, bottom −6 and length 16 give a
                    // distance of 4. Then (2·16−4)/(2·16)=0.875 and acos≈0.505 rad, which is
                    // scaled by a constant on one tilt side.
                    var totalLength = Math.Abs(top) / (Math.Abs(top) + Math.Abs(bottom)) * path.Length;
                    var point0 = path.GetPointAt(totalLength, true);
                    if (point0 is null) return new();
                    dl = Math.Acos((2 * Math.Pow(totalLength, 2) - Math.Pow(top, 2)) / (2 * Math.Pow(totalLength, 2)));
                    if (double.IsNaN(dl)) return new();
                    if (isTrueOrder && top < 0 || !isTrueOrder && top > 0) dl *= IntConstants.DoubleConstant(5);
                    point = path.Copy(false) as CPath;
                    point!.RotateAt(point0.Value, dl);
                }
                else
                {
                    // With the same signs, the angle comes from acos(|top−bottom|/(2·length)), or
                    // without the 2 when the lengths differ. For example, top 3, bottom 1 and
                    // length 4 give acos(0.25)≈1.318 rad. A ratio above 1 gives NaN and fails the
                    // call.
                    var lenght = Math.Abs(top - bottom);
                    if (isSameLength) dl = Math.Acos(lenght / (2 * path.Length));
                    else dl = Math.Acos(lenght / path.Length);
                    if (double.IsNaN(dl)) return new();
                    if (top < bottom) dl = IntConstants.DoubleConstant(21) - dl;
                    // The unit direction from start to end is rotated by the angle, with the sign
                    // set by the tilt side. The new ends are the start plus the direction times
                    // top and the end plus the direction times bottom.
                    var v = (t.ToV2d() - f.ToV2d()).Normalize().Rotate(-dl);
                    if (!isTrueOrder) v = (t.ToV2d() - f.ToV2d()).Normalize().Rotate(dl);
                    Vector2d p1 = f.ToV2d() + v * top,
                             p2 = t.ToV2d() + v * bottom;
                    point = CPath.CreateLine(p1, p2);
                }
                points.Add(point);
            }
            return points;
        }

        /// <summary>
        /// Line i must lie between topPaths[i] and topPaths[i+1], hence one fewer tool line than
        /// top paths. Lines from SamplePositions are returned after their end vertices are moved in
        /// place onto the top and bottom paths.
        /// </summary>
        public static List<CPath> GetReferenceLines(List<CPath> toolLines, double top, double bottom, int index, List<CPath> topPaths, List<CPath> bottomPaths, bool isReverse = false)
        {
            if (index < 0 || index > toolLines.Count) return new();
            if (toolLines.Count == 0 || topPaths.Count == 0 || bottomPaths.Count == 0)
                return new();
            if (topPaths.Count != bottomPaths.Count)
                return new();
            if (toolLines.Count != topPaths.Count - 1)
                return new();

            var linePoints = toolLines.SamplePositions(top, bottom, index, false, isReverse);
            if (linePoints.Count != toolLines.Count) return new();

            var isTrueOrder = isReverse;
            for (int i = 0, length = toolLines.Count; i < length; i++)
            {
                if (i == index) isTrueOrder = !isTrueOrder;
                var path = toolLines[i];
                var f = path.Segments.First().Edges.First().Vertex;
                SegmentCollection segments = path.Segments;
                EdgeCollection edges = segments.Last().Edges;
                var t = edges.Last().EndVertex;
                if (f is null || t is null)
                    return new();
                var point = linePoints[i];
                var v1 = point.Segments.First().Edges.First().Vertex;
                var v2 = point.Segments.Last().Edges.Last().EndVertex;
                if (v1 is null || v2 is null)
                    return new();
                Vector2d? p1, p2;
                // A zero offset keeps that end. Otherwise a ray from the opposite end, through
                // this end, is cast at the chosen boundary path. A hit outside that path counts as
                // no hit and fails the whole call.
                if (top == 0)
                {
                    p1 = v1.ToV2d();
                }
                else
                {
                    var v = (v1.ToV2d() - v2.ToV2d()).Normalize();
                    // The tilt side picks the boundary on one side of the line or the other.
                    var topPath = isTrueOrder ? topPaths[i] : topPaths[i + 1];
                    var inter = topPath.IntersectIntervals(v2.ToV2d(), v, point.Length, point.Length * IntConstants.DoubleConstant(8));
                    if (inter.HasValue && !topPath.Contains(inter.Value))
                        inter = null;
                    if (!inter.HasValue)
                        return new();
                    p1 = inter;
                }
                if (bottom == 0)
                {
                    p2 = v2.ToV2d();
                }
                else
                {
                    var vv = (v2.ToV2d() - v1.ToV2d()).Normalize();
                    var bottomPath = isTrueOrder ? bottomPaths[i] : bottomPaths[i + 1];
                    var inter = bottomPath.IntersectIntervals(v1.ToV2d(), vv, point.Length, point.Length * IntConstants.DoubleConstant(8));
                    if (inter.HasValue && !bottomPath.Contains(inter.Value))
                        inter = null;
                    if (!inter.HasValue)
                        return new();
                    p2 = inter;
                }
                if (!p1.HasValue || !p2.HasValue)
                    return new();
                v1.SetPosition(p1.Value);
                v2.SetPosition(p2.Value);
            }
            return linePoints;
        }
        /// <summary>
        /// Yields notches lazily at one, two, three intervals and so on, strictly below the path
        /// length, with none at zero. For example, interval 5 and length 12 give positions 5 and
        /// 10.
        /// </summary>
        public IEnumerable<CNotch> Notches()
        {
            if (this.PointCount == 0) yield break;

            var GratingRulesEntity = RulesEntity.Grading();
            double intervalValue = GratingRulesEntity.NotchInterval!.Value * this.Unit.Length;
            // A non-positive interval yields nothing, which also keeps the loop from running
            // forever.
            if (intervalValue <= 0) yield break;

            for (double x = intervalValue; x < this.Length; x += intervalValue)
            {
                CNotch notch = CNotch.Create(this, x);
                // Positions where CNotch.Create returns null are skipped without ending the
                // sequence.
                if (notch is null) continue;

                yield return notch;
            }
        }
    }
}
