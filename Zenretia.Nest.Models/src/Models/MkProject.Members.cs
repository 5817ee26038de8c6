using System.IO.Compression;
using Zenretia.CAD.Models;
using Zenretia.Nest.IO;

namespace Zenretia.Nest.Models;

public partial class MkProject
{
    /// <summary>The markers of a project file (see <see cref="ProjectReader"/>).</summary>
    public static List<MkMarker> MarkersFrom(ZipArchive archive) => ProjectReader.Load(archive);

    /// <summary>One master part for each size and each piece (see <see cref="MkPartBuilder"/>).</summary>
    internal static List<MkPart> MakePartListForSizes(List<MkSize> sizes, List<List<CPiece>> piecesList, MkSizeBundle sizeBundle) =>
        MkPartBuilder.MakeParts(sizes, piecesList, sizeBundle);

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

public static class MkSizeListExtensions
{
    /// <summary>The parts of the pieces in the sizes (see <see cref="MkPartBuilder"/>).</summary>
    public static List<MkPart> PrepareGeometry(this List<MkSize> sizes, List<List<CPiece>> piecesList, MkSizeBundle sizeBundle) =>
        MkPartBuilder.MakeParts(sizes, piecesList, sizeBundle);
}
