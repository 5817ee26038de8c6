using System.Text;
using SkiaSharp;
using Zenretia.CAD.Histories;
using Zenretia.CAD.Models;
using Zenretia.Dxf;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CDesignTests
{
    static CPath Square(double size, CLayerType type) =>
        new(CSegment.Create([new Vector2d(0, 0), new(size, 0), new(size, size), new(0, size), new(0, 0)]))
        { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = type } };

    // A design file of one block holding the given entities, opened as the program opens it.
    static CDesign LoadBlock(params (int Code, object Value)[] entities)
    {
        var sb = new StringBuilder();
        foreach (var (code, value) in (ReadOnlySpan<(int, object)>)[(0, "SECTION"), (2, "BLOCKS"), (0, "BLOCK"), (8, "0"), (2, "PIECE"), .. entities, (0, "ENDBLK"), (0, "ENDSEC"), (0, "EOF")])
            sb.Append(code).Append('\n').Append(FormattableString.Invariant($"{value}")).Append('\n');
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.dxf");
        File.WriteAllText(path, sb.ToString());
        var design = CDesign.Load(path)!;
        File.Delete(path);
        return design;
    }

    static (int, object)[] Outline(double width, double height) => [
        (0, "POLYLINE"), (8, DxfAstmLayers.Boundary), (66, 1), (70, 1),
        (0, "VERTEX"), (10, 0.0), (20, 0.0), (0, "VERTEX"), (10, width), (20, 0.0),
        (0, "VERTEX"), (10, width), (20, height), (0, "VERTEX"), (10, 0.0), (20, height), (0, "SEQEND")];

    // The notch lines of a piece become notches of its outline, where they start and as they point
    // into the piece, and its drill point a drill; both reach the marker part (its shape centred
    // and ten times the piece).
    [Fact]
    public void ADesignFileKeepsItsNotchesAndDrillHolesUpToTheMarkerPart()
    {
        var piece = Assert.Single(LoadBlock([.. Outline(100, 150),
            (0, "LINE"), (8, DxfAstmLayers.Notch), (10, 50.0), (20, 0.0), (11, 50.0), (21, 6.0),
            (0, "LINE"), (8, DxfAstmLayers.Notch), (10, 0.0), (20, 75.0), (11, 6.0), (21, 75.0),
            (0, "POINT"), (8, DxfAstmLayers.Drill), (10, 30.0), (20, 100.0)]).Pieces);

        Assert.Equal([(new Vector2d(50, 0), 90.0), (new Vector2d(0, 75), 0.0)], piece.OutlinePath!.Notches.Select(n => (n.Position, n.Angle)));
        Assert.Equal(15000, piece.OutlinePath.Area);
        var shape = MkPieceShape.From(piece);
        Assert.Equal([(new Vector2d(0, -750), new Vector2d(0, 60)), (new Vector2d(-500, 0), new Vector2d(60, 0))], shape.Notches.Select(n => (n.Position, n.Direction)));
        Assert.Equal(new Vector2d(-200, 250), Assert.Single(shape.DrillHoles).Position);
    }

    // A text on the boundary layer, with an alignment point as its second point, is no outline.
    [Fact]
    public void ADesignFileTakesNoTextForAnOutline()
    {
        var piece = Assert.Single(LoadBlock([.. Outline(300, 530),
            (0, "TEXT"), (8, DxfAstmLayers.Boundary), (10, 20.0), (20, 20.0), (11, 280.0), (21, 20.0), (40, 5.0), (72, 5), (1, "Piece Name: BACK")]).Pieces);

        Assert.Equal(159000, Assert.Single(piece.Entities.OfType<CPath>(), p => p.GetLayerType() == CLayerType.Boundary).Area);
    }

    // A piece imported with its outline twice keeps the later one; a boundary of another shape
    // stays, as an internal line.
    [Fact]
    public void NormalisingKeepsOneOfTwoCoincidentOutlines()
    {
        var outline = Square(100, CLayerType.Boundary);
        var twin = Square(100, CLayerType.Boundary);
        twin.Index = 1;
        var inner = Square(50, CLayerType.Boundary);
        var piece = new CPiece(new CPieceData(), [outline, twin, inner]);
        var design = new CDesign(new CStyleData(), [outline, twin, inner]);

        Assert.Equal(1, design.NormalizeBoundaryDuplicates());

        Assert.Same(twin, Assert.Single(piece.Entities.OfType<CPath>(), p => p.GetLayerType() == CLayerType.Boundary));
        Assert.Equal(2, piece.Entities.Count);
        Assert.Equal(CLayerType.InternalLine, inner.GetLayerType());
        Assert.Equal(2, design.Entities.Count);
    }

    // Adding a piece's outline to a design is undone and redone through the history; the
    // design's pieces follow.
    [Fact]
    public void HistoryUndoesAndRedoesAnAddedOutline()
    {
        var outline = Square(100, CLayerType.Boundary);
        var piece = new CPiece(new CPieceData(), [outline]);
        var design = new CDesign();
        var history = new CHistory();

        history.Execute(new AddEntities(design, [outline]).Execute, "add");
        Assert.Same(piece, Assert.Single(design.Pieces));

        history.Undo();
        Assert.Empty(design.Entities);
        Assert.Empty(design.Pieces);
        Assert.True(history.CanRedo);

        history.Redo();
        Assert.Same(outline, Assert.Single(design.Entities));
        Assert.Same(piece, Assert.Single(design.Pieces));
        Assert.False(history.CanRedo);
        Assert.Equal(1, history.UndoCount);
    }

    // Taking the sew line out of a piece that keeps its outline leaves the piece in the design,
    // still belonging to it.
    [Fact]
    public void APieceThatKeepsAnEntityStaysInItsDesign()
    {
        var outline = Square(100, CLayerType.Boundary);
        var sew = Square(50, CLayerType.Sew);
        var piece = new CPiece(new CPieceData(), [outline, sew]);
        var design = new CDesign(new CStyleData(), [outline, sew]);
        piece.SetDesign(design);

        new RemoveEntities(design, [sew]).Execute();

        Assert.Same(piece, Assert.Single(design.Pieces));
        Assert.Same(design, piece.OwnerDesign);
    }
}
