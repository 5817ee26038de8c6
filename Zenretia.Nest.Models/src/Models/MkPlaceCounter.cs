namespace Zenretia.Nest.Models;

using System.Linq;
using Models.Swarms.Commons;

public class MkPlaceCounter
{
    public int PlaceQuantity
    {
        set;
        get;
    }

    public int PlaceCount
    {
        set;
        get;
    }

    public static MkPlaceCounter Calculate(MkMarker marker) => new() {
        PlaceQuantity = marker.EachParts().Count(),
        PlaceCount = marker.EachParts().Sum(a => a.Quantity)
    };
}
