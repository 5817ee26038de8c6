/*
 * Looks up vertices, end nodes, flattened points and notches on a CObject by switching on its
 * concrete type, returning null or an empty sequence when no case matches. Most methods hand the
 * work to the matched type's own method, choosing the start or end element or passing a fixed
 * tolerance constant. Notch collection merges notches from an object's positions with notches
 * among the vertices of its nested sections and segments. The seam lookup builds on that
 * collection to map a notch on a cut-layer path to the nearby notch on its piece's sew line. No
 * method keeps state between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public static partial class CExtensions
    {
        public static CVertex GetVertex(this CObject obj, bool isStart)
        {
            switch (obj)
            {
                // For a path, the start vertex comes from the segment at the constant-selected
                // front index and the end vertex from the segment counted back from
                // Segments.Count, so the result is whatever those segments report rather than a
                // vertex stored on the path.
                case CPath path:
                    return isStart
                        ? path.Segments[IntConstants.IntConstant(0)].GetStartVertex()
                        : path.Segments[path.Segments.Count - IntConstants.IntConstant(1)].GetEndVertex();
                case CSection section:
                    return isStart ? section.GetStartVertex() : section.GetEndVertex();
                case CSegment segment:
                    return isStart ? segment.GetStartVertex() : segment.GetEndVertex();
                case CEdge edge:
                    return isStart ? edge.GetStartVertex() : edge.GetEndVertex();
            }

            // Callers must expect null for any other type, such as circles, text or symbols.
            return null;
        }

        public static CVertex GetVertex(this CObject obj, Vector2d position)
        {
            // Paths, sections and edges are searched with the same tolerance constant, while
            // segments use their own lookup without one.
            switch (obj)
            {
                case CPath path:
                    return path.GetVertex(position, IntConstants.DoubleConstant(2));
                case CSection section:
                    return section.GetVertex(position, IntConstants.DoubleConstant(2));
                case CSegment segment:
                    return segment.GetVertex(position);
                case CEdge edge:
                    return edge.GetVertex(position, IntConstants.DoubleConstant(2));
            }

            // Null means the type has no vertex lookup here, not that no vertex lies near the
            // position.
            return null;
        }

        public static Vector2d? GetNode(this CObject obj, bool isStart)
        {
            // The first matching case wins, so the order of cases decides which branch handles a
            // subtype.
            switch (obj)
            {
                case CPath path:
                    return isStart ? path.Start : path.End;
                case CSection section:
                    return isStart ? section.Start : section.End;
                case CSegment segment:
                    return isStart ? segment.GetStartNode() : segment.GetEndNode();
                case CEdge edge:
                    return isStart ? edge.GetStartNode() : edge.GetEndNode();
                // A circle, text, bitmap and plain symbol ignore isStart and return the same
                // single anchor point for both ends.
                case CCircle circle:
                    return circle.Center;
                case Arc arc:
                    return isStart ? arc.Start : arc.End;
                case CText text:
                    return text.GetInsertionNode();
                case CBitmap bitmap:
                    return bitmap.Location;
                // A line symbol's ends are the positions of its element at the constant-selected
                // front index and of the one counted back from Count.
                case CLineSymbol symbol:
                    return isStart
                        ? symbol[IntConstants.IntConstant(0)].Position
                        : symbol[symbol.Count - IntConstants.IntConstant(1)].Position;
                case CSymbol symbol:
                    return symbol.Location;
            }

            return null;
        }

        public static IEnumerable<Vector2d> GetFlattenPoints(this CObject obj)
        {
            // Paths, sections, segments and edges pass a double constant while circles and arcs
            // pass integer constants, so the two groups use separate sampling arguments. Text,
            // bitmaps and symbols return outline or bound points instead of sampled curves.
            switch (obj)
            {
                case CPath path:
                    return path.GetFlattenPoints(IntConstants.DoubleConstant(8));
                case CSection section:
                    return section.GetFlattenPoints(IntConstants.DoubleConstant(8));
                case CSegment segment:
                    return segment.GetFlattenPoints(IntConstants.DoubleConstant(8));
                case CEdge edge:
                    return edge.GetFlattenPoints(IntConstants.DoubleConstant(8));
                case CCircle circle:
                    return circle.GetFlattenPoints(IntConstants.IntConstant(69));
                case Arc arc:
                    return arc.GetFlattenPoints(IntConstants.IntConstant(62));
                case CText text:
                    return text.GetVertices();
                case CBitmap bitmap:
                    return bitmap.Bounds.Corners();
                case CSymbol symbol:
                    return symbol.GetBoundPoints();
            }

            // An unmatched type yields an empty sequence rather than null, so callers can
            // enumerate the result without a check.
            return [];
        }

        /// <summary>
        /// Lazily walks the entities in order and yields each one's notches, so nothing is
        /// evaluated until the result is enumerated.
        /// </summary>
        public static IEnumerable<CNotch> Notches(this IEnumerable<CEntity> entities)
        {
            foreach (var entity in entities)
            {
                foreach (var notch in entity.Notches())
                {
                    yield return notch;
                }
            }
        }

        public static IEnumerable<CNotch> Notches(this CObject obj)
        {
            // This is a deferred query: it runs once in the loop below and again inside each
            // Except, so Positions() is evaluated more than once.
            var notches = obj.Positions().OfType<CNotch>();
            foreach (var notch in notches)
            {
                yield return notch;
            }

            // After the position notches come notches found among nested vertices. Except drops
            // any already yielded and, as a set operation, also removes duplicates among the
            // nested ones by default equality.
            switch (obj)
            {
                case CPath path:
                {
                    // For a path, the nested vertices are gathered from every one of its sections.
                    var nestedNotches = path.Sections.SelectMany(s => s.GetVertices()).OfType<CNotch>().Except(notches);
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
                case CSection section:
                {
                    var nestedNotches = section.GetSegments().SelectMany(s => s.GetVertices()).OfType<CNotch>().Except(notches);
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
                case CSegment segment:
                {
                    var nestedNotches = segment.GetVertices().OfType<CNotch>().Except(notches);
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
                case CEdge edge:
                {
                    var nestedNotches = edge.GetVertices().OfType<CNotch>().Except(notches);
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
            }
        }

        public static CVertex GetSeamNotchVertex(this CVertex vertex)
        {
            if (vertex == null)
            {
                return null;
            }

            // Only a notch can map to a seam notch, so a plain vertex returns null.
            if (vertex is not CNotch notch)
            {
                return null;
            }

            var path = vertex.Path;
            if (path == null)
            {
                return null;
            }

            var piece = path.GetPiece();
            if (piece == null)
            {
                return null;
            }

            // Only notches on paths of a Cut layer are mapped; paths on any other layer return
            // null.
            if (path.Layer.Type != CLayerType.Cut)
            {
                return null;
            }

            var seamPath = piece.SewLine;
            if (seamPath == null)
            {
                return null;
            }

            // The first sew-line notch within the tolerance constant of this notch's position is
            // returned, so when several lie close, the order of the sew line's notches decides the
            // result.
            var seamNotch = seamPath.Notches().FirstOrDefault(n => n.Position.IsNear(notch.Position, IntConstants.DoubleConstant(9)));
            if (seamNotch == null)
            {
                return null;
            }

            return seamNotch;
        }
    }
}
