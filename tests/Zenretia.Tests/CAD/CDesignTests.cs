using SkiaSharp;
using Zenretia.CAD.Histories;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CDesignTests
{
    static CPath Square(double size, CLayerType type) =>
        new(CSegment.Create([new Vector2d(0, 0), new(size, 0), new(size, size), new(0, size), new(0, 0)]))
        { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = type } };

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
}
