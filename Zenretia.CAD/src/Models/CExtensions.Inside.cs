using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.OverlayNG;
using Topten.RichTextKit;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// The clipping of entities against a boundary path (GetInsideEntities and GetInside),
    /// moved here out of CExtensions.6 and CExtensions.7 unchanged.
    /// </summary>
    public static partial class CExtensions
    {
        public static List<CEntity> GetInsideEntities(this CPath boundaryPath, List<CObject> searchObjects) {
            List<CEntity> outEntities;
            var result = new List<CEntity>();
            // Only boundaries for which IsCircle() is true are processed; any other boundary
            // yields an empty list.
            if (boundaryPath.IsCircle() is false) {
                return result;
            }

            var tempObjects = new List<CObject>();

            var maxbounds = boundaryPath.GetBounds();
            foreach (var obj in searchObjects) {
                // The bounds test uses a margin of 2 and skips objects that cannot reach the
                // boundary before any cloning or splitting.
                if (maxbounds.IsIntersect(obj.GetBounds(true), 2) is false) {
                    continue;
                }

                if (obj is CPath path && path.IsValidPath()) {
                    continue;
                }

                if (obj is CSegment segment && boundaryPath.IsOverlapLine(segment)) {
                    continue;
                }

                tempObjects.Add(obj);
            }

            foreach (var v in tempObjects) {
                if (v.Clone(false) is not CEntity entity) {
                    continue;
                }

                var length = entity.GetLength();
                if (entity is CPath) {
                    // Paths shorter than 2 are discarded before clipping.
                    if (length < 2) {
                        continue;
                    }
                }

                if (entity.Style.PathType == CPathType.Line) {
                    entity.Style = CStyle.Default.Clone();
                }

                // A null or empty result from ApplyBoundaryPath adds nothing.
                if (boundaryPath.GetInside(entity, out outEntities) is not { Count: > 0 } candidate) {
                    continue;
                }

                result.AddRange(candidate);
            }

            return result;
        }

        public static List<CEntity> GetInsideEntities(this CPath boundaryPath, List<CEntity> searchEntities, int sampleIndex = -1) {
            List<CEntity> outEntities;
            var result = new List<CEntity>();
            if (boundaryPath.IsCircle() is false) {
                return result;
            }

            var tempEntities = new List<CEntity>();

            var maxbounds = boundaryPath.GetBounds();
            foreach (var entity in searchEntities) {
                if (maxbounds.IsIntersect(entity.GetBounds(true), 2) is false) {
                    continue;
                }

                if (entity is CPath path && path.IsValidPath()) {
                    continue;
                }

                tempEntities.Add(entity);
            }

            foreach (var v in tempEntities) {
                CEntity entity = v.Clone(false);
                if (v is not CText) {
                    // Entities other than text with CommonType 0 are marked as Section pieces
                    // before clipping.
                    if (v.CommonType == 0) {
                        entity.CommonType = CCommonType.Section;
                        entity.ReverseCloned = false;
                    }
                }

                var length = entity.GetLength();
                if (entity is CPath) {
                    if (length < 2.0) {
                        continue;
                    }
                }

                if (entity.Style.PathType == CPathType.Line) {
                    entity.Style = CStyle.Default.Clone();
                }
                else if (entity.Style.PathType == CPathType.Section) {
                    if (entity is CPath p) {
                        // Section-style paths are closed before clipping. If Close returns null,
                        // the entity is skipped.
                        entity = p.Close();
                        if (entity is null) {
                            continue;
                        }
                    }
                }

                if (boundaryPath.GetInside(entity, out outEntities, sampleIndex) is not { Count: > 0 } candidate) {
                    continue;
                }

                result.AddRange(candidate);
            }

            return result;
        }

        public static List<CEntity> GetInside(this CPath boundPath, CEntity entity, out List<CEntity> outsideEntities, int sampleIndex = -1) {
            var insideEntities = new List<CEntity>();
            outsideEntities = [];
            var boundPathBound = boundPath.GetBounds();
            var entityBound = entity.GetBounds();
            // Without a bounds overlap, the entity goes to the outside list unchanged.
            if (boundPathBound.IsIntersect(entityBound, 2) is false) {
                outsideEntities.Add(entity);
                return insideEntities;
            }

            var allInside = false;

            var temps = new List<CEntity>();

            var bp = boundPath.GetBoundaryPoints(8).ToList();
            if (entity is CPath entityPath) {
                if (entityPath.IsValidPath()) {
                    // A path passing IsValidPath is placed in neither list.
                    return insideEntities;
                }

                var points = boundPath.IsOverlap(entityPath, true);
                // Line-style paths are never cut. Any crossing, or containment of their sampled
                // points, puts the whole path inside.
                if (entityPath.Style.PathType == CPathType.Line) {
                    if (points.Count() > 0) {
                        insideEntities.Add(entity);
                    }
                    else if (bp.IsInside(entityPath.GetBoundaryPoints(8), 0.0)) {
                        insideEntities.Add(entity);
                    }
                    else {
                        outsideEntities.Add(entity);
                    }

                    return insideEntities;
                }

                if (points.Count() > 0) {
                    if (points.Count() == 1 && entityPath.IsCircle() is false) {
                        Vector2d start = entityPath.Segments.First().Edges[0].Start.Value;
                        var sEdge = entityPath.Segments[entityPath.Segments.Count - 1].Edges;
                        Vector2d end = sEdge[sEdge.Count - 1].End.Value;
                        // A single crossing within 0.1 of either end of an open path only touches
                        // it, so the path is kept whole instead of being cut.
                        if (points.First().Equals(start, 0.1)
                            || points.First().Equals(end, 0.1)) {
                            temps.Add(entityPath);
                        }
                        else {
                            temps = CLine.Cut(entityPath.Clone(false), points, false);
                            CGeoUtil.Split(entityPath, points, temps.Cast<CPath>().ToList(), sampleIndex);
                        }
                    }
                    else {
                        temps = CLine.Cut(entityPath.Clone(false), points, false);
                        CGeoUtil.Split(entityPath, points, temps.Cast<CPath>().ToList(), sampleIndex);

                        List<CEntity> splits = [];
                        foreach (var endd in temps) {
                            if (endd is not CPath endp) {
                                continue;
                            }

                            if (endp.IsValid() is false) {
                                continue;
                            }

                            var start = endp.Segments.First().Edges[0].Start.Value;
                            var sEdge = endp.Segments[endp.Segments.Count - 1].Edges;
                            var end = sEdge[sEdge.Count - 1].End.Value;
                            // The chord midpoint of a cut piece is tested. A piece whose midpoint
                            // lies within 2.0 of a location found on the boundary is taken to run
                            // along the boundary and is removed from both lists. For example,
                            // start (0,0) and end (4,2) give a middle of (2,1).
                            Vector2d middle = start + (end - start) * 0.5;
                            if (boundPath.TryFindLocation(middle, 1.0, out var location) && location.HasValue) {
                                var dist = (location.Value - middle).Length;
                                // Written as !(dist > 2.0), so a NaN distance also counts as close
                                // and the piece is dropped.
                                if (!(dist > 2.0)) {
                                    splits.Add(endd);
                                }
                            }
                        }

                        foreach (var split in splits) {
                            temps.Remove(split);
                        }
                    }
                }
                else {
                    allInside = true;
                }
            }
            else if (entity is CText cText) {
                // Text and symbols use their own routines, which also replace outsideEntities.
                return boundPath.GetInside(cText, out outsideEntities);
            }
            else if (entity is CSymbol cell) {
                return boundPath.GetInside(cell, out outsideEntities);
            }
            else {
                var points = boundPath.IsOverlap(entity, true);
                if (points.Count() > 0) {
                    // A circle touching the boundary once is kept whole rather than split.
                    if (entity is CCircle && points.Count() == 1) {
                        temps.Add(entity);
                    }
                    else {
                        temps = entity.Divide(points).Cast<CEntity>().ToList();
                    }
                }
                else {
                    allInside = true;
                }
            }

            if (temps.Count > 0) {
                foreach (var temp in temps) {
                    // Pieces take the source entity's type, colour, style and line type before
                    // being sorted by IsInsidePoints.
                    temp.CommonType = entity.CommonType;
                    temp.Color = entity.Color;
                    temp.Style = entity.Style;
                    temp.LineType = entity.LineType;

                    if (boundPath.IsInsidePoints(temp)) {
                        insideEntities.Add(temp);
                    }
                    else {
                        outsideEntities.Add(temp);
                    }
                }
            }
            else {
                // When cutting produced no pieces, the entity is judged whole by the point test
                // below.
                allInside = true;
            }

            if (allInside) {
                var ents = entity.ToPoints().ToList();
                if (entity is CPath path) {
                    if (path.IsValid()) {
                        Vector2d start = path.Segments.First().Edges[0].Start.Value;
                        var sEdge = path.Segments[path.Segments.Count - 1].Edges;
                        Vector2d end = sEdge[sEdge.Count - 1].End.Value;
                        // For a valid path, the midpoint of its start and end is also checked,
                        // which adds a point between the two ends.
                        ents.Add(new Vector2d((start.X + end.X) / 2, (start.Y + end.Y) / 2));
                    }
                }

                // Each point must either equal a sampled boundary point or have a boundary
                // location within 2.0. The first point that fails sends the whole entity, unsplit,
                // to the outside list.
                foreach (var point in ents) {
                    if (bp.Contains(point)) {
                        continue;
                    }

                    if (boundPath.TryFindLocation(point, 1.0, out var v) is false) {
                        outsideEntities.Add(entity);
                        return insideEntities;
                    }

                    if (v is null) {
                        outsideEntities.Add(entity);
                        return insideEntities;
                    }

                    var dist = (point - v.Value).Length;
                    if (dist < 2.0) {
                        continue;
                    }

                    outsideEntities.Add(entity);
                    return insideEntities;
                }

                insideEntities.Add(entity);
            }

            return insideEntities;
        }

        /// <summary>
        /// Counts the text as inside when any one of its vertices lies inside the outline. The text
        /// goes into exactly one of the two lists, so the returned list holds either the text alone
        /// or nothing.
        /// </summary>
        public static List<CEntity> GetInside(this CPath boundPath, CText text, out List<CEntity> outsideEntities)
        {
            var entities = new List<CEntity>();
            outsideEntities = new List<CEntity>();

            var pathBounds = boundPath.GetBounds();
            var textBounds = text.GetBounds();
            // Cheap bounds test with a tolerance of 2. It runs first so that outlines far away are
            // never flattened.
            if (!pathBounds.IntersectsWith(textBounds, IntConstants.DoubleConstant(2)))
            {
                outsideEntities.Add(text);
                return entities;
            }

            var pathPoints = boundPath.GetFlattenPoints(IntConstants.DoubleConstant(8)).ToList();
            var vertices = text.GetVertices();

            foreach (var vertex in vertices)
            {
                if (pathPoints.ContainsPoint(vertex))
                {
                    entities.Add(text);
                    return entities;
                }

                // This is a second test, using the path's own containment check. A vertex passes
                // if either this test or the test on the flattened polygon says inside.
                if (boundPath.ContainsPoint(vertex))
                {
                    entities.Add(text);
                    return entities;
                }
            }

            // This is also reached when the text has no vertices at all.
            outsideEntities.Add(text);
            return entities;
        }

        /// <summary>
        /// Same rule as the text overload: one vertex inside is enough, and the symbol lands in
        /// exactly one list.
        /// </summary>
        public static List<CEntity> GetInside(this CPath boundPath, CSymbol symbol, out List<CEntity> outsideEntities)
        {
            var entities = new List<CEntity>();
            outsideEntities = new List<CEntity>();

            var pathBounds = boundPath.GetBounds();
            var symbolBounds = symbol.GetBounds();
            if (!pathBounds.IntersectsWith(symbolBounds, IntConstants.DoubleConstant(2)))
            {
                outsideEntities.Add(symbol);
                return entities;
            }

            var pathPoints = boundPath.GetFlattenPoints(IntConstants.DoubleConstant(8)).ToList();
            var vertices = symbol.GetBoundPoints().ToList();

            foreach (var vertex in vertices)
            {
                if (pathPoints.ContainsPoint(vertex))
                {
                    entities.Add(symbol);
                    return entities;
                }

                if (boundPath.ContainsPoint(vertex))
                {
                    entities.Add(symbol);
                    return entities;
                }
            }

            outsideEntities.Add(symbol);
            return entities;
        }
    }

    /// <summary>Geometry steps of the clipping above.</summary>
    public static class CGeoUtil
    {
        /// <summary>
        /// The pieces cut from source at points take, at each cut point, the grading rules source
        /// has there for the sample size sampleIndex; without a sample size nothing changes.
        /// </summary>
        public static void Split(CPath source, List<Vector2d> points, List<CPath> pieces, int sampleIndex = -1)
        {
            var gRules = source.GetPositionToGRules(points, sampleIndex);
            foreach (var vertex in pieces.SelectMany(p => p.Vertices()))
            {
                foreach (var (point, rules) in gRules)
                {
                    if (vertex.Position.Equals(point, CGConstants.EPSILON_2X))
                    {
                        vertex.GRules = rules.Select(r => (CGRule)r.Clone()).ToList();
                    }
                }
            }
        }
    }
}
