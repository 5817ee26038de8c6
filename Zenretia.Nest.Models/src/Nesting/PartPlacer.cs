using Zenretia.Nest.Models;

namespace Zenretia.Nest.Nesting;

/// <summary>What follows a move or a turn of a place: the marker measures again, a magnetic placer pulls the place against its neighbours.</summary>
public static class PartPlacer
{
    public static void MagnetizeNext(MkMarker marker) => marker?.InvalidatePreview();

    public static void MagnetizeWrapped(NestPlacer placer, MkPart place)
    {
        if (placer.Magnetic)
            placer.RelocateNear(place);
        MagnetizeNext(place.Marker);
    }
}

public partial class NestPlacer
{
    /// <summary>Puts a new place where it fits near where it stands.</summary>
    public bool Insert(MkPart place) => RelocateNear(place);

    public bool Place(MkPart place) => RelocateNear(place);
}

public partial class NestSlider
{
    const double Epsilon = 0.0;
}

/// <summary>Lengths of the nesting in the units of the parts' exact paths ("machine units").</summary>
public static class Utils
{
    public const double MU = MkPart.ExactScale;

    public static long MmToMu(double millimetres) => (long)Math.Round(millimetres * MU);
}
