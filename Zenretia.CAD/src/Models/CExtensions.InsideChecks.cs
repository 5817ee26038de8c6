/*
 * Extension methods on CAD objects for geometric tests: aligning a buffered ring to a line,
 * dispatching overlap and inside checks by concrete object type, and testing points against a
 * polygon with NetTopologySuite. Shape-specific work is delegated to per-type methods. ToPoints
 * turns an object into points so the polygon IsInside overloads can chain: object, then points,
 * then an optional buffer, then a closed ring, then a Covers test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.OverlayNG;
using Topten.RichTextKit;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public static partial class CExtensions
    {
        /// <summary>
        /// Returns a clockwise polygon of the ring's vertices, rotated to start at the vertex
        /// nearest a point offset by distance to the left of the line's first vertex; the line
        /// needs two distinct leading coordinates.
        /// </summary>
        public static Geometry AlignBufferRing(Geometry sourceLine, Geometry bufferedRing, double distance)
        {
            var ringCoords = bufferedRing.Coordinates.ToList();
            if (ringCoords.Count > 1 && ringCoords.First().Equals(ringCoords.Last()))
            {
                // The closing duplicate is dropped so the rotation below does not repeat a vertex;
                // the ring is closed again afterwards.
                ringCoords.RemoveAt(ringCoords.Count - 1);
            }

            // IsCCW needs a closed ring, so the first point is appended only for this test;
            // reversing makes the ring clockwise.
            if (Orientation.IsCCW(ringCoords.Concat(ringCoords.Take(1)).ToArray()))
            {
                ringCoords.Reverse();
            }

            var lineCoords = sourceLine.Coordinates.ToList();
            double dx = lineCoords[1].X - lineCoords[0].X;
            double dy = lineCoords[1].Y - lineCoords[0].Y;
            double magnitude = Math.Sqrt(dx * dx + dy * dy);
            // (-dy, dx) divided by the length is the unit left normal; a line from (0,0) to (1,0)
            // gives (0,1), so distance 2 puts the target at (0,2).
            double targetLeftX = -dy / magnitude;
            double targetLeftY = dx / magnitude;

            var targetCoord = new Coordinate(
                lineCoords[0].X + targetLeftX * distance,
                lineCoords[0].Y + targetLeftY * distance
            );

            int bestIndex = 0;
            double minProximity = double.MaxValue;

            // The strict comparison keeps the earliest index when distances tie.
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
                // Modular indexing rotates the ring: with four vertices and bestIndex 2 the order
                // is 2, 3, 0, 1.
                rotatedCoords.Add(ringCoords[(bestIndex + i) % ringCoords.Count]);
            }

            // A copy of the first vertex closes the ring, since CreatePolygon expects first and
            // last to match.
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
            // Types without an arm report no overlap.
            bool result = targetObject switch
            {
                // 대상 객체가 Path 또는 닫힌 도형(사각형, 원 등)인 경우
                CPath path => path.IsOverlapLine(toolObject, tolerance),
                CSection rect => rect.IsOverlapLine(toolObject, tolerance),

                // 대상 객체가 연결되지 않은 단일 Segment인 경우
                CSegment segment => segment.IsOverlapLine(toolObject, tolerance),
                CCircle circle => circle.IsOverlapLine(toolObject, tolerance),
                Arc arc => arc.IsOverlapLine(toolObject, tolerance),

                // 지원하지 않는 형태
                _ => false
            };
            return result;
        }

        internal static IEnumerable<Vector2d>? ToPoints(this CObject m) {
            // Segments give corner points and the other shapes flattened points; unmatched types
            // give null, which the polygon checks treat as not inside.
            var result = m switch {
                CPath path => path.GetFlattenPoints(),
                CSection rect => rect.GetFlattenPoints(),
                CSegment segment => segment.GetCornerPoints(),
                CCircle circle => circle.GetFlattenPoints(),
                Arc arc => arc.GetFlattenPoints(),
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
            return IsInside(polygonPoints, [point]);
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
            // A closed ring needs at least four coordinates (three vertices plus the repeat), so
            // shorter input returns false before any geometry is built.
            if (polygonPoints is null || polygonPoints.Count() < 4) {
                return false;
            }

            if (offsetDistance != 0) {
                // The ring is closed for CreatePolygon; mitre joins keep buffered corners sharp
                // instead of rounded.
                var ring = polygonPoints.Append(polygonPoints.First()).ToCoordinate();
                var buffer = GeometryFactory.Default.CreatePolygon(ring).Buffer(offsetDistance, new BufferParameters { JoinStyle = JoinStyle.Mitre });
                // Only the outer ring of the buffer is used. If buffering yields nothing, the
                // unbuffered polygon is tested.
                if (buffer is NetTopologySuite.Geometries.Polygon { IsEmpty: false } polygon) {
                    polygonPoints = polygon.Shell.Coordinates.Select(c => c.ToVector2d()).ToList();
                }
            }

            // The buffered shell is already closed, but raw input may not be, so the first point
            // is appended only when missing.
            if (polygonPoints.First().Equals(polygonPoints.Last()) is false) {
                var list = new List<Vector2d>();
                list.AddRange(polygonPoints);
                list.Add(polygonPoints.First());
                polygonPoints = list.ToArray();
            }

            var shape = GeometryFactory.Default.CreatePolygon(polygonPoints.ToCoordinate());
            // Covers counts points on the boundary as inside; null points give false, while an
            // empty sequence gives true through All.
            return points is not null && points.All(p => shape.Covers(p.ToGeometry()));
        }
    }
}
