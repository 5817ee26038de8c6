/*
 * Extension methods that let callers treat any CObject the same way whatever its concrete kind.
 * Most of them switch on the runtime type. Parts of a shape (sections, segments, edges, vertices,
 * handles) are walked up to their owning path or entity to read its layer, common type or piece,
 * or are walked down into their sections, segments or edges as deferred sequences. Bounds, length,
 * cloning and duplicate tests go to the matching type's own method, and unhandled types get null,
 * default, empty bounds, zero or false. Group translation moves shared vertices once before paths
 * rebuild, and two standalone helpers convert a vector to angle and length and resample a polyline
 * evenly by length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public static partial class CExtensions
    {
        #region 占쏙옙CObject 占쏙옙占쏙옙

        /// <summary>
        /// Sections, segments, edges and vertices reach their layer through their owning path, and
        /// a handle through its entity. The result is null when the type has no case or any owner
        /// along the way is missing.
        /// </summary>
        public static CLayer TakeToLayer(this CObject obj)
        {
            return obj switch
            {
                CEntity entity => entity.TakeLayer(),
                CSection section => section.TakePath()?.TakeLayer(),
                CSegment segment => segment.TakePath()?.TakeLayer(),
                CEdge edge => edge.TakePath()?.TakeLayer(),
                CVertex vertex => vertex.TakePath()?.TakeLayer(),
                CHandle handle => handle.TakeEntity()?.TakeLayer(),
                _ => null,
            };
        }

        /// <summary>
        /// Walks up the same way as TakeToLayer but yields the owner's CommonType, falling back to
        /// default when the owner is missing or the type has no case. IsDuplicate uses this to
        /// reject objects of different kinds before casting.
        /// </summary>
        public static CCommonType TakeToCommonType(this CObject obj)
        {
            return obj switch
            {
                CEntity entity => entity.CommonType,
                CSection section => section.TakePath()?.CommonType ?? default,
                CSegment segment => segment.TakePath()?.CommonType ?? default,
                CEdge edge => edge.TakePath()?.CommonType ?? default,
                CVertex vertex => vertex.TakePath()?.CommonType ?? default,
                CHandle handle => handle.TakeEntity()?.CommonType ?? default,
                _ => default,
            };
        }

        public static CPiece TakeToPiece(this CObject obj)
        {
            // The first matching case wins, so a CPiece is returned as itself before the CEntity
            // case could send it to TakePiece.
            return obj switch
            {
                CPiece piece => piece,
                CEntity entity => entity.TakePiece(),
                CSection section => section.TakePath()?.TakePiece(),
                CSegment segment => segment.TakePath()?.TakePiece(),
                CEdge edge => edge.TakePath()?.TakePiece(),
                CVertex vertex => vertex.TakePath()?.TakePiece(),
                CHandle handle => handle.TakeEntity()?.TakePiece(),
                _ => null,
            };
        }

        /// <summary>
        /// An edge reaches its entity through its segment's path, while sections, segments and
        /// vertices ask for their path directly and a handle gives its entity. Other types give
        /// null.
        /// </summary>
        public static CEntity TakeToEntity(this CObject obj)
        {
            return obj switch
            {
                CEntity entity => entity,
                CSection section => section.TakePath(),
                CSegment segment => segment.TakePath(),
                CEdge edge => edge.TakeSegment()?.TakePath(),
                CVertex vertex => vertex.TakePath(),
                CHandle handle => handle.TakeEntity(),
                _ => null,
            };
        }

        public static IEnumerable<CEntity> TakeToEntity(this IEnumerable<CObject> objects)
        {
            // Lazy. Inputs that map to no entity are dropped, so the result can be shorter than
            // the input, and an entity shared by several inputs is yielded once per input.
            foreach (var obj in objects)
                if (obj.TakeToEntity() is CEntity entity)
                    yield return entity;
        }

        public static IEnumerable<CObject> TakeToSection(this CObject obj)
        {
            // Deferred. An entity gives all its sections, a section gives itself, and a segment or
            // edge gives the one section it belongs to if there is one. A vertex gives every
            // section its TakeSection returns, and other types, handles included, give nothing.
            switch (obj)
            {
                case CEntity entity:
                    foreach (var section in entity.TakeSection())
                        yield return section;
                    break;
                case CSection section:
                    yield return section;
                    break;
                case CSegment segment:
                    if (segment.TakeSection() is CSection section1)
                        yield return section1;
                    break;
                case CEdge edge:
                    if (edge.TakeSegment()?.TakeSection() is CSection section2)
                        yield return section2;
                    break;
                case CVertex vertex:
                    foreach (var section in vertex.TakeSection())
                        yield return section;
                    break;
            }
        }

        public static IEnumerable<CObject> TakeToSegment(this CObject obj)
        {
            switch (obj)
            {
                case CPath path:
                    foreach (var segment in path.Segments)
                        yield return segment;
                    break;
                case CSection section:
                    foreach (var segment in section.GetSegments())
                        yield return segment;
                    break;
                case CEdge edge:
                    yield return edge.TakeSegment();
                    break;
                case CVertex vertex:
                    // The segment of the edge from TakeEdge() comes first, then that of
                    // TakeEdge(true). When both edges lie in one segment, that segment is yielded
                    // twice.
                    if (vertex.TakeEdge() is CEdge nextEdge)
                        yield return nextEdge.TakeSegment();
                    if (vertex.TakeEdge(true) is CEdge prevEdge)
                        yield return prevEdge.TakeSegment();
                    break;
                // An object that is itself a sequence of CObjects is flattened through the
                // sequence overload, which recurses into each element.
                case IEnumerable<CObject> objects:
                    foreach (var segment in objects.TakeToSegment())
                        yield return segment;
                    break;
            }
        }

        public static IEnumerable<CObject> TakeToSegment(this IEnumerable<CObject> objects)
        {
            foreach (var obj in objects)
                foreach (var segment in obj.TakeToSegment())
                    yield return segment;
        }

        /// <summary>
        /// Only entities that TakeToSegment has a case for, such as paths, add segments; the others
        /// contribute nothing.
        /// </summary>
        public static IEnumerable<CObject> TakeToSymbolSegment(this CSymbol symbol)
        {
            foreach (var entity in symbol.Entities)
                foreach (var segment in entity.TakeToSegment())
                    yield return segment;
        }

        /// <summary>
        /// Deferred iterator. A path, section or segment gives its edges, a vertex the edges that
        /// meet at it.
        /// </summary>
        public static IEnumerable<CObject> TakeToEdge(this CObject obj)
        {
            switch (obj)
            {
                case CPath path:
                    foreach (var edge in path.Edges())
                        yield return edge;
                    break;
                case CSection section:
                    foreach (var edge in section.Edges)
                        yield return edge;
                    break;
                case CSegment segment:
                    foreach (var edge in segment.Edges)
                        yield return edge;
                    break;
                case CVertex vertex:
                    foreach (var edge in vertex.TakeEdges())
                        yield return edge;
                    break;
                // A sequence is expanded through WrapObjects, which calls TakeToEdge on every
                // element, so nested sequences are flattened recursively.
                case IEnumerable<CObject> objects:
                    foreach (var edge in objects.WrapObjects())
                        yield return edge;
                    break;
            }
        }

        static IEnumerable<CObject> WrapObjects(this IEnumerable<CObject> us)
        {
            foreach (var obj in us)
                foreach (var edge in obj.TakeToEdge())
                    yield return edge;
        }

        /// <summary>
        /// isCenter only affects the Arc case, where it goes to BoundsD.GetBounds along with the
        /// arc's start, center, end and its reversed IsCCW flag. Unhandled types give
        /// BoundsD.Empty.
        /// </summary>
        public static BoundsD GetBounds(this CObject obj, bool isCenter = true)
        {
            return obj switch
            {
                CPiece entity => entity.Bounds,
                CPath path => path.Bounds,
                CSection section => section.SectionBounds,
                CSegment segment => segment.SegmentBounds,
                CEdge edge => edge.EdgeBounds,
                CPosition position => position.Position.BoundsD,
                CCircle circle => circle.Bounds,
                Arc arc => BoundsD.GetBounds(arc.Start, arc.Center, arc.End, !arc.IsCCW, isCenter),
                CText text => text.TakeBounds(),
                CBitmap bitmap => bitmap.Bounds,
                CSymbol symbol => symbol.Bounds,
                _ => BoundsD.Empty,
            };
        }

        #endregion

        #region 占쏙옙CObject占쏙옙CLength

        public static double GetLength(this CObject obj)
        {
            // Total length of the object; types without a case, such as text or bitmaps, give 0.
            return obj switch
            {
                CPath path => path.GetLength(),
                CSection section => section.SectionLength,
                CSegment segment => segment.SegmentLength,
                CEdge edge => edge.EdgeLength,
                CCircle circle => circle.Length,
                Arc arc => arc.Length,
                _ => 0d,
            };
        }

        /// <summary>
        /// Shorthand for the full overload that keeps only the length; the next overload also keeps
        /// the normal.
        /// </summary>
        public static double GetLength(this CObject obj, Vector2d position, bool isStart = true, double maxDistance = 30)
            => obj.GetLength(position, maxDistance, out _, out _, out _, out _, out _, out _, isStart);

        public static double GetLength(this CObject obj, Vector2d position, out Vector2d? lengthNormal, bool isStart = true, double maxDistance = 30)
            => obj.GetLength(position, maxDistance, out _, out _, out lengthNormal, out _, out _, out _, isStart);

        public static double GetLength(this CObject obj, Vector2d position, double maxDistance, out Vector2d? lengthPoint, out Vector2d? lengthTangent, out Vector2d? lengthNormal, out double? lengthCurvature, out CEdge lengthEdge, out CSegment lengthSegment, bool isStart = true)
        {
            // Every output is preset to null because each branch passes on only the outputs its
            // callee takes. A section leaves lengthSegment null, and an edge leaves lengthEdge and
            // lengthSegment null. Circles and arcs also ignore maxDistance, and circles ignore
            // isStart.
            lengthPoint = null;
            lengthTangent = null;
            lengthNormal = null;
            lengthCurvature = null;
            lengthEdge = null;
            lengthSegment = null;
            switch (obj)
            {
                case CPath path:
                    return path.GetLength(position, maxDistance, out lengthPoint, out lengthTangent, out lengthNormal, out lengthCurvature, out lengthEdge, out lengthSegment, isStart);
                case CSection section:
                    return section.GetLength(position, maxDistance, out lengthPoint, out lengthTangent, out lengthNormal, out lengthCurvature, out lengthEdge, isStart);
                case CSegment segment:
                    return segment.GetLength(position, maxDistance, out lengthPoint, out lengthTangent, out lengthNormal, out lengthCurvature, out lengthEdge, isStart);
                case CEdge edge:
                    return edge.GetLength(position, maxDistance, out lengthPoint, out lengthTangent, out lengthNormal, out lengthCurvature, isStart);
                case CCircle circle:
                    return circle.GetLength(position, out lengthPoint, out lengthTangent, out lengthNormal, out lengthCurvature);
                case Arc arc:
                    return arc.GetLength(position, out lengthPoint, out lengthTangent, out lengthNormal, out lengthCurvature, isStart);
            }
            // Unhandled types give 0 with every output still null.
            return 0;
        }

        #endregion

        #region 占쏙옙CObject占쏙옙CCalculation

        public static CObject Clone(this CObject obj, bool isPicking = false)
        {
            // isPicking is handed to the type's own Clone. Types without a case, sections' owners
            // included only through their listed type, give null.
            return obj switch
            {
                CPiece entity => entity.Clone(isPicking),
                CPath path => path.Clone(isPicking),
                CSection section => section.Clone(isPicking),
                CSegment segment => segment.Clone(isPicking),
                CEdge edge => edge.Clone(isPicking),
                CCircle circle => circle.Clone(isPicking),
                Arc arc => arc.Clone(isPicking),
                CText text => text.Clone(isPicking),
                CBitmap bitmap => bitmap.Clone(isPicking),
                CSymbol symbol => symbol.Clone(isPicking),
                _ => null,
            };
        }

        public static bool IsDuplicate(this CObject obj, CObject obj1, double tolerance = 0.0001)
        {
            if (obj.TakeToCommonType() != obj1.TakeToCommonType())
                return false;
            // Once the common types match, obj1 is cast to obj's runtime type. Callers must
            // therefore pass objects of the same concrete type, or the cast throws
            // InvalidCastException. Sections and unlisted types give false.
            return obj switch
            {
                CPath path => path.IsDuplicate((CPath)obj1, tolerance),
                CSegment segment => segment.IsDuplicate((CSegment)obj1, tolerance),
                CEdge edge => edge.IsDuplicate((CEdge)obj1, tolerance),
                CCircle circle => circle.IsDuplicate((CCircle)obj1, tolerance),
                Arc arc => arc.IsDuplicate((Arc)obj1, tolerance),
                CText text => text.IsDuplicate((CText)obj1, tolerance),
                CSymbol symbol => symbol.IsDuplicate((CSymbol)obj1, tolerance),
                _ => false,
            };
        }

        /// <summary>
        /// True when any element duplicates obj, with obj as the receiver of each test; an empty
        /// sequence gives false.
        /// </summary>
        public static bool IsDuplicates(this IEnumerable<CObject> objects, CObject obj, double tolerance = 0.0001)
            => objects.Any(c => obj.IsDuplicate(c, tolerance));

        public static bool IsDuplicates(this IEnumerable<CEntity> entities, CEntity entity, double tolerance = 0.0001)
            => entities.Any(c => entity.IsDuplicate(c, tolerance));

        /// <summary>
        /// Sections and segments are not moved one by one. Their vertices go into a set, so a
        /// vertex shared by two selected parts moves by v once instead of twice, and their paths go
        /// into a set so each is rebuilt once. Any other object translates itself at once.
        /// </summary>
        public static void Translate(this List<CObject> objects, Vector2d v)
        {
            HashSet<CVertex> vertices = [];
            HashSet<CPath> paths = [];
            foreach (var obj in objects)
            {
                if (obj is CSection section)
                {
                    foreach (var vertex in section.TakeVertex())
                        if (!vertices.Contains(vertex))
                            vertices.Add(vertex);
                    if (section.TakePath() is CPath path)
                        if (!paths.Contains(path))
                            paths.Add(path);
                }
                else if (obj is CSegment segment)
                {
                    foreach (var vertex in segment.TakeVertex())
                        if (!vertices.Contains(vertex))
                            vertices.Add(vertex);
                    if (segment.TakePath() is CPath path)
                        if (!paths.Contains(path))
                            paths.Add(path);
                }
                else
                    obj.Translate(v);
            }
            // Order matters: paths rebuild their geometry only after every collected vertex has
            // moved.
            vertices.ForEach(x => x.Translate(v));
            paths.ForEach(x => x.UpdateGeometry());
        }

        #endregion

        /// <summary>
        /// The vector as its angle (radians) and its length.
        /// </summary>
        public static Vector2d ToAngleWithMagnitude(this Vector2d v) => new(v.Angle(), v.Length);

        /// <summary>
        /// Replaces the points of the polyline by <paramref name="n"/> + 1 points spaced evenly along
        /// its length, from its first point to its last.
        /// </summary>
        public static void Distribute(this List<Vector2d> points, int n)
        {
            if (points.Count < 2 || n < 1) return;
            // lengths[i] is the running distance from the first point to point i. For (0,0),
            // (3,0), (3,4) it is 0, 3, 7.
            var lengths = new List<double> { 0 };
            for (int i = 1; i < points.Count; i++) lengths.Add(lengths[^1] + points[i - 1].Distance(points[i]));
            var result = new List<Vector2d>();
            for (int k = 0, j = 1; k <= n; k++)
            {
                // Target distance of sample k along the polyline, from 0 at k = 0 up to the full
                // length at k = n.
                double at = lengths[^1] * k / n;
                while (j < points.Count - 1 && lengths[j] < at) j++;
                double span = lengths[j] - lengths[j - 1];
                // A zero-length span from repeated points has no direction, so its end point is
                // taken instead of dividing by zero.
                result.Add(span <= 0 ? points[j] : Vector2d.Lerp(points[j - 1], points[j], (at - lengths[j - 1]) / span));
            }
            // Samples are built in a separate list because the loop reads the original points; the
            // list is replaced only after every sample is made.
            points.Clear();
            points.AddRange(result);
        }
    }
}
