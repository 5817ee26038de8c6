using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CGradingDeltasTests
{
    // A seam as measured in one size: a straight section of the given length on a piece of that size.
    static List<CSection> Seam(string size, double length)
    {
        var path = new CPath(new Vector2d(0, 0), new Vector2d(length, 0));
        _ = new CPiece(new CPieceData { Size = size }, [path]);
        return [new CSection(path.Segments[0].Edges)];
    }

    // Sizes S, M, L, XL around the reference M: the reference keeps its length, every other size
    // takes its length less that of its neighbour towards M.
    [Fact]
    public void EachSizeTakesTheStepFromItsNeighbourTowardsTheReference()
    {
        var design = new CDesign { Grading = new CGrading { Sizes = ["S", "M", "L", "XL"], Reference = "M" } };
        var piece = new CPiece();
        piece.SetDesign(design);

        var deltas = piece.GetGradingDeltas([Seam("S", 10), Seam("M", 12), Seam("L", 15), Seam("XL", 18)]);

        Assert.Equal([-2.0, 12.0, 3.0, 3.0], deltas.Select(d => Math.Round(d.Length, 6)));
    }
}
