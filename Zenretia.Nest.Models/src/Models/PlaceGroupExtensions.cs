using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Nest.Models;

public static class PlaceGroupExtensions
{
	public static IEnumerable<MkPart> ConcateGroup(
		this IEnumerable<MkPart> places,
		MkMarker marker)
	{
		var markerMkPart =
			marker.Places.Where(x => x.ReqNum != 0);

		var keys = places
			.Where(x => x.ReqNum != 0)
			.Select(x => x.ReqNum)
			.ToHashSet();

		var markerMkPartShared =
			markerMkPart
			.Where(a => keys.Contains(a.ReqNum));

		return places
			.Concat(markerMkPartShared)
			.Distinct()
			.ToList();
	}
}
