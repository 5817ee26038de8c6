using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public static partial class CExtensions
    {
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
                if (pathPoints.IsPointInPolygon(vertex))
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
            var vertices = symbol.GetVertices().ToList();

            foreach (var vertex in vertices)
            {
                if (pathPoints.IsPointInPolygon(vertex))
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

        public static CVertex GetVertex(this CObject obj, bool isStart)
        {
            switch (obj)
            {
                case CPath path:
                    // The path must have at least one segment, because an empty Segments list
                    // makes this indexing throw.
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

            // Types not listed here give null, not an exception.
            return null;
        }

        public static CVertex GetVertex(this CObject obj, Vector2d position)
        {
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

            return null;
        }

        public static Vector2d? GetNode(this CObject obj, bool isStart)
        {
            // The first matching case wins. Circle, text, bitmap and symbol give the same single
            // node whether or not isStart is set.
            switch (obj)
            {
                case CPath path:
                    return isStart ? path.GetStartNode() : path.GetEndNode();
                case CSection section:
                    return isStart ? section.GetStartNode() : section.GetEndNode();
                case CSegment segment:
                    return isStart ? segment.GetStartNode() : segment.GetEndNode();
                case CEdge edge:
                    return isStart ? edge.GetStartNode() : edge.GetEndNode();
                case CCircle circle:
                    return circle.GetCenterNode();
                case Arc arc:
                    return isStart ? arc.GetStartNode() : arc.GetEndNode();
                case CText text:
                    return text.GetInsertionNode();
                case CBitmap bitmap:
                    return bitmap.GetOriginNode();
                case CLineSymbol symbol:
                    // The line symbol must have at least one node. Its ends are its first and last
                    // nodes.
                    return isStart
                        ? symbol.GetNode(IntConstants.IntConstant(0)).Position
                        : symbol.GetNode(symbol.NodesCount - IntConstants.IntConstant(1)).Position;
                case CSymbol symbol:
                    return symbol.GetInsertionNode();
            }

            // Types not listed here give null.
            return null;
        }

        public static IEnumerable<Vector2d> GetFlattenPoints(this CObject obj)
        {
            // Outline shapes are flattened with a distance tolerance. Circles and arcs take a
            // fixed integer argument instead. Boxed entities give their vertices, with no
            // flattening.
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
                    return bitmap.GetVertices();
                case CSymbol symbol:
                    return symbol.GetVertices();
            }

            // Types not listed here give an empty sequence, never null, so callers can enumerate
            // the result directly.
            return [];
        }

        /// <summary>
        /// This is a lazy iterator. Entities are read only as notches are pulled, and their order
        /// is kept.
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

        /// <summary>
        /// First yields the notches among the object's own vertices, then those from its children.
        /// Nothing runs until the result is enumerated.
        /// </summary>
        public static IEnumerable<CNotch> Notches(this CObject obj)
        {
            var notches = obj.GetVertices().OfType<CNotch>();
            foreach (var notch in notches)
            {
                yield return notch;
            }

            switch (obj)
            {
                case CPath path:
                {
                    var nestedNotches = path.Sections.SelectMany(s => s.GetVertices()).OfType<CNotch>();
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
                case CSection section:
                {
                    var nestedNotches = section.Segments.SelectMany(s => s.GetVertices()).OfType<CNotch>();
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
                case CSegment segment:
                {
                    var nestedNotches = segment.GetVertices().OfType<CNotch>();
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
                case CEdge edge:
                {
                    var nestedNotches = edge.GetVertices().OfType<CNotch>();
                    foreach (var notch in nestedNotches)
                    {
                        yield return notch;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Maps a notch on a cut-layer path to the matching notch on its piece's seam path. Any
        /// failed condition gives null.
        /// </summary>
        public static CVertex GetSeamNotchVertex(this CVertex vertex)
        {
            if (vertex == null)
            {
                return null;
            }

            if (vertex is not CNotch notch)
            {
                return null;
            }

            // The path is checked for null before its layer is read on the next checks.
            var path = vertex.GetPath();
            if (path == null)
            {
                return null;
            }

            var piece = path.GetPiece();
            if (piece == null)
            {
                return null;
            }

            if (path.GetLayer().Type != LayerType.Cut)
            {
                return null;
            }

            // Seam matching is only attempted on repaired pieces.
            if (!piece.IsRepaired)
            {
                return null;
            }

            var seamPath = piece.GetSeamPath();
            if (seamPath == null)
            {
                return null;
            }

            var seamNotch = seamPath.GetNotch(notch);
            if (seamNotch == null)
            {
                return null;
            }

            return seamNotch;
        }
    }
}
