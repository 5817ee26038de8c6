using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CPieceTests
{
    static CPath Square(double min, double max, CLayerType type) =>
        new(CSegment.Create([new Vector2d(min, min), new(max, min), new(max, max), new(min, max), new(min, min)]))
        { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = type } };

    // A piece as the import builds it: an outline with a notch and a seam line inside.
    static CPiece Piece()
    {
        var outline = Square(0, 100, CLayerType.Boundary);
        outline.Segments[0].Insert(new Vector2d(50, 0))!.ToNotch(CNotchType.I);
        return new CPiece(new CPieceData(), [outline, Square(10, 90, CLayerType.Sew)]);
    }

    [Fact]
    public void ACloneKeepsTheOutlineBoundsAndAreaAndMovesOnItsOwn()
    {
        var piece = Piece();

        var clone = piece.Clone();
        clone.Translate(new Vector2d(200, 0));

        Assert.Equal(10, piece.SewLine!.GetBounds().MinX, 6);
        Assert.Equal(10000, piece.Area, 6);
        Assert.Equal((0.0, 0.0, 100.0, 100.0), (piece.Bounds.MinX, piece.Bounds.MinY, piece.Bounds.MaxX, piece.Bounds.MaxY));
        Assert.NotSame(piece.OutlinePath, clone.OutlinePath);
        Assert.Single(clone.OutlinePath!.Notches);
        Assert.Equal(10000, clone.Area, 6);
        Assert.Equal((200.0, 300.0), (clone.Bounds.MinX, clone.Bounds.MaxX));
    }

    // The corners become grade points carrying their offset for each size (M, then L); grading to
    // L moves each corner by its own offset.
    [Fact]
    public void GradingToAnotherSizeMovesTheOutlineByItsRules()
    {
        var piece = Piece();
        foreach (var vertex in piece.OutlinePath!.Vertices().Where(v => v is not CNotch).ToList())
            vertex.ToNotch(CNotchType.None).GRules = [new CGRule { Type = "M" }, new CGRule { Type = "L", Translate = (vertex.Position - new Vector2d(50, 50)) * 0.1 }];

        piece.UpdateGrading(1);

        var bounds = piece.OutlinePath.GetBounds();
        Assert.Equal((-5.0, -5.0, 105.0, 105.0), (Math.Round(bounds.MinX, 6), Math.Round(bounds.MinY, 6), Math.Round(bounds.MaxX, 6), Math.Round(bounds.MaxY, 6)));
        Assert.Equal(10, piece.SewLine!.GetBounds().MinX, 6);
    }

    // A piece cut at M and graded over M and L splits into one clone at L, moved by its rules and named by
    // that size; the piece itself stays where it is.
    [Fact]
    public void AGradedPieceSplitsIntoAGradedCloneForEachOtherSize()
    {
        var piece = Piece();
        piece.PieceData.Size = "M";
        piece.SetDesign(new CDesign { Grading = new CGrading { Sizes = ["M", "L"], Reference = "M" } });
        foreach (var vertex in piece.OutlinePath!.Vertices().Where(v => v is not CNotch).ToList())
            vertex.ToNotch(CNotchType.None).GRules = [new CGRule { Type = "M" }, new CGRule { Type = "L", Translate = (vertex.Position - new Vector2d(50, 50)) * 0.1 }];

        var large = Assert.Single(piece.Split(true, true));

        Assert.Equal("L", large.PieceData.Size);
        Assert.Equal(-5.0, large.OutlinePath!.GetBounds().MinX, 6);
        Assert.Equal(0.0, piece.OutlinePath.GetBounds().MinX, 6);
    }

    // A knee width measured along the top edge grows by 5: the vertices from that edge back to the
    // C landmark move out together, and the rest of the outline keeps its place.
    [Fact]
    public void ApplyingAPomRuleMovesTheOutlineBackToItsLandmark()
    {
        var piece = Piece();
        var outline = piece.OutlinePath!;
        outline.FindVertex(new Vector2d(100, 0))!.Landmark = new CLandmark("C");
        var top = outline.Edges().Single(e => e.PrevVertex!.Position == new Vector2d(100, 100));
        var item = new CPOMItem(POMDataType.Q_KNEEDIAMETER, top.Length) { Edges = [top] };

        Assert.True(CPOMApplier.TryApply(piece, item, POMApplyDirection.Vertical, 5));

        Assert.Equal(105, top.Length, 6);
        Assert.Equal((0.0, 105.0), (outline.GetBounds().MinX, outline.GetBounds().MaxX));
        Assert.False(CPOMApplier.TryApply(piece, item, POMApplyDirection.Horizontal, 5));
    }

    // A symbol mirrored across the X axis sits at its reflection.
    [Fact]
    public void AMirroredSymbolSitsAtItsReflection()
    {
        var drill = new CDrill(new Vector2d(3, 2), 1);

        drill.Mirror(new(0, 0), new(10, 0));

        Assert.True((drill.Location - new Vector2d(3, -2)).Length < 1e-9);
    }

    // Stretching a piece twice as wide also stretches its arc: the arc becomes a path, in the piece,
    // spanning x 100 to 120 instead of 50 to 60.
    [Fact]
    public void StretchingAPieceStretchesItsArc()
    {
        var arc = Arc.Create(new Vector2d(50, 50), new Vector2d(60, 50), new Vector2d(50, 60));
        var piece = new CPiece(new CPieceData(), [Square(0, 100, CLayerType.Boundary), arc]);

        ((CObject)piece).Scale(new Vector2d(2, 1));

        var stretched = Assert.IsType<CPath>(piece.Entities[1]);
        Assert.Same(piece, stretched.Piece);
        Assert.Equal((100.0, 120.0), (Math.Round(stretched.GetBounds().MinX, 6), Math.Round(stretched.GetBounds().MaxX, 6)));
    }

    // A piece's measurement reads as its description; the resource class reads the same texts.
    [Fact]
    public void AMeasurementReadsAsItsDescription()
    {
        Assert.Equal("Front total length", new CPOMItem(POMDataType.FrontTotalLength, 0).Description);
        Assert.Equal("Dotted line", Zenretia.CAD.Models.Properties.Resources.Dotted_line);
    }
}
