/*
 * Joins chains of connected CAD objects into one outline entity and finds closed outlines that
 * coincide. GetEntity flattens each object, walked forwards or backwards, into ordered point
 * tuples carrying a control flag, a source vertex and a notch. It feeds the positions through the
 * private point overload, which grows a one-point line into a path. It then copies vertex patterns
 * and notches onto the new path's vertices. GetSameBoundary and GetBoundaryEntity compare outlines
 * through IsSameBoundary, which tests points against the closed ring through a boundary's points.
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
		/// <summary>
		/// isStarts runs parallel to connectedObjects: false makes object i be walked from its end
		/// to its start. With one object no points are gathered; the object is converted directly.
		/// </summary>
		public static CEntity GetEntity(this List<CObject> connectedObjects, List<bool> isStarts, bool isClosed = true)
		{
			int max = connectedObjects.Count;
			if (max == 0)
				return null;

			// An empty direction list is filled with true for every object, so the caller's list
			// is changed.
			if (isStarts.Count == 0)
			{
				for (int i = 0; i < max; i += 1)
					isStarts.Add(true);
			}

			// segments
			if (max == 1)
			{
				var segment = connectedObjects[0];
				if (segment is CPath polyline)
				{
					var resultPolyline = polyline.GetEntity(false);
					// isClosed true leaves the path as GetEntity returned it; only false forces it
					// open.
					if (!isClosed)
						resultPolyline.SetClosed(false);

					return resultPolyline;
				}
				else if (segment is CSegment line)
				{
					// A lone line becomes a path built from a copy, and takes the arrow settings
					// of its owning path when it has one.
					var linePolyline = new CPath(line.Clone(false, null));
					if (line.Path != null)
					{
						linePolyline.FrontArrowSize = line.Path.FrontArrowSize;
						linePolyline.FrontArrowAngle = line.Path.FrontArrowAngle;
						linePolyline.FrontArrowSymbol = line.Path.FrontArrowSymbol;
						linePolyline.BackArrowSize = line.Path.BackArrowSize;
						linePolyline.BackArrowAngle = line.Path.BackArrowAngle;
						linePolyline.BackArrowSymbol = line.Path.BackArrowSymbol;
					}
					if (!isClosed)
						linePolyline.SetClosed(false);

					linePolyline.UpdateArrowSymbols();
					return linePolyline;
				}
				else if (segment is CCircle circle)
				{
					// A circle is copied whatever isClosed says.
					return circle.Clone(false);
				}
				else if (segment is Arc arc)
				{
					// An arc becomes a full circle when a closed outline is asked for or its ends
					// meet within 1e-4; layer, style, arrow and mark settings are carried over.
					if (isClosed || arc.StartPoint.IsNear(arc.EndPoint, 1.0E-4))
					{
						var newCircle = new CCircle();
						newCircle.Layer = arc.Layer;
						newCircle.Color = arc.Color;
						newCircle.ColorName = arc.ColorName;
						newCircle.ThicknessByLayer = arc.ThicknessByLayer;
						newCircle.Thickness = arc.Thickness;
						newCircle.LineTypeByLayer = arc.LineTypeByLayer;
						newCircle.LineType = arc.LineType;
						newCircle.Center = arc.Center;
						newCircle.Radius = arc.Radius;
						newCircle.FrontArrowSize = arc.FrontArrowSize;
						newCircle.FrontArrowAngle = arc.FrontArrowAngle;
						newCircle.FrontArrowSymbol = arc.FrontArrowSymbol;

						newCircle.BackArrowSize = arc.BackArrowSize;
						newCircle.BackArrowAngle = arc.BackArrowAngle;
						newCircle.BackArrowSymbol = arc.BackArrowSymbol;

						newCircle.FrontMarkSize = arc.FrontMarkSize;
						newCircle.FrontMarkSpace = arc.FrontMarkSpace;
						newCircle.FrontMarkThickness = arc.FrontMarkThickness;

						newCircle.BackMarkSize = arc.BackMarkSize;
						newCircle.BackMarkSpace = arc.BackMarkSpace;
						newCircle.BackMarkThickness = arc.BackMarkThickness;
						return newCircle;
					}
					else
					{
						return arc.Clone(false);
					}
				}
			}
			else
			{
				// Each tuple holds a position, its control flag, the vertex whose pattern the new
				// vertex copies, and the notch to apply to it.
				var entities = new List<Tuple<Vector2d, bool, CVertex, CNotch>>();
				// At most one of these two is set at a time; they hold the end of the previous
				// object, which the next object starts from.
				CVertex lastVertex = null;
				Vector2d? lastCore = null;
				for (int i = 0; i < max; i += 1)
				{
					var connectedObject = connectedObjects[i];
					if (!isStarts[i])
					{
						// A copy is taken and reversed. An object that cannot be copied is left out
						// of the outline.
						var reversed = connectedObject.Clone(false);
						// On the last object a failed copy is not skipped: connectedObject becomes
						// null, no points are gathered, and the closing step below still appends
						// the previous object's end.
						if (reversed == null && i < max - 1)
							continue;

						if (reversed is CPath reversedPolyline)
						{
							reversedPolyline.Flip();
						}
						else if (reversed is CSegment reversedLine)
						{
							reversedLine.Reverse();
						}
						else if (reversed is Arc reversedArc)
						{
							reversedArc.Reverse();
						}

						connectedObject = reversed;
					}

					// Any other type, such as a circle, leaves both lists empty and adds no
					// points.
					List<CVertex> vertices = new List<CVertex>();
					List<Vector2d> cores = new List<Vector2d>();
					if (connectedObject is CPath polyline)
					{
						vertices = polyline.GetVertices(true).ToList();
					}
					else if (connectedObject is CSegment line)
					{
						vertices = line.GetVertices().ToList();
					}
					else if (connectedObject is Arc arc)
					{
						cores = arc.GetFlattenPoints().ToList();
					}

					if (vertices.Count > 0)
					{
						// Each object's last vertex is left out because it is the next object's
						// first point. Lines A-B and B-C give A, B, C rather than A, B, B, C; only
						// the final object's end is appended, at the closing step.
						for (int j = 0; j < vertices.Count - 1; j += 1)
						{
							var v = vertices[j];
							var item = new Tuple<Vector2d, bool, CVertex, CNotch>(v.Position, v.IsControl, v, v as CNotch);
							// A plain vertex at the joint takes the notch of the previous object's
							// end, so a notch at the shared corner survives.
							if (j == 0 && i > 0)
							{
								if (!(v is CNotch))
								{
									var lastVertexNotch = lastVertex as CNotch;
									if (lastVertexNotch != null)
										item = new Tuple<Vector2d, bool, CVertex, CNotch>(v.Position, v.IsControl, v, lastVertexNotch);
								}
							}

							entities.Add(item);
						}

						lastVertex = vertices[vertices.Count - 1];
						lastCore = null;
					}
					else if (cores.Count > 0)
					{
						// Flattened arc points have no vertices of their own. The first takes the
						// previous object's end vertex for pattern and notch, and the interior
						// points are flagged as control.
						for (int j = 0; j < cores.Count - 1; j += 1)
						{
							var v = cores[j];
							Tuple<Vector2d, bool, CVertex, CNotch> item;
							if (j == 0)
							{
								item = new Tuple<Vector2d, bool, CVertex, CNotch>(v, false, null, null);
								if (i > 0)
								{
									if (lastVertex != null)
										item = new Tuple<Vector2d, bool, CVertex, CNotch>(v, false, lastVertex, lastVertex as CNotch);
								}
							}
							else
							{
								item = new Tuple<Vector2d, bool, CVertex, CNotch>(v, true, null, null);
							}

							entities.Add(item);
						}

						// After an arc there is no end vertex, so the next object's first vertex
						// inherits no notch.
						lastVertex = null;
						lastCore = cores[cores.Count - 1];
					}

					if (i == max - 1)
					{
						if (lastVertex != null)
						{
							var item = new Tuple<Vector2d, bool, CVertex, CNotch>(lastVertex.Position, lastVertex.IsControl, lastVertex, lastVertex as CNotch);
							entities.Add(item);
						}
						else if (lastCore != null)
						{
							var item = new Tuple<Vector2d, bool, CVertex, CNotch>(lastCore.Value, false, null, null);
							entities.Add(item);
						}

						// On a closed outline the end and start meet, so a notch on the final
						// vertex is moved onto the first point.
						if (isClosed)
						{
							var lastNotch = lastVertex as CNotch;
							if (lastNotch != null)
							{
								var lastItem = entities[0];
								var item = new Tuple<Vector2d, bool, CVertex, CNotch>(lastItem.Item1, lastItem.Item2, lastItem.Item3, lastNotch);
								entities[0] = item;
							}
						}
					}
				}

				// Fewer than two points cannot form a path.
				if (entities.Count < 2)
					return null;

				CPath resultPolyline = null;
				CSegment resultLine = null;
				List<Tuple<CVertex, CVertex, CNotch>> statuses = new List<Tuple<CVertex, CVertex, CNotch>>();
				CVertex previousVertex = null;
				// The first point only starts a one-point line; from the second point on, the
				// vertex just appended, found at the end of the last edge, is paired with that
				// point's source vertex and notch. When the last edge has no next vertex, the
				// path's first vertex is used.
				foreach (var item in entities)
				{
					item.Item1.GetEntity(ref resultPolyline, ref resultLine, item.Item2, true);

					if (resultPolyline != null)
					{
						var segments = resultPolyline.Segments;
						var edgeCollection = segments[segments.Count - 1].Edges;
						previousVertex = edgeCollection[edgeCollection.Count - 1].NextVertex;
						if (previousVertex == null)
						{
							previousVertex = resultPolyline.Segments[0].Edges[0].PrevVertex;
						}

						if (previousVertex != null)
						{
							statuses.Add(new Tuple<CVertex, CVertex, CNotch>(previousVertex, item.Item3, item.Item4));
						}
					}
				}

				// With a source vertex its pattern is copied, and the notch is applied only when
				// the new vertex is not already a notch; without one, the notch alone is applied.
				foreach (var item in statuses)
				{
					var vertex = item.Item1;
					var notch = item.Item3;
					var beforeVertex = item.Item2;
					if (beforeVertex != null)
					{
						vertex.CopyPattern(beforeVertex);
						if (!(vertex is CNotch) && notch != null)
						{
							vertex.ToNotch(notch);
						}
					}
					else if (notch != null)
					{
						vertex.ToNotch(notch);
					}
				}

				if (resultPolyline == null)
					return null;

				// Only a closed request calls SetClosed; otherwise the path stays as built.
				var closed = isClosed;
				if (isClosed)
					resultPolyline.SetClosed(closed);

				// Runs after every pattern and notch change so the path's vertices reflect them.
				resultPolyline.UpdateVertices();
				return resultPolyline;
			}

			return null;
		}

		/// <summary>
		/// Claims for each closed reference path the first unclaimed closed check path with the
		/// same outline. A check path is claimed at most once, and a reference path gains one match
		/// per occurrence in referencePaths, since the inner loop stops at its first match.
		/// </summary>
		public static Dictionary<CPath, List<CPath>> GetSameBoundary(this List<CPath> referencePaths, List<CPath> checkPaths, double offsetDistance = 0.01)
		{
			var result = new Dictionary<CPath, List<CPath>>();
			var checkeds = new List<CPath>();
			foreach (var path in referencePaths)
			{
				if (!path.IsClosed)
					continue;

				foreach (var checkPath in checkPaths)
				{
					if (checkeds.Contains(checkPath))
						continue;

					if (!checkPath.IsClosed)
						continue;

					bool isSame = false;
					// Cheap test first: nearly equal areas, then every core point of the check
					// path must lie on the reference boundary.
					if (Math.Abs(path.Area - checkPath.Area) < 1.0E-4)
					{
						isSame = true;
						foreach (var core in checkPath.GetCores(100))
						{
							if (!path.IsPointOnBoundary(core, null))
							{
								isSame = false;
								break;
							}
						}
					}

					if (!isSame)
					{
						// IsSameBoundary only checks the points against the ring, so both
						// directions are tried with offsetDistance.
						isSame = CExtensions.IsSameBoundary(path.GetCores(100), checkPath.GetCores(100), offsetDistance);
					}

					if (!isSame)
					{
						isSame = CExtensions.IsSameBoundary(checkPath.GetCores(100), path.GetCores(100), offsetDistance);
					}

					if (isSame)
					{
						checkeds.Add(checkPath);
						List<CPath> values;
						if (result.TryGetValue(path, out values))
						{
							values.Add(checkPath);
						}
						else
						{
							result.Add(path, new List<CPath>(1) { checkPath });
						}

						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Sorts paths, circles and arcs into closed and open lists, then returns the first closed
		/// entity whose flattened outline passes within 0.01 of the points of every open entity and
		/// of every other closed entity. Other types are ignored, and null is returned when no
		/// closed entity passes. A single closed entity with nothing else to compare against is
		/// returned.
		/// </summary>
		public static CEntity GetBoundaryEntity(this List<CEntity> entities, out List<CEntity> openEntities)
		{
			var resultEntities = new List<CEntity>();
			openEntities = new List<CEntity>();
			foreach (var entity in entities)
			{
				if (entity is CPath path)
				{
					var startVertex = path.Segments[0].Edges[0].PrevVertex;
					var segments = path.Segments;
					var edgeCollection = segments[segments.Count - 1].Edges;
					var endVertex = edgeCollection[edgeCollection.Count - 1].NextVertex;
					// A path with a missing start or end vertex lands in neither list.
					if (startVertex != null && endVertex != null)
					{
						// A path counts as closed when flagged closed or when its ends lie within
						// 1e-4 of each other.
						if (!path.IsClosed && !startVertex.Position.IsNear(endVertex.Position, 1.0E-4))
							openEntities.Add(path);
						else
							resultEntities.Add(path);
					}
				}
				else if (entity is CCircle circle)
				{
					resultEntities.Add(circle);
				}
				else if (entity is Arc arc)
				{
					if (arc.StartPoint.IsNear(arc.EndPoint, 1.0E-4))
						resultEntities.Add(arc);
					else
						openEntities.Add(arc);
				}
			}

			foreach (var entity in resultEntities)
			{
				IEnumerable<Vector2d> vertices = entity.GetFlattenPoints();

				bool isContained = true;
				foreach (var openEntity in openEntities)
				{
					// Open entities other than paths and arcs are skipped and do not affect the
					// result.
					IEnumerable<Vector2d> verticesToCompare = Array.Empty<Vector2d>();
					if (openEntity is CPath pathToCompare)
						verticesToCompare = pathToCompare.GetCores();
					else if (openEntity is Arc arcToCompare)
						verticesToCompare = arcToCompare.GetFlattenPoints();
					else
						continue;

					isContained = CExtensions.IsSameBoundary(vertices, verticesToCompare, 0.01);
					if (!isContained)
						break;
				}

				if (isContained)
				{
					foreach (var resultEntity in resultEntities)
					{
						if (entity == resultEntity)
							continue;

						IEnumerable<Vector2d> verticesToCompare = Array.Empty<Vector2d>();
						if (resultEntity is CPath pathToCompare)
							verticesToCompare = pathToCompare.GetCores();
						else if (resultEntity is CCircle circleToCompare)
							verticesToCompare = circleToCompare.GetFlattenPoints();
						else if (resultEntity is Arc arcToCompare)
							verticesToCompare = arcToCompare.GetFlattenPoints();
						else
							continue;

						isContained = CExtensions.IsSameBoundary(vertices, verticesToCompare, 0.01);
						if (!isContained)
							break;
					}
				}

				if (isContained)
				{
					return entity;
				}
			}

			return null;
		}

		/// <summary>
		/// Adds the point to the outline being built: the first point is held as a one-point line,
		/// the second turns it into a path, and later points extend the path (CPath.Add).
		/// </summary>
		static void GetEntity(this Vector2d point, ref CPath resultPolyline, ref CSegment resultLine, bool isControl, bool allowTheSamePoint)
		{
			if (resultPolyline != null)
				resultPolyline.Add(point, false, isControl, allowTheSamePoint);
			else if (resultLine?.Edges[0].PrevVertex is { } first)
				resultPolyline = new CPath(resultLine = CSegment.CreateLine(first.Position, point));
			else
				resultLine = new CSegment(new[] { new CVertex(point) });
		}

		/// <summary>
		/// Whether every point lies within offsetDistance of the closed outline through the boundary
		/// points.
		/// </summary>
		public static bool IsSameBoundary(IEnumerable<Vector2d> boundary, IEnumerable<Vector2d> points, double offsetDistance)
		{
			// The ring is closed by pairing each point with the next and the last with the first:
			// A, B, C give edges AB, BC and CA. An empty points sequence returns true, because All
			// holds on nothing.
			var ring = boundary.ToList();
			if (ring.Count < 2)
				return false;
			var edges = ring.Zip(ring.Skip(1).Append(ring[0])).ToList();
			return points.All(p => edges.Any(e => p.IsNearest(e.First, e.Second, offsetDistance)));
		}
	}
}
