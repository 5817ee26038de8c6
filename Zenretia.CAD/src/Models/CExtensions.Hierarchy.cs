/*
 * Walks a containment hierarchy of CAD objects through extension members on CObject. Upward walks
 * follow Container from each object to its holder, and downward walks follow Content, recursing
 * into each held entity. EnumerateEdges and EnumerateSections pick what to return by the object's
 * runtime type. EnumerateEntities maps a mixed set of objects to the entities that own them. All
 * of these are lazy iterators, so the hierarchy is read only as the caller enumerates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Text.Json.Serialization;
using Zenretia.Common;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public static partial class CExtensions
    {
        
        extension (CObject o)
        {
            // Wraps EnumerateAncestors lazily, nearest holder first; for a vertex this gives its
            // segment, then that segment's path, then the path's parent and so on upward.
            public IEnumerable<CObject> Ancestors
            {
                get { foreach (var parent in o.EnumerateAncestors()) yield return parent; }
            }
            public IEnumerable<CEntity> Descendents
            {
                get
                {
                    // Each entity is yielded, then the entities it holds in turn.
                    foreach (var entity in o.Content)
                    {
                        yield return entity;
                        // The recursion yields all of an entity's nested descendants before its
                        // next sibling. For a piece holding symbol A (which holds B) and then C,
                        // the order is A, B, C. The recursion ends at entities whose Content is
                        // empty.
                        foreach (var descendent in entity.Descendents)
                            yield return descendent;
                    }
                }
            }
            // The entities a piece or a symbol holds; other objects hold none.
            public IEnumerable<CEntity> Content => o switch { CPiece piece => piece.Contents, CSymbol symbol => symbol.Entities, _ => [] };
            // The object that holds this one: an entity's parent, the path of a segment or section,
            // the segment of an edge or a vertex.
            public CObject? Container => o switch { CEntity entity => entity.Parent, CSegment segment => segment.Path, CSection section => section.Path, CEdge edge => edge.Segment, CVertex vertex => vertex.Segment, _ => null };
        }
        extension(CObject o)
        {
            // The object itself is not included. The loop ends at the first null Container, so an
            // object with no holder yields nothing.
            public IEnumerable<CObject> EnumerateAncestors()
            {
                var c = o.Container;
                while (c is not null)
                {
                    yield return c;
                    c = c.Container;
                }
            }

            // Pieces are searched recursively through their contents, while paths, sections and
            // segments give their own edges. An edge gives only itself. Any other type, such as a
            // vertex or position, yields nothing.
            public IEnumerable<CObject> EnumerateEdges()
            {
                switch (o)
                {
                    case CPiece piece:
                        foreach (var entity in piece.Contents)
                            foreach (var item in entity.EnumerateEdges())
                                yield return item;
                        break;
                    case CPath path:
                        foreach (var pathEdge in path.Edges())
                            yield return pathEdge;
                        break;
                    case CSection section:
                        foreach (var sectionEdge in section.Edges)
                            yield return sectionEdge;
                        break;
                    case CSegment segment:
                        foreach (var segmentEdge in segment.Edges)
                            yield return segmentEdge;
                        break;
                    case CEdge edge:
                        yield return edge;
                        break;
                }
            }

            // This follows the same type dispatch as EnumerateEdges, but vertices and positions
            // also report their sections. An edge yields its section only when one is set.
            public IEnumerable<CObject> EnumerateSections()
            {
                switch (o)
                {
                    case CPiece piece:
                        foreach (var entity in piece.Contents)
                            foreach (var item in entity.EnumerateSections())
                                yield return item;
                        break;
                    case CPath path:
                        foreach (var pathSection in path.Sections)
                            yield return pathSection;
                        break;
                    case CSection section:
                        yield return section;
                        break;
                    case CSegment segment:
                        foreach (var segmentSection in segment.Sections)
                            yield return segmentSection;
                        break;
                    case CEdge edge:
                        if (edge.Section is { } edgeSection)
                            yield return edgeSection;
                        break;
                    case CVertex vertex:
                        foreach (var vertexSection in vertex.Sections)
                            yield return vertexSection;
                        break;
                    case CPosition position:
                        foreach (var positionSection in position.Sections)
                            yield return positionSection;
                        break;
                    // Unlike EnumerateEdges, an unmatched object is returned as itself. A symbol
                    // nested in a piece therefore appears in the result unchanged.
                    default:
                        yield return o;
                        break;
                }
            }
        }
        extension(IEnumerable<CObject> objects)
        {
            // A piece is never yielded itself, because its test runs first; only its direct
            // contents are yielded, not deeper descendants. Sections, segments and edges are
            // replaced by their owning entity, and they are skipped when that owner is null. Items
            // of other kinds are dropped. Duplicates are kept, so two sections of one path yield
            // that path twice.
            public IEnumerable<CEntity> EnumerateEntities()
            {
                foreach (var item in objects)
                {
                    if (item is CPiece piece)
                    {
                        foreach (var pieceEntity in piece.Contents)
                            yield return pieceEntity;
                    }
                    else if (item is CEntity entity)
                        yield return entity;
                    else if (item is CSection section && section.Path is not null)
                        yield return section.Path;
                    else if (item is CSegment segment && segment.Entity is not null)
                        yield return segment.Entity;
                    else if (item is CEdge edge && edge.Entity is not null)
                        yield return edge.Entity;
                }
            }
        }
    }
}
