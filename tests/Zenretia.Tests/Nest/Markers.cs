using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

namespace Zenretia.Tests.Nest;

/// <summary>Markers of rectangular and L-shaped pieces, made as the model makes them from a design's pieces.</summary>
static class Markers
{
    public static MkPart Part(MkSize size, MkPieceShape shape, string name, int quantity = 1, PieceRotation rotation = PieceRotation.Twoway)
    {
        var piece = new CPiece();
        piece.PieceData.PieceName = name;
        piece.PieceData.Quantity = quantity;
        piece.PieceData.Rotation = rotation;
        return new MkPart(size, shape, piece, 0, quantity);
    }

    public static MkPieceShape LShape(double w, double h, double t) =>
        new(new MkSurface(new NetTopologySuite.Geometries.Polygon(new NetTopologySuite.Geometries.LinearRing(
            [new(0, 0), new(w, 0), new(w, t), new(t, t), new(t, h), new(0, h), new(0, 0)]))), [], [], [], [], [], [], [], []);

    /// <summary>A marker of the given width and length holding the parts of one size bundle.</summary>
    public static MkMarker Create(double width, double length, MkSizeBundle bundle, params MkPart[] parts)
    {
        var marker = new MkMarker("marker", "cotton", Path.GetTempPath(), width, length, 0, bundle, [], [.. parts], 0, 0, 0);
        marker.NfpWorker.Stop();
        return marker;
    }

    public static MkSizeBundle Bundle(params (MkSize Size, int Total)[] sizes) =>
        new(sizes.ToDictionary(s => s.Size, s => new SizeBundleItem(s.Total, s.Total, 0)));
}
