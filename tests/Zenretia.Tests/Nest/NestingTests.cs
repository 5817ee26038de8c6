using Clipper2Lib;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;
using Zenretia.Nest.Nesting;
using Zenretia.Nest.Operations;
using Zenretia.Nesting;

namespace Zenretia.Tests.Nest;

public class NestingTests
{
    /// <summary>A front for one S garment, two sleeves and a yoke each for two M garments: seven parts on a 300 by 1500 marker.</summary>
    static MkMarker SevenParts()
    {
        var s = new MkSize("S", true);
        var m = new MkSize("M", false);
        return Markers.Create(300, 1500, Markers.Bundle((s, 1), (m, 2)),
            Markers.Part(s, new MkPieceShape(200, 120), "front", 1, PieceRotation.Fourway),
            Markers.Part(m, new MkPieceShape(150, 90), "sleeve", 2),
            Markers.Part(m, Markers.LShape(180, 160, 60), "yoke", 1, PieceRotation.Fourway));
    }

    [Fact]
    public void TheBuiltInEngineNestsEveryPartInsideTheMarkerWithoutOverlaps()
    {
        var marker = SevenParts();
        var options = new NestOptions { PopulationSize = 6, MaxIteration = 3, TournamentSize = 2, MaxStagnantGenerations = 3, MutationRate = 0.2, EliteRatio = 0.34 };

        var profile = new NestSolver(marker.NestCache, marker, [.. marker.Parts], [.. marker.Parts], options, false).Run(CancellationToken.None);
        new UndoHistory(() => new UndoContext(marker), null).Execute(c => c.AddPlace(marker, profile.PlacesSuccess));

        Assert.Empty(profile.PartsFailed);
        Assert.Equal(7, marker.Places.Count());
        Assert.All(marker.Places, p =>
        {
            Assert.False(p.IsOutOfMarker);
            Assert.False(p.IsOverlapped);
        });
        var paths = marker.Places.Select(p => p.PlaceExactPath64).ToList();
        for (int i = 0; i < paths.Count; i++)
            for (int j = i + 1; j < paths.Count; j++)
                Assert.Equal(0, Clipper.Intersect([paths[i]], [paths[j]], FillRule.NonZero).Sum(p => Math.Abs(Clipper.Area(p))));
    }

    [Fact]
    public void TheBuiltInEngineStopsAtItsTargetEfficiencyWithEveryPartPlaced()
    {
        var marker = SevenParts();
        var options = new NestOptions { PopulationSize = 6, MaxIteration = 30, TournamentSize = 2, MaxStagnantGenerations = 0, MutationRate = 0.2, EliteRatio = 0.34, MaxEfficiency = 0.1 };

        var profile = new NestSolver(marker.NestCache, marker, [.. marker.Parts], [.. marker.Parts], options, false).Run(CancellationToken.None);

        Assert.Equal(0, profile.Iteration);
        Assert.Empty(profile.PartsFailed);
        Assert.Equal(7, profile.PlacesSuccess.Count);
        Assert.InRange(profile.Measure.Efficiency, 0.1, 1);
    }
}
