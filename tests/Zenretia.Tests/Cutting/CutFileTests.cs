using NetTopologySuite.Geometries;
using SkiaSharp;
using Zenretia.Cutting;
using Zenretia.Cutting.IO;
using Zenretia.Cutting.Operations;
using Zenretia.Cutting.Painting;
using Zenretia.Cutting.Playing;

namespace Zenretia.Tests.Cutting;

public class CutFileTests {

    private static LineString Square(double x, double y, double size) => new([
        new(x, y), new(x + size, y), new(x + size, y + size), new(x, y + size), new(x, y)]);

    private static string Write(CutRoot root) =>
        string.Concat(root.Cmds().Select(x => x.Output() + "\n"));

    private static double Travel(CutRoot root) =>
        new CutPlayer(root).Frames.Where(x => !x.IsKnifeDown).Sum(x => x.Length);

    private static List<string> Cuts(CutRoot root) =>
        [.. new CutPlayer(root).Frames.Where(x => x.IsKnifeDown).Select(x => $"{x.From()}-{x.End}").Order()];

    private static string Build(params LineString[] outlines) {
        var builder = new CutBuilder();
        builder.StartFile(7, "MARKER");
        foreach (var outline in outlines) {
            builder.StartPart();
            builder.AppendCut(outline);
            builder.EndPart();
        }
        builder.EndFile();
        return Write(builder.Root);
    }

    [Fact]
    public void BuiltFileReadsBackEqualOptimisesAndPlaysToItsEnd() {
        var text = Build(Square(500, 0, 100), Square(10, 10, 50));
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.cut");
        File.WriteAllText(path, text);

        var doc = CutDocument.Load(path);
        File.Delete(path);

        Assert.Equal(text, Write(doc.Root));
        Assert.Equal(text, Write(CutReader.Read(text.TrimEnd('\n'))));
        Assert.Equal(2, doc.Root.Pieces().Count());
        Assert.Equal("7", doc.Root.GetIdentifier());
        Assert.Same(CutUnits.G71, doc.Root.GetUnit());

        var travel = Travel(doc.Root);
        var cuts = Cuts(doc.Root);
        new CutSequenceOptimizer().OptimizeAll(doc.Root, doc.Cache);
        Assert.True(Travel(doc.Root) < travel);
        Assert.Equal(cuts, Cuts(doc.Root));
        Assert.Equal([1, 2], doc.Root.Pieces().Select(x => x.Sequence()));

        var player = new CutPlayer(doc.Root);
        Assert.Equal(CutPlayState.Init, player.State);
        player.Play();
        while (player.State == CutPlayState.Play) {
            player.Advance(1000);
        }
        Assert.Equal(CutPlayState.Ready, player.State);
        Assert.Equal(player.Length, player.Position);
        Assert.False(player.State.CanPlay());
    }

    [Fact]
    public void SwapOrder5PutsThreePiecesAfterTheFirstInTheirShortestTurn() {
        var root = CutReader.Read(Build(Square(0, 0, 5), Square(30, 0, 5), Square(10, 0, 5), Square(20, 0, 5), Square(40, 0, 5)));
        var cache = new CutCache(root);
        cache.Build();
        var pieces = root.Pieces().OrderBy(x => x.Sequence()).ToList();

        CutSequenceOptimizer.SwapOrder5(root, cache);

        Assert.Equal([pieces[0], pieces[2], pieces[3], pieces[1], pieces[4]], root.Pieces().OrderBy(x => x.Sequence()));
    }

    [Fact]
    public void SwapOrder4KeepsATurnThatNoNeighbourSwapShortens() {
        var root = CutReader.Read(Build(Square(0, 0, 5), Square(200, 0, 5), Square(200, 100, 5), Square(100, 100, 5), Square(100, 0, 5), Square(50, 50, 5)));
        var cache = new CutCache(root);
        cache.Build();
        var pieces = root.Pieces().OrderBy(x => x.Sequence()).ToList();

        CutSequenceOptimizer.SwapOrder4(root, cache);

        Assert.Equal(pieces, root.Pieces().OrderBy(x => x.Sequence()));
    }

    [Fact]
    public void PainterFillsThePiecesThatTheCutsClose() {
        var root = CutReader.Read(Build(Square(10, 10, 50)));
        var cache = new CutCache(root);
        cache.Build();
        using var bitmap = new SKBitmap(800, 800);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear(SKColors.White);

        new CutPainter().DrawPieceFill(canvas, cache, root.Pieces(), root.Pieces());

        Assert.Equal(SKColors.GreenYellow, bitmap.GetPixel(300, 300));
        Assert.Equal(SKColors.White, bitmap.GetPixel(700, 700));
    }

    [Fact]
    public void ReaderRejectsALinkedCommandWithoutItsLine() {
        Assert.Throws<ArgumentOutOfRangeException>(() => CutReader.Read("KnifeUp;\nLINKED_CMD;\n"));
    }

}
