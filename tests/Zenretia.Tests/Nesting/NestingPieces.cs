using Clipper2Lib;

namespace Zenretia.Tests.Nesting;

/// <summary>Three rectangles and an L-shape for a strip 100 high, and the check that a layout of them is valid.</summary>
internal static class NestingPieces
{
    public const double StripHeight = 100;

    public static readonly PathD[] Pieces =
    [
        Clipper.MakePath([0.0, 0, 60, 0, 60, 40, 0, 40]),
        Clipper.MakePath([0.0, 0, 50, 0, 50, 30, 0, 30]),
        Clipper.MakePath([0.0, 0, 40, 0, 40, 40, 0, 40]),
        Clipper.MakePath([0.0, 0, 60, 0, 60, 20, 20, 20, 20, 70, 0, 70]),
    ];

    /// <summary>Every piece placed once, inside [0, length] x [0, StripHeight], and no two overlapping.</summary>
    public static void AssertValid(IEnumerable<(int Id, double Rotation, double X, double Y)> placements, double length)
    {
        var placed = placements.Select(p =>
        {
            double cos = Math.Cos(p.Rotation), sin = Math.Sin(p.Rotation);
            return (p.Id, Path: new PathD(Pieces[p.Id].Select(v => new PointD(v.x * cos - v.y * sin + p.X, v.x * sin + v.y * cos + p.Y))));
        }).ToList();

        Assert.Equal(Enumerable.Range(0, Pieces.Length), placed.Select(p => p.Id).Order());
        foreach (var (_, path) in placed)
            Assert.All(path, v =>
            {
                Assert.InRange(v.x, -1e-3, length + 1e-3);
                Assert.InRange(v.y, -1e-3, StripHeight + 1e-3);
            });
        for (int i = 0; i < placed.Count; i++)
            for (int j = i + 1; j < placed.Count; j++)
                Assert.True(Clipper.Area(Clipper.Intersect([placed[i].Path], [placed[j].Path], FillRule.NonZero)) < 1e-3,
                    $"pieces {placed[i].Id} and {placed[j].Id} overlap");
    }
}
