using System.IO.Compression;
using Zenretia.CAD.Models;
using Zenretia.Nest.IO;

namespace Zenretia.Nest.Models;

public partial class MkProject
{
    /// <summary>The markers of a project file (see <see cref="ProjectReader"/>).</summary>
    public static List<MkMarker> MarkersFrom(ZipArchive archive) => ProjectReader.Load(archive);

    /// <summary>
    /// One master part for each size and each piece: of the graded forms of a piece, the one of the size,
    /// else the first.
    /// </summary>
    static List<MkPart> MakePartListForSizes(List<MkSize> sizes, List<List<CPiece>> piecesList, MkSizeBundle sizeBundle)
    {
        var parts = new List<MkPart>();
        foreach (var size in sizes)
        {
            foreach (var pieces in piecesList.Where(p => p.Count > 0))
            {
                var piece = pieces.FirstOrDefault(p => string.Equals(p.Info.Size, size.Name)) ?? pieces[0];
                var shape = MkPieceShape.From(piece);
                parts.Add(new MkPart(size, shape, piece, shape.GetInitialAngle(null), Math.Max(1, piece.Info.Quantity)));
            }
        }

        return parts;
    }

    static void DisposeDiagnostics(IEnumerable<MkPart> parts)
    {
        foreach (var part in parts)
            part.Details.Clear();
    }

    public partial class PartCollection
    {
        public IEnumerable<MkPart> PlacedParts => GetPlaces();

        static void RemoveDiagnose(List<string> details) => details.Clear();
    }
}
