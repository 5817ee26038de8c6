using Clipper2Lib;
using Zenretia.Nesting;
using Zenretia.Nesting.Genetics;

namespace Zenretia.Tests.Nesting;

public class GeneticNestingTests
{
    const long StripId = 1;
    const double StripLength = 1000;

    /// <summary>The pieces and the strip, as the marker hands them to the engine (in Clipper units).</summary>
    sealed class PieceSource : INestSource
    {
        public NestShape CreateBinShape64(long markerID) =>
            new(Clipper.MakePath([0.0, 0, StripLength, 0, StripLength, NestingPieces.StripHeight, 0, NestingPieces.StripHeight]).ToScale64(), isSheet: true);

        public NestShape CreateShape64(ShapeKey key) => new(NestingPieces.Pieces[key.Uid].ToScale64());
    }

    /// <summary>Places the pieces in the individual's order, each at the lowest-left point that the no-fit polygons leave.</summary>
    static List<PlaceKey> Place(NestCache cache, IEnumerable<int> order)
    {
        var places = new List<PlaceKey>();
        foreach (var id in order)
        {
            var key = new ShapeKey(id, false, 0, 0);
            var free = cache.CalculatePositions(StripId, places, key).SelectMany(p => p).ToList();
            if (free.Count == 0) continue;
            places.Add(new PlaceKey(key, free.MinBy(p => (p.X, p.Y))));
        }
        return places;
    }

    static double Length(NestCache cache, List<PlaceKey> places) =>
        places.Max(p => cache.GetShape64(p.Shape).Translate(p.Offset).Bounds.right).ToScaleD();

    [Fact]
    public void GeneticAlgorithmWithNfpPlacementNestsThePiecesInsideTheStrip()
    {
        var cache = new NestCache(new PieceSource());
        var ga = new GeneticAlgorithm([0, 1, 2, 3], populationSize: 8, mutationRate: 0.2, eliteRatio: 0.25,
            tournamentSize: 3, maxStagnantGenerations: 4, diversityThreshold: 0, localSearchProbability: 0.2);
        double area = NestingPieces.Pieces.Sum(p => Math.Abs(Clipper.Area(p)));

        for (int i = 0; i < 40 && ga.NextIndividual() is { } individual; i++)
        {
            var places = Place(cache, individual.QtyOrder);
            individual.Fitness = places.Count == NestingPieces.Pieces.Length ? area / (Length(cache, places) * NestingPieces.StripHeight) : 0;
        }

        Assert.NotNull(ga.BestIndividual);
        Assert.True(ga.BestIndividual.Fitness > 0.6);
        var best = Place(cache, ga.BestIndividual.QtyOrder);
        NestingPieces.AssertValid(best.Select(p => ((int)p.Shape.Uid, 0.0, p.Offset.X.ToScaleD(), p.Offset.Y.ToScaleD())), Length(cache, best));
    }
}
