/*
 * Extension properties that flatten CAD objects into the curve-level objects beneath them,
 * choosing the expansion by each object's runtime type. The per-object ChildCurves expands piece
 * entities through itself, while the collection and symbol versions concatenate each item's
 * ChildCurves in order. All are lazy iterators, so nothing is evaluated until enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public static partial class CExtensions
{
	extension(CObject cObject)
	{
		public IEnumerable<CObject> Children
		{
			get
			{
				// Non-symbols yield nothing; a symbol yields its entities in order.
				if (cObject is not CSymbol cSymbol)
					yield break;

				foreach (var entity in cSymbol.Entities)
					yield return entity;
			}
		}

		public IEnumerable<CObject> ChildCurves
		{
			get
			{
				// Each piece entity is expanded by this same property, so the result holds the
				// entities' curves rather than the entities themselves.
				if (cObject is CPiece piece)
				{
					foreach (var entity in piece.Entities)
					{
						foreach (var curve in entity.ChildCurves)
							yield return curve;
					}
				}
				else if (cObject is CPath path)
				{
					foreach (var pathSegment in path.Segments)
						yield return pathSegment;
				}
				else if (cObject is CSegment segment)
				{
					yield return segment;
				}
				else if (cObject is CEdge edge)
				{
					// An edge contributes only its vertex; a null vertex yields an empty sequence.
					if (edge.Vertex != null)
						yield return edge.Vertex;
				}
				else if (cObject is CPosition position)
				{
					if (position is CVertex positionVertex)
					{
						if (positionVertex.Segment != null)
							yield return positionVertex.Segment;

						if (positionVertex.NextSegment != null)
							yield return positionVertex.NextSegment;
					}
				}
				else if (cObject is CVertex vertex)
				{
					if (vertex.Segment != null)
						yield return vertex.Segment;

					if (vertex.NextSegment != null)
						yield return vertex.NextSegment;
				}
				else
				{
					// Any unmatched type counts as a curve and yields itself once.
					yield return cObject;
				}
			}
		}
	}

	extension(IEnumerable<CObject> cObjects)
	{
		public IEnumerable<CObject> ChildCurves
		{
			get
			{
				foreach (var item in cObjects)
				{
					foreach (var curve in item.ChildCurves)
						yield return curve;
				}
			}
		}
	}

	extension(CSymbol cSymbol)
	{
		// Unlike Children, this expands each entity down to its curves.
		public IEnumerable<CObject> EntityCurves
		{
			get
			{
				foreach (var entity in cSymbol.Entities)
				{
					foreach (var curve in entity.ChildCurves)
						yield return curve;
				}
			}
		}
	}
}
