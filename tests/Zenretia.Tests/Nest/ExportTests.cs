using Clipper2Lib;
using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Cutting;
using Zenretia.Cutting.Playing;
using Zenretia.Nest.IO;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.Numerics;

namespace Zenretia.Tests.Nest;

public class ExportTests
{
    internal static MkMarker PlacedMarker()
    {
        var size = new MkSize("M", true);
        var marker = Markers.Create(300, 500, Markers.Bundle((size, 1)),
            Markers.Part(size, new MkPieceShape(100, 40), "back"), Markers.Part(size, new MkPieceShape(60, 60), "pocket"));
        var (back, pocket) = (marker.Parts[0], marker.Parts[1]);
        new UndoHistory(() => new UndoContext(marker), null).Execute(c =>
        [
            c.AddPlace(marker, back), c.SetPlaceAngleOffset(back, 0, new Point64(20 * MkPart.ExactScale, 30 * MkPart.ExactScale)),
            c.AddPlace(marker, pocket), c.SetPlaceAngleOffset(pocket, 0, new Point64(200 * MkPart.ExactScale, 100 * MkPart.ExactScale)),
        ]);
        return marker;
    }

    static CPath Rectangle(double x0, double y0, double x1, double y1, CLayerType type) =>
        new(CSegment.Create([new Vector2d(x0, y0), new(x1, y0), new(x1, y1), new(x0, y1), new(x0, y0)]))
        { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = type } };

    /// <summary>The commands of the marker's plot, as the exporter saves it.</summary>
    static string[] Plot(HpglExporter exporter, MkMarker marker)
    {
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.plt");
        exporter.Save(path, marker);
        var commands = File.ReadAllText(path).Split(';', StringSplitOptions.RemoveEmptyEntries);
        File.Delete(path);
        return commands;
    }

    [Fact]
    public void ACutExportReadsBackWithEachPlacedOutline()
    {
        var marker = PlacedMarker();
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.cut");
        new CutExporter().Export(path, marker);

        var doc = CutDocument.Load(path);
        File.Delete(path);

        Assert.Equal(2, doc.Root.Pieces().Count());
        var cuts = new CutPlayer(doc.Root).Frames.Where(f => f.IsKnifeDown).SelectMany(f => new[] { f.From(), f.End }).ToHashSet();
        // G71 counts tenths of a millimetre
        Assert.Equal(new HashSet<CutPoint> { new(200, 300), new(1200, 300), new(1200, 700), new(200, 700), new(2000, 1000), new(2600, 1000), new(2600, 1600), new(2000, 1600) }, cuts);
    }

    // A 10 by 6 piece, made into a part as the import makes it (its shape ten times its size), placed at
    // (20, 30): the boundary pen goes up to one corner and down along the outline round to it again.
    [Fact]
    public void AnHpglPlotsAPlacedPieceAlongItsOutline()
    {
        var piece = new CPiece(new CPieceData { PieceName = "back" }, [Rectangle(0, 0, 10, 6, CLayerType.Boundary)]);
        var size = new MkSize("M", true);
        var marker = Markers.Create(300, 500, Markers.Bundle((size, 1)), new MkPart(size, MkPieceShape.From(piece), piece, 0, 1));
        var part = marker.Parts[0];
        new UndoHistory(() => new UndoContext(marker), null).Execute(c =>
            [c.AddPlace(marker, part), c.SetPlaceAngleOffset(part, 0, new Point64(20 * MkPart.ExactScale, 30 * MkPart.ExactScale))]);

        var exporter = new HpglExporter(new MkLabelOptions());
        var commands = Plot(exporter, marker);

        var moves = commands.SkipWhile(c => c != $"SP{exporter.BoundaryPen}").Skip(1).TakeWhile(c => !c.StartsWith("SP"))
            .Select(c => (Down: c.StartsWith("PD"), Point: c[2..].Split(',').Select(int.Parse).ToArray())).ToList();
        Assert.False(moves[0].Down);
        Assert.All(moves.Skip(1), m => Assert.True(m.Down));
        Assert.Equal(moves[0].Point, moves[^1].Point);
        // 40 plotter units a millimetre: the place's 100 by 60 outline, from y = 30
        var (x0, y0) = (moves.Min(m => m.Point[0]), moves.Min(m => m.Point[1]));
        var corners = moves.Select(m => (m.Point[0] - x0, m.Point[1] - y0)).Distinct().ToHashSet();
        Assert.Equal(new HashSet<(int, int)> { (0, 0), (4000, 0), (4000, 2400), (0, 2400) }, corners);
        Assert.Equal(1200, y0);
        Assert.All(moves.Zip(moves.Skip(1)), p => Assert.True(p.First.Point[0] == p.Second.Point[0] || p.First.Point[1] == p.Second.Point[1]));
    }

    // Two 40 by 30 pieces placed side by side: the label pen plots each part's label inside that part's outline.
    [Fact]
    public void AnHpglPlotsEachPlacedPartsLabelInsideItsOutline()
    {
        var piece = new CPiece(new CPieceData { PieceName = "back" }, [Rectangle(0, 0, 40, 30, CLayerType.Boundary)]);
        var size = new MkSize("M", true);
        var marker = Markers.Create(3000, 5000, Markers.Bundle((size, 2)), new MkPart(size, MkPieceShape.From(piece), piece, 0, 2));
        var units = marker.GetPlaceableUnits(marker.Parts, null).Take(2).ToList();
        new UndoHistory(() => new UndoContext(marker), null).Execute(c => units.SelectMany((u, i) => new[]
            { c.AddPlace(marker, u), c.SetPlaceAngleOffset(u, 0, new Point64(i * 500 * MkPart.ExactScale, 0)) }).ToList());

        var exporter = new HpglExporter(new MkLabelOptions()) { LabelPen = 7 };
        var commands = Plot(exporter, marker);

        // the label pen's points of each part, in millimetres from the first place's left edge
        var outlineLeft = commands.SkipWhile(c => c != $"SP{exporter.BoundaryPen}").Skip(1).TakeWhile(c => !c.StartsWith("SP")).Min(c => int.Parse(c[2..].Split(',')[0]));
        var labels = Enumerable.Range(0, 2).Select(n => commands.Select((c, i) => (c, i)).Where(x => x.c == "SP7").Select(x => x.i).ElementAt(n))
            .Select(start => commands.Skip(start + 1).TakeWhile(c => !c.StartsWith("SP"))
                .Select(c => c[2..].Split(',').Select(v => int.Parse(v) / 40.0).ToArray()).Select(p => (X: p[0] - outlineLeft / 40.0, Y: p[1])).ToList()).ToList();
        Assert.All(labels, l => Assert.NotEmpty(l));
        Assert.All(labels[0], p => Assert.True(p.X is > 0 and < 400 && p.Y is > 0 and < 300, $"{p}"));
        Assert.All(labels[1], p => Assert.True(p.X is > 500 and < 900 && p.Y is > 0 and < 300, $"{p}"));
    }

    // A dashed sew line 240 round, 10 on and 30 off: six dashes, the pen up between them, also where a
    // gap ends on a corner.
    [Fact]
    public void AnHpglPlotsADashedSewLineInItsDashes()
    {
        var sew = Rectangle(10, 10, 90, 50, CLayerType.Sew);
        sew.LineType = CLineType.Dashed;
        var piece = new CPiece(new CPieceData { PieceName = "back" }, [Rectangle(0, 0, 100, 60, CLayerType.Boundary), sew]);
        var size = new MkSize("M", true);
        var marker = Markers.Create(3000, 5000, Markers.Bundle((size, 1)), new MkPart(size, MkPieceShape.From(piece), piece, 0, 1));
        var part = marker.Parts[0];
        new UndoHistory(() => new UndoContext(marker), null).Execute(c => [c.AddPlace(marker, part)]);

        var exporter = new HpglExporter(new MkLabelOptions()) { ShowSewingLine = true, InternalPen = 5 };
        var moves = Plot(exporter, marker).SkipWhile(c => c != "SP5").Skip(1).TakeWhile(c => !c.StartsWith("SP"))
            .Select(c => (Down: c.StartsWith("PD"), Xy: c[2..].Split(',').Select(double.Parse).ToArray()))
            .Select(m => (m.Down, Point: new Vector2d(m.Xy[0], m.Xy[1]))).ToList();

        // each dash: the pen up to its start, down to its end, 10 long (4000 plotter units at the shape's tenfold size)
        Assert.Equal(6, moves.Count(m => !m.Down));
        Assert.All(moves.Chunk(2), d => Assert.Equal((false, true, 4000.0), (d[0].Down, d[1].Down, Math.Round((d[1].Point - d[0].Point).Length))));
    }
}
