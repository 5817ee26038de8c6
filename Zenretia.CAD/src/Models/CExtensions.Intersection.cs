/*
 * Finds crossing points between CAD shapes and splits shapes, handing each request to the routine
 * of the concrete type (path, section, segment, edge, circle, arc). The tool can be another
 * object, a set of objects, a line from start to end, or a circle. When isInside is true, a
 * bounding-box overlap test runs first and returns an empty list early. The nearest-point
 * overloads call the list overloads and keep the hit closest to a reference point. GetDividePath
 * uses Divide to pick a piece cut by a line, and a separate helper offsets a closed point list
 * with NetTopologySuite's single-sided buffer.
 */
using System.Runtime.InteropServices;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public static partial class CExtensions
{
	#region object objectsIn으로 object objectsOut 자르기
	/// <summary>
	/// Merges the pairwise results across every tool, keeping targetObjects and toolObjects
	/// index-aligned with the returned points, so entry i of each belongs to point i; an empty
	/// objects sequence gives three empty lists.
	/// </summary>
	public static List<Vector2d> GetIntersection(this CObject obj, IEnumerable<CObject> objects, out List<CObject> targetObjects, out List<CObject> toolObjects, bool isInside = true)
	{
		targetObjects = [];
		toolObjects = [];
		var intersection = new List<Vector2d>();

		foreach(var toolObject in objects)
		{
			// Each pairwise call sets its out lists afresh, so _targetObjects and _toolObjects
			// line up with intersection1 for this tool only.
			var intersection1 = obj.GetIntersection(toolObject, out var _targetObjects, out var _toolObjects, isInside);

			foreach(var point in intersection1)
			{
				// A point already found from an earlier tool, within IntConstants.DoubleConstant(25), is skipped, so
				// the first tool that reaches a crossing keeps its target and tool pair.
				if(intersection.Contains(point, IntConstants.DoubleConstant(25)) == true)
					continue;

				// IndexOf maps the point back to its position in intersection1, which is also its
				// position in the two per-tool out lists read below.
				var index = intersection1.IndexOf(point);

				if(index < 0)
					continue;

				intersection.Add(point);
				targetObjects.Add(_targetObjects[index]);
				toolObjects.Add(_toolObjects[index]);
			}
		}				

		return intersection;
	}
	#endregion

	#region object object으로 object object 자르기
	/// <summary>
	/// With isInside true, boxes from GetBounds(true) that do not overlap within
	/// IntConstants.DoubleConstant(9) end the call with empty results before any type routine runs.
	/// </summary>
	public static List<Vector2d> GetIntersection(this CObject object1, CObject object2, out List<CObject> targetObjects, out List<CObject> toolObjects, bool isInside = true)
	{
		var intersection = new List<Vector2d>();

		targetObjects = [];
		toolObjects = [];

		if(isInside == true)
		{

			var bounds1 = object1.GetBounds(true);
			var bounds2 = object2.GetBounds(true);

			if(BoundsD.IntersectsWith(bounds1, bounds2, IntConstants.DoubleConstant(9)) == false)
				return intersection;
		}

		// The type routine fills both out lists; a type with no case falls to default and keeps
		// the empty out lists set above.
		switch(object1)
		{
			case CPath path:
				intersection = path.GetIntersection(object2, out targetObjects, out toolObjects, isInside);
					break;
			case CSection section:
				intersection = section.GetIntersection(object2, out targetObjects, out toolObjects, isInside);
					break;
			case CSegment segment:
				intersection = segment.GetIntersection(object2, out targetObjects, out toolObjects, isInside);
					break;
			case CEdge edge:
				intersection = edge.GetIntersection(object2, out targetObjects, out toolObjects, isInside);
					break;
			case CCircle circle:
				intersection = circle.GetIntersection(object2, out targetObjects, out toolObjects, isInside);
				break;
			case Arc arc:
				intersection = arc.GetIntersection(object2, out targetObjects, out toolObjects, isInside);
					break;
			default:
				intersection = [];
					break;
		}

		return intersection;
	}
	#endregion

	#region object start end으로 object 자르기
	/// <summary>
	/// Returns null when the line finds no hit. Because only a strictly greater length is skipped,
	/// a later point at the same distance replaces an earlier one: with reference (0,0) and hits
	/// (3,4) then (0,5), both have length 5 and (0,5) is returned.
	/// </summary>
	public static Vector2d? GetIntersection(this CObject obj, Vector2d start, Vector2d end, Vector2d reference)
	{
		Vector2d? result = null;
		double lengthMin = double.MaxValue;

		// isInside is passed as false, so the bounding-box pre-test in the list overload is
		// skipped.
		var intersection = obj.GetIntersection(start, end, false);
		foreach(var point in intersection)
		{
			var vector = point - reference;
			var length = vector.Length;

			if(length > lengthMin)
				continue;

			result = point;
			lengthMin = length;
		}


		return result;
	}

	public static List<Vector2d> GetIntersection(this CObject obj, Vector2d start, Vector2d end, bool isInside = true)
	{
		var intersection = new List<Vector2d>();

		if(isInside == true)
		{
			var boundsTarget = obj.GetBounds(true);
			// The tool box is the rectangle spanned by the two end points of the line.
			var boundsTool = new BoundsD(start, end);

			if(BoundsD.IntersectsWith(boundsTarget, boundsTool, IntConstants.DoubleConstant(9)) == false)
				return intersection;
		}

		switch(obj)
		{
			case CPath path:
				intersection = path.GetIntersection(start, end, isInside);
					break;
			case CSection section:
				intersection = section.GetIntersection(start, end, isInside);
					break;
			case CSegment segment:
				intersection = segment.GetIntersection(start, end, isInside);
					break;
			case CEdge edge:
				// These three routines return a sequence rather than a List, so ToList
				// materialises it.
				intersection = edge.GetIntersection(start, end, isInside).ToList();
					break;
			case CCircle circle:
				intersection = circle.GetIntersection(start, end, isInside).ToList();
				break;
			case Arc arc:
				intersection = arc.GetIntersection(start, end, isInside).ToList();
					break;
			default:
				intersection = [];
					break;
		}

		return intersection;
	}
	#endregion

	#region object circle scale으로 object 자르기
	/// <summary>
	/// Same nearest-hit selection as the line form, with a circle as the tool and the same tie
	/// rule, where the later of two equally near points wins.
	/// </summary>
	public static Vector2d? GetIntersection(this CObject obj, Vector2d center, double radius, Vector2d reference)
	{
		Vector2d? result = null;
		double lengthMin = double.MaxValue;

		var intersection = obj.GetIntersection(center, radius, false);
		foreach(var point in intersection)
		{
			var vector = point - reference;
			var length = vector.Length;

			if(length > lengthMin)
				continue;

			result = point;
			lengthMin = length;
		}


		return result;
	}

	public static List<Vector2d> GetIntersection(this CObject obj, Vector2d center, double radius, bool isInside = true)
	{
		var intersection = new List<Vector2d>();

		if(isInside == true)
		{
			var boundsTarget = obj.GetBounds(true);
			// The tool box is the square circumscribing the circle.
			var boundsTool = BoundsD.Circumscribe(center, radius);

			if(BoundsD.IntersectsWith(boundsTarget, boundsTool, IntConstants.DoubleConstant(9)) == false)
				return intersection;
		}

		switch(obj)
		{
			case CPath path:
				intersection = path.GetIntersection(center, radius, isInside);
					break;
			case CSection section:
				intersection = section.GetIntersection(center, radius, isInside);
					break;
			case CSegment segment:
				intersection = segment.GetIntersection(center, radius, isInside);
					break;
			case CEdge edge:
				intersection = edge.GetIntersection(center, radius, isInside).ToList();
					break;
			case CCircle circle:
				intersection = circle.GetIntersection(center, radius, isInside).ToList();
				break;
			case Arc arc:
				intersection = arc.GetIntersection(center, radius, isInside).ToList();
					break;
			default:
				intersection = [];
					break;
		}

		return intersection;
	}
	#endregion

	#region object position으로 object 나누기
	public static List<CObject> Divide(this CObject obj, Vector2d position)
	{
		var n = 1;
		var ps = new List<Vector2d>(n);
		// SetCount sizes the list to one element so index 0 of its span can be written directly.
		CollectionsMarshal.SetCount(ps, n);
		CollectionsMarshal.AsSpan(ps)[0] = position;
		return obj.Divide(ps);
	}

	/// <summary>
	/// Only path, segment, circle and arc are split; a section, an edge or any other type yields an
	/// empty list. Segments go through DivideSegment.
	/// </summary>
	public static List<CObject> Divide(this CObject obj, List<Vector2d> positions)
	{
		var results = obj switch
		{
			CPath path => path.Divide(positions).Cast<CObject>().ToList(),
			CSegment segment => segment.DivideSegment(positions).Cast<CObject>().ToList(),
			CCircle circle => circle.Divide(positions).Cast<CObject>().ToList(),
			Arc arc =>arc.Divide(positions).Cast<CObject>().ToList(),
			_ => [],
		};

		return results;
	}
	#endregion

	#region entity line으로 나눈 path 얻기
	/// <summary>
	/// Returns null when the entity is not a CPath or when no piece qualifies. The path is split
	/// only at line.Item1, and the first piece whose start and end vertices both lie on the line
	/// within IntConstants.DoubleConstant(9) is returned.
	/// </summary>
	public static CPath? GetDividePath(this CEntity entity, (Vector2d, Vector2d) line)
	{
		if(entity is not CPath path)
			return null;


		CPath? dividePath = null;
			
		foreach(var _path in path.Divide(line.Item1).OfType<CPath>())
		{
			CVertex? vertexStart = null;
			CVertex? vertexEnd = null;
			// vertexStart takes the start vertex of the first edge of the first segment, and
			// vertexEnd ends as the end vertex of the last edge of the last segment.
			foreach(var segment in _path.Segments)
			{
				if(vertexStart == null)
				{
					vertexStart = segment.Edges.First()!.StartVertex;
				}

				vertexEnd = segment.Edges.Last()!.EndVertex;
			}

			// A piece with no segments leaves both vertices null and is skipped.
			if(vertexStart == null || vertexEnd == null)
				continue;

			if(vertexStart.Position.IsOnLine(line.Item1, line.Item2, IntConstants.DoubleConstant(9)) && vertexEnd.Position.IsOnLine(line.Item1, line.Item2, IntConstants.DoubleConstant(9)))
			{
				dividePath = _path;

				break;
			}
		}

		return dividePath;
	}
	#endregion

	#region List<Vector2d>의 면적을 offset해서 polygon 구하기
	/// <summary>
	/// Returns one point list per outline of the offset area, or an empty list when the distance is
	/// below IntConstants.DoubleConstant(22), when there are fewer than four points (a closed ring
	/// needs at least four coordinates, the first repeated last), or when buffering throws.
	/// </summary>
	public static List<List<Vector2d>> GetParallelClosedPolyPoints(this List<Vector2d> points, double distance, bool isInside, JoinStyle joinStyle = JoinStyle.Mitre)
	{
		if(distance < IntConstants.DoubleConstant(22))
			return [];

		var ps = points.Count;
		if(ps < 4)
			return [];

		Geometry shell = GeometryFactory.Default.CreatePolygon(points
					.Select(x => new Coordinate(x.X, x.Y))
					.ToArray());

		shell = shell.Buffer(IntConstants.DoubleConstant(0));

		// The buffered shell's coordinates are closed again, if needed, before they form shell2.
		var coordinates = shell.Coordinates.ToList();
		if(coordinates[0] != coordinates[coordinates.Count - 1])
		{
			coordinates.Add(coordinates[0]);
		}

		var shell2 = GeometryFactory.Default.CreatePolygon(coordinates.ToArray());

		// isInside makes the distance negative, which moves the offset to the other side of the
		// outline.
		if(isInside == true)
		{
			distance *= -1;
		}

		var parameters = new BufferParameters()
		{
			IsSingleSided = true,
			JoinStyle = joinStyle,
			MitreLimit = 5
		};

		try
		{
			var dividePaths = new List<List<Vector2d>>();

			var polygon = shell2.Buffer(distance, parameters);

			// A single outline comes back as a LinearRing; a result with several pieces or holes
			// has a MultiLineString boundary, and each of its lines becomes its own point list.
			if(polygon.Boundary is LinearRing linearRing)
			{
				Geometry linearRing2 = linearRing;
				linearRing2 = linearRing2.Buffer(IntConstants.DoubleConstant(0));

				dividePaths.Add(linearRing.Coordinates.Select(x => new Vector2d(x.X, x.Y)).ToList());
			}
			else if(polygon.Boundary is MultiLineString multiLineString)
			{
				foreach(var _multiLineString in multiLineString.Geometries)
				{
					var _multiLineString2 = _multiLineString.Buffer(IntConstants.DoubleConstant(0));
					_multiLineString2 = shell.Intersection(_multiLineString2);
					dividePaths.Add(_multiLineString.Coordinates.Select(x => new Vector2d(x.X, x.Y)).ToList());
				}
			}
			return dividePaths;
		}
		catch
		{
			// Any exception from the buffer step returns the same empty list as the early guards.
			return [];
		}
	}
	#endregion
}
