using NetTopologySuite.Geometries;

namespace Zenretia.CAD.Models;

/// <summary>
/// The settings the pattern model works with: the line width of new paths and the tolerances and
/// factories of its geometry.
/// </summary>
public sealed class CSettings
{
    public static CSettings Default { get; } = new();

    public static CSettings Current => Default;

    /// <summary>Points closer than this are one point for the cutter.</summary>
    public static double CamXYDifference { get; set; } = 0.01;

    public static GeometrySettings Geometry { get; } = new();

    /// <summary>The line width given to a path that takes the design's default.</summary>
    public double LineWidth { get; set; } = 1.0;

    public sealed class GeometrySettings
    {
        public GeometryFactory PolygonFactory { get; } = GeometryFactory.Default;
    }
}
