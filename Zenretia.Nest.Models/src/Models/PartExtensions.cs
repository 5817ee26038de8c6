using NetTopologySuite.Geometries;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models;

/// <summary>What the solver inputs read of a part (see <see cref="Swarms.SwarmInputBuilder"/>).</summary>
public static class PartExtensions
{
    /// <summary>The angle (degrees) of the place.</summary>
    public static double GetAngle(MkPart part) => part.PlaceAngle;

    /// <summary>The initial angle (degrees) of the part, the one its allowed angles turn from.</summary>
    public static double GetBaseAngle(MkPart part) => part.Angle;

    public static BoundsD GetBounds(MkPart part) => part.PlaceBounds;

    /// <summary>The outline of the part's piece.</summary>
    public static Geometry GetGeometry(MkPart part) => part.Shape.Surface.Polygon;

    /// <summary>The angle (radians) of a picture laid on the piece: the model lays none on it.</summary>
    public static double GetImage(MkPart part) => 0.0;

    public static Vector2d GetPivot(MkPart part) => part.Pivot;

    /// <summary>The piece turned by the base angle (and <paramref name="angle"/> radians more), mirrored as placed, at the origin.</summary>
    public static Matrix3x2d GetTransform(MkPart part, Vector2d pivot, double angle, double baseAngle) =>
        part.GetPieceTransform(part.PlaceFlip, part.Buffer, baseAngle + angle * 180.0 / Math.PI);

    public static bool IsRotationLocked(MkPart part) => part.IsPlaceAngleManual;

    public static bool HasFixedOrientation(MkPart part) => part.Rotation == PieceRotation.Oneway;

    public static Geometry Rotate(this Geometry geometry, double radians) =>
        NetTopologySuite.Geometries.Utilities.AffineTransformation.RotationInstance(radians).Transform(geometry);

    /// <summary>The shell of a polygon, the largest shell of a multipolygon.</summary>
    public static Geometry GetOutline(this Geometry geometry) => geometry switch
    {
        Polygon p => geometry.Factory.CreatePolygon(p.Shell),
        MultiPolygon m => m.Geometries.OfType<Polygon>().MaxBy(p => p.Area) is { } p ? geometry.Factory.CreatePolygon(p.Shell) : geometry,
        _ => geometry,
    };
}

/// <summary>What the solver inputs read of a marker (see <see cref="Swarms.SwarmInputBuilder"/>).</summary>
public static class MkMarkerExtensions
{
    public static double GetMargin(MkMarker marker) => marker.Margin;

    public static double GetLength(MkMarker marker) => marker.MaxLength;

    /// <summary>The marker within its margins.</summary>
    public static BoundsD GetBounds(MkMarker marker) =>
        new(marker.Margin, marker.Margin, marker.MaxLength - marker.Margin, marker.Width - marker.Margin);

    public static string[] GetSizeNames(MkMarker marker) => [.. marker.Sizes.Select(s => s.Name)];

    public static List<List<MkPart>> GetSizeRegionGroups(MkMarker marker, IReadOnlyCollection<MkPart> parts) => marker.GetSizeGroupUnits(parts);

    /// <summary>The sizes of the marker with their garments, normal and reverse.</summary>
    public static Dictionary<MkSize, SizeBundleItem> CreateBundle(this MkMarker marker) => marker.SizeBundle.Items;

    /// <summary>Millimetres in one of the unit.</summary>
    public static double ToMillimeterFactor(this Zenretia.Common.LengthUnit unit) => Zenretia.Common.LengthUnitExtensions.Factor(unit);
}
