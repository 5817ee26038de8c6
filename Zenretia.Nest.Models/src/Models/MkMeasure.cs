namespace Zenretia.Nest.Models;

using System.Linq;
using CAD.Models;
using Dxf;
using Geometrics;
using Nesting;
using Zenretia.Nest.Nesting;
using Numerics;

public class MkMeasure
{
    public double Width
    {
        set;
        get;
    }

    public double Length
    {
        set;
        get;
    }

    public double Efficiency
    {
        set;
        get;
    }

    public double PlaceAreaSum
    {
        set;
        get;
    }

    public BoundsD PlaceBounds
    {
        private set;
        get;
    }

    public BoundsD FabricBounds
    {
        private set;
        get;
    }

    public Dictionary<int, BoundsD> Regions { get; } = [];

    public Dictionary<int, BoundsD> GroupBounds => Regions;

    public double LengthValue => Length;

    public double AsepValue => Efficiency;

    public static MkMeasure Create(double markerWidth, double markerMargin, IReadOnlyCollection<NestPlace> places) =>
        Calculate(markerWidth, markerMargin, places);

    public static MkMeasure Calculate(double markerWidth, double markerMargin, IReadOnlyCollection<NestPlace> places)
    {
        MkMeasure result = new() { PlaceAreaSum = places.Sum(a => a.Area) };
        result.PlaceBounds = places.Select(a => a.Bounds).Union();
        result.Width = markerWidth;
        result.Length = result.PlaceBounds.IsEmpty ? 0 : result.PlaceBounds.MaxX;
        result.FabricBounds = new(0, 0, result.Length + markerMargin, markerWidth);
        result.Efficiency = result.PlaceBounds.IsEmpty ? 0 : result.PlaceAreaSum / result.FabricBounds.Area();
        foreach (var number in places.Select(a => a.Number).Distinct().Where(a => a > 0))
        {
            var regionBounds = places.Where(a => a.Number == number).Select(a => a.Bounds).Union();
            result.Regions.Add(number, regionBounds);
        }
        return result;
    }
}
