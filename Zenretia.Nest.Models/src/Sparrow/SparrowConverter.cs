using Clipper2Lib;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Sparrow;

/// <summary>
/// Converts MkMarker to Sparrow CDE input format.
/// </summary>
public class SparrowConverter
{
    /// <summary>
    /// Converts a MkMarker to SparrowInput JSON format.
    /// </summary>
    public SparrowInput ConvertNestToSparrow(MkMarker Marker)
    {
        // Build list of all parts to optimize
        List<MkPart> normalParts = Marker.AllProject.AllItems.AllParts.SelectMany(pt => Enumerable.Repeat(pt, pt.Count)).ToList();
        List<MkPart> piecesParts = Marker.AllProject.AllItems.AllParts.Where(pt => pt.PieceCount > 0).SelectMany(pt => Enumerable.Repeat(Marker.ReverseParts[pt], pt.PieceCount)).ToList();
        List<MkPart> allParts = [.. normalParts, .. piecesParts];

        // Create items for each part
        long partIndex = 0;
        List<SparrowInputItem> items = [.. allParts.Select(part => new SparrowInputItem
        {
            Id = partIndex++,
            Demand = 1,
            AllowedOrientations = GetAllowedOrientations(part),
            Shape = ConvertToSimplePoly(part.NestPolygons)
        })];

        // Create sparrow input
        SparrowInput input = new();
        input.Name = Marker.Name;
        input.StripHeight = Marker.SheetLength;
        input.Items = items;

        return input;
    }

    private static SimplePolygonShape ConvertToSimplePoly(Zenretia.Nesting.NestShape a)
    {
        long SCALING = 1L;

        return new()
        {
            Data = a.Select((Point64 pt) => new SparrowPoint2D((float)(pt.X / SCALING), (float)(pt.Y / SCALING))).ToList()
        };
    }

	private static List<double> GetAllowedOrientations(MkPart part)
    {
        IEnumerable<double> orientations = MkUtils.GeneratePossibleOrientations(part);
        return [.. orientations.Select(a => (a - part.Angle) * Math.PI / 180.0)];
    }
}
