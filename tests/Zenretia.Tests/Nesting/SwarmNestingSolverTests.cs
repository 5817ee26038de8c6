using System.Runtime.InteropServices;
using System.Text.Json;
using Zenretia.Nest.Models.Swarms.Coordinates;
using Zenretia.Nest.Models.Swarms.Inputs;
using Zenretia.Nest.Models.Swarms.Shapes;
using Zenretia.Nesting.Swarm;
using Zenretia.Nesting.Swarm.Natives;
using Zenretia.Nesting.Swarm.Parsers;
using Zenretia.Nesting.Swarm.Parsers.Structs;
using Zenretia.Nesting.Swarm.Solvers;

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
        var (code, message) = provider.GetLastError(id);
        Assert.NotEqual(0, code);
        Assert.Contains("item 4 is wider than the strip", message);
    }
}
