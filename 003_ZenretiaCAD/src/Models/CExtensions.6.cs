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
    public static partial class CExtensions
    {
        public static Geometry AlignBufferRing(Geometry sourceLine, Geometry bufferedRing, double distance)
        {
            var ringCoords = bufferedRing.Coordinates.ToList();
            if (ringCoords.Count > 1 && ringCoords.First().Equals(ringCoords.Last()))
            {
                ringCoords.RemoveAt(ringCoords.Count - 1);
            }

            // Orientation is normalised to clockwise so the rotated ring always runs the same way,
            // whichever way the buffer produced it.
            if (Orientation.IsCCW(ringCoords.ToArray()))
            {
                ringCoords.Reverse();
            }

            var lineCoords = sourceLine.Coordinates.ToList();
            double dx = lineCoords[1].X - lineCoords[0].X;
            double dy = lineCoords[1].Y - lineCoords[0].Y;
            // If the first two points coincide, the magnitude is 0 and the target becomes NaN. No
            // distance then compares smaller, and the ring keeps its first vertex as the start.
            double magnitude = Math.Sqrt(dx * dx + dy * dy);
            // Left-hand unit normal of the first line segment. A line (0,0)→(10,0) gives dx=10,
            // dy=0 and a normal of (0,1); with distance 2 the target is (0,2).
            double targetLeftX = -dy / magnitude;
            double targetLeftY = dx / magnitude;

            var targetCoord = new Coordinate(
                lineCoords[0].X + targetLeftX * distance,
                lineCoords[0].Y + targetLeftY * distance
            );

            int bestIndex = 0;
            double minProximity = double.MaxValue;

            for (int i = 0; i < ringCoords.Count; i++)
            {
                double d = targetCoord.Distance(ringCoords[i]);
                if (d < minProximity)
                {
                    minProximity = d;
                    bestIndex = i;
                }
            }

            var rotatedCoords = new List<Coordinate>();
            for (int i = 0; i < ringCoords.Count; i++)
            {
                // Rotation by index. With 5 vertices and bestIndex 3, the order is 3,4,0,1,2.
                rotatedCoords.Add(ringCoords[(bestIndex + i) % ringCoords.Count]);
            }

            // The closing point is re-added after rotation because the duplicate was stripped at
            // the top and a polygon shell must be closed.
            rotatedCoords.Add(rotatedCoords[0].Copy());

            return GeometryFactory.Default.CreatePolygon(rotatedCoords.ToArray());
        }

        /// <summary>
        /// 대상 객체가 지정된 툴(Tool) 객체의 선상에 겹쳐져 있는지 확인합니다. (근사 연산)
        /// </summary>
        public static bool IsOverlapLine(
            this CObject targetObject,
            CObject toolObject,
            double tolerance = 0.01)
        {
            // Types not listed report no overlap instead of throwing.
            bool result = targetObject switch
            {
                // 대상 객체가 Path 또는 닫힌 도형(사각형, 원 등)인 경우
                CPath path => path.IsOverlap(toolObject, tolerance),
                CSection rect => rect.IsOverlap(toolObject, tolerance),

                // 대상 객체가 연결되지 않은 단일 Segment인 경우
                CSegment segment => segment.IsOverlap(toolObject, tolerance),
                CCircle circle => circle.IsOverlap(toolObject, tolerance),
                Arc arc => arc.IsOverlap(toolObject, tolerance),

                // 지원하지 않는 형태
                _ => false
            };
            return result;
        }

        /// <summary>
        /// Returns null for types not listed.
        /// </summary>
        internal static IEnumerable<Vector2d>? ToPoints(this CObject m) {
            var result = m switch {
                CPath path => path.GetCornerPoints(),
                CSection rect => rect.GetCornerPoints(),
                CSegment segment => segment.GetCornerPoints(),
                CCircle circle => circle.GetCornerPoints(),
                Arc arc => arc.GetCornerPoints(),
                _ => default,
            };

            return result;
        }

        public static bool IsInside(this CObject obj, Vector2d v) {
            var result = obj switch {
                CEntity cEntity => cEntity.IsInside(v),
                CSegment segment => segment.IsInside(v),
                _ => false,
            };
            return result;
        }

        public static bool IsInside(this IEnumerable<Vector2d> polygonPoints, Vector2d point) {
            // The point is tested as the set built by CreateValidCirclePoints around it, not as a
            // bare point.
            return IsInside(polygonPoints, CGeoUtil.CreateValidCirclePoints(point));
        }

        /// <summary>
        /// 지정된 다각형 좌표 내부에 객체가 포함되는지 확인합니다 (offset 양수 → 내부 확장, 음수 → 내부 축소)
        /// </summary>
        public static bool IsInside(this IEnumerable<Vector2d> polygonPoints, CObject obj, double offsetDistance = 0) {
            return IsInside(polygonPoints, obj.ToPoints(), offsetDistance);
        }

        /// <summary>
        /// 지정된 다각형 좌표 내부에 좌표들이 포함되는지 확인합니다 (offset 양수 → 내부 확장, 음수 → 내부 축소)
        /// </summary>
        public static bool IsInside(this IEnumerable<Vector2d> polygonPoints, IEnumerable<Vector2d> points, double offsetDistance = 0) {
            // A closed triangle already needs four points, with the start repeated. Anything
            // shorter, or null, is reported as not inside.
            if (polygonPoints is null || polygonPoints.Count() < 4) {
                return false;
            }

            if (offsetDistance != 0) {
                var buffer = CGeoUtil.BufferToLine(polygonPoints.ToList(), offsetDistance, false, JoinStyle.Mitre);
                // Only the first buffered ring is used. If buffering yields nothing, the
                // unbuffered polygon is tested.
                if (buffer.Count > 0) {
                    polygonPoints = buffer[0].GetBoundaryPoints();
                }
            }

            // An open ring is closed by building a new array, so the caller's sequence is not
            // changed.
            if (polygonPoints.First().Equals(polygonPoints.Last()) is false) {
                var list = new List<Vector2d>();
                list.AddRange(polygonPoints);
                list.Add(polygonPoints.First());
                polygonPoints = list.ToArray();
            }

            return polygonPoints.Polygonize().IsInside(points);
        }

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
                if (ApplyBoundaryPath(boundaryPath, entity, out outEntities) is not { Count: > 0 } candidate) {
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

                if (ApplyBoundaryPath(boundaryPath, entity, out outEntities, sampleIndex) is not { Count: > 0 } candidate) {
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
                        Vector2d start = entityPath.Segments.First().Edges[0].S.ToArray();
                        var sEdge = entityPath.Segments[entityPath.Segments.Count - 1].Edges;
                        Vector2d end = sEdge[sEdge.Count - 1].E.ToArray();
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

                            var start = endp.Segments.First().Edges[0].S.ToArray();
                            var sEdge = endp.Segments[endp.Segments.Count - 1].Edges;
                            var end = sEdge[sEdge.Count - 1].E.ToArray();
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
                return boundPath.GetInsideText(cText, out outsideEntities);
            }
            else if (entity is CSymbol cell) {
                return boundPath.GetInsideCell(cell, out outsideEntities);
            }
            else {
                var points = boundPath.IsOverlap(entity, true);
                if (points.Count() > 0) {
                    // A circle touching the boundary once is kept whole rather than split.
                    if (entity is CCircle && points.Count() == 1) {
                        temps.Add(entity);
                    }
                    else {
                        temps = CGeoUtil.Split(entity, points).Cast<CEntity>().ToList();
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
                        Vector2d start = path.Segments.First().Edges[0].S.ToArray();
                        var sEdge = path.Segments[path.Segments.Count - 1].Edges;
                        Vector2d end = sEdge[sEdge.Count - 1].E.ToArray();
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
    }
}
