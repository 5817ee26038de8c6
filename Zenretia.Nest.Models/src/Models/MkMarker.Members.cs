using Clipper2Lib;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Nest.Nesting;
using Zenretia.Nesting;

namespace Zenretia.Nest.Models;

/// <summary>
/// The names under which the parts, the undo steps, the files, the painter and the nesting glue read the
/// marker: each is the marker's own state under another name. The marker lies along x (its length) and
/// across y (the fabric width).
/// </summary>
public partial class MkMarker
{
    public double Length => MaxLength;
    public double Height => Width;
    public MkSizeBundle Bundle => SizeBundle;
    public NestCache NestCache => _cache;
    public MkProject.PartCollection Values => _parts;
    public MkMeasure Solution => Measure;
    public MkMeasure Layout => Measure;
    public MkMeasure GetMeasure() => Measure;

    /// <summary>The measure of the places, or null once a change has made it stale.</summary>
    public MkMeasure? FillStat { get => _nesting; set => _nesting = value; }

    /// <summary>The sheet that places may take, in the units of the parts' exact paths: the marker's strip less the margin at its start and both edges.</summary>
    public Rect64 Bounds64 => new((long)Math.Round(Margin * MkPart.ExactScale), (long)Math.Round(Margin * MkPart.ExactScale),
        (long)Math.Round(MaxLength * MkPart.ExactScale), (long)Math.Round((Width - Margin) * MkPart.ExactScale));

    public BoundsD Perimeter() => GetBounds();

    public NestCache GetNestShape() => _cache;
    public NestPlacer GetPlacer(bool magnetic) => new(_cache, magnetic);

    public IEnumerable<MkPart> GetParts() => _parts;
    public MkPart? FindPart(long id) => _parts.FirstOrDefault(p => p.ID == id);
    public IEnumerable<MkPart> EachParts() => Places;
    public IEnumerable<MkPart> GetPlacedParts() => Places;
    public IEnumerable<MkPart> GetAllPlaceItems() => Places;
    public IEnumerable<MkPart> GetUnplaceds() => _parts.GetUnplaces();
    public IEnumerable<MkPart> GetLockPlaces() => _parts.GetLockedPlaces();
    public IEnumerable<MkPart> GetUnlockPlaces() => _parts.GetUnlockedPlaces();

    public static double GetMarkerMargin(MkMarker marker) => marker.Margin;

    /// <summary>From the left end of the marker to the right end of its last place.</summary>
    public double GetUsedLength() => Places.Select(p => p.PlaceBounds.Right).DefaultIfEmpty(0).Max();

    public void RemovePlace(MkPart place, bool resetPlaceFlip = true) => Unplace(place, resetPlaceFlip);

    public void Invalidate()
    {
        InvalidateGeometry();
        InvalidateMeasure();
    }

    public void InvalidatePreview() => InvalidateMeasure();

    public void InvalidatePreview(MkPart place)
    {
        place.InvalidatePlacement();
        InvalidateMeasure();
    }

    public void InvalidateAddCounts(MkPart part) => InvalidateCounter();

    public SKBitmap CreatePreview() => ScreenShot();

    /// <summary>Writes the marker file (see <see cref="Zenretia.Nest.IO.NestWriter"/>).</summary>
    public bool Save(string filePath) => Zenretia.Nest.IO.NestWriter.Save(this, filePath);

    /// <summary>Reads a marker file (see <see cref="Zenretia.Nest.IO.NestReader"/>).</summary>
    public static MkMarker FromArchive(System.IO.Compression.ZipArchive archive) => Zenretia.Nest.IO.NestReader.Read(archive);
}
