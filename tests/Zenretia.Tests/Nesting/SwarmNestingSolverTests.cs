using System.Runtime.InteropServices;
using System.Text.Json;
using Clipper2Lib;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms;
using Zenretia.Nest.Models.Swarms.JsonConverters;
using Zenretia.Nest.Operations;
using Zenretia.Nest.Models.Swarms.Coordinates;
using Zenretia.Nest.Models.Swarms.Inputs;
using Zenretia.Nest.Models.Swarms.Shapes;
using Zenretia.Nesting.Swarm;
using Zenretia.Nesting.Swarm.Natives;
using Zenretia.Nesting.Swarm.Parsers;
using Zenretia.Nesting.Swarm.Parsers.Structs;
using Zenretia.Nesting.Swarm.Solvers;
using Zenretia.Numerics;
using Zenretia.Tests.Nest;

namespace Zenretia.Tests.Nesting;

public class SwarmNestingSolverTests
{
    static string InputJson(params Clipper2Lib.PathD[] pieces) => JsonSerializer.Serialize(new SwarmInput
    {
        StripHeight = NestingPieces.StripHeight,
        Items = [.. pieces.Select((piece, id) => new SwarmInputItem
        {
            Id = id,
            Demand = 1,
            AllowedOrientations = [0, Math.PI / 2],
            Shape = new SimplePolygonShape { Data = [.. piece.Select(v => new SwarmPoint2D(v.x, v.y))] },
        })],
    });

    [Fact]
    public void SolverNestsThePiecesThroughTheNativeSolver()
    {
        using var provider = new SwarmNestingProvider();
        var (created, id) = provider.CreateSolver(SwarmConstant.PARTIALLY_INVALID_PARAM);
        Assert.True(created);
        Assert.True(provider.Init(id, InputJson(NestingPieces.Pieces)).Item1);

        var reports = new List<(ReportType Type, SolutionResult Result)>();
        SolutionCallback callback = (type, _, _, json, _) =>
            reports.Add(((ReportType)type, SolutionJsonParser.ParseResult(Marshal.PtrToStringUTF8(json)!)));
        Assert.True(provider.Run(id, SwarmSolverRunAsMethods.Explore | SwarmSolverRunAsMethods.Polish, callback));

        var (hasSolution, json) = provider.GetSolution(id);
        Assert.True(hasSolution);
        Solution solution = SolutionJsonParser.Parse(json);
        NestingPieces.AssertValid(solution.Layout.PlacedItems.Select(p =>
            (p.ItemId, (double)p.Transformation.Rotation, (double)p.Transformation.Translation[0], (double)p.Transformation.Translation[1])),
            solution.StripWidth);
        Assert.InRange(solution.Density, 0.3f, 1f);
        Assert.Equal([ReportType.ExplFeas, ReportType.Final], reports.Select(r => r.Type));
        Assert.All(reports[^1].Result.CollisionStatus, c => Assert.False(c.Collision));
        Assert.Equal(SwarmSolverStates.Stopped, provider.GetSolverState(id));
    }

    [Fact]
    public void ItemWiderThanTheStripFailsInitWithTheSolverError()
    {
        using var provider = new SwarmNestingProvider();
        var (_, id) = provider.CreateSolver(SwarmConstant.PARTIALLY_INVALID_PARAM);
        var tooWide = Clipper2Lib.Clipper.MakePath([0.0, 0, 150, 0, 150, 120, 0, 120]);

        Assert.Equal((false, string.Empty), provider.Init(id, InputJson([.. NestingPieces.Pieces, tooWide])));
        Assert.NotEqual(SwarmSolverStates.Initialized, provider.GetSolverState(id));
        var (code, message) = provider.GetLastError(id);
        Assert.NotEqual(0, code);
        Assert.Contains("item 4 is wider than the strip", message);
    }

    [Fact]
    public void SwarmNestsTheUnplacedPartsOfAMarkerAroundItsPlaces()
    {
        var s = new MkSize("S", true);
        var m = new MkSize("M", false);
        var marker = new MkMarker("marker", "cotton", Path.GetTempPath(), 420, 3000, 10, Markers.Bundle((s, 2), (m, 2)), [], [
            Markers.Part(s, new MkPieceShape(200, 120), "front", 2, PieceRotation.Fourway),
            Markers.Part(m, new MkPieceShape(150, 90), "sleeve", 2),
            Markers.Part(m, Markers.LShape(180, 160, 60), "yoke", 2, PieceRotation.Fourway)], 0, 0, 0);
        marker.NfpWorker.Stop();
        var spots = new Dictionary<string, (double X, double Y)[]>
        {
            ["front"] = [(10, 10), (10, 130), (210, 10), (210, 130)],
            ["yoke"] = [(10, 250), (210, 250), (410, 10)],
            ["sleeve"] = [(410, 170), (410, 260)],
        };
        foreach (var group in marker.Parts.GroupBy(p => p.Piece.PieceData.PieceName))
            foreach (var (part, (x, y)) in group.Zip(spots[group.Key]))
            {
                part.PlaceAngle = 0;
                part.PlaceOffset = new Vector2d(x, y);
                new UndoContext(marker).AddPlace(marker, part);
            }

        // as the nesting view model runs the Swarm engine: the unplaced parts are items, the places frozen items
        var parts = marker.GetUnplaceds().ToList();
        var places = marker.Places.ToList();
        var input = new SwarmInputBuilder().BuildOnce(marker, parts, places);
        using var provider = new SwarmNestingProvider();
        var (_, id) = provider.CreateSolver(SwarmConstant.PARTIALLY_INVALID_PARAM);
        Assert.True(provider.Init(id, SwarmInputJsonSerializer.ToJson(input), UseHints: true).Item1);
        Assert.True(provider.Run(id, SwarmSolverRunAsMethods.Explore | SwarmSolverRunAsMethods.Compress | SwarmSolverRunAsMethods.Polish, (_, _, _, _, _) => { }));
        var solution = SolutionJsonParser.Parse(provider.GetSolution(id).Item2);

        // each item's outline where the solution puts it on the marker, inside the margin
        var solved = solution.Layout.PlacedItems.ToDictionary(p => p.ItemId, p =>
        {
            var (sin, cos) = Math.SinCos(p.Transformation.Rotation);
            var (x, y) = (p.Transformation.Translation[0] + marker.Margin, p.Transformation.Translation[1] + marker.Margin);
            return new PathD(((SimplePolygonShape)input.Items[p.ItemId].Shape).Data.Select(v => new PointD(v.X * cos - v.Y * sin + x, v.X * sin + v.Y * cos + y)));
        });
        Assert.Equal((3, 9), (parts.Count, places.Count));
        Assert.Equal(Enumerable.Range(0, 12), solved.Keys.Order());
        for (int k = 0; k < places.Count; k++)
            Assert.True(Clipper.Area(Clipper.Xor([solved[parts.Count + k]], [Clipper.ScalePathD(places[k].PlaceExactPath64, 1.0 / MkPart.ExactScale)], FillRule.NonZero)) < 1,
                $"place {k} moved");
        Assert.All(solved.Values, path => Assert.All(path, v => Assert.InRange(v.y, 10 - 1e-3, 410 + 1e-3)));
        for (int i = 0; i < 12; i++)
            for (int j = i + 1; j < 12; j++)
                Assert.True(Clipper.Area(Clipper.Intersect([solved[i]], [solved[j]], FillRule.NonZero)) < 1, $"items {i} and {j} overlap");
    }
}
