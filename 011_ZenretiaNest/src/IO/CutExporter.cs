using NetTopologySuite.Geometries;
using NetTopologySuite.Noding.Snapround;
using System.Text;
using Zenretia.Cutting;
using Zenretia.Nest.Models;
using Zenretia.Numerics;
using Geometry = NetTopologySuite.Geometries.Geometry;

namespace Zenretia.Nest.IO;

public class CutExporter
{
    public bool OptimizeSequence { get; set; } = false;
    public bool IsContainInternalLine { get; set; } = false;
    public CutUnit Unit { get; set; } = CutUnit.Millimeter;
    public bool NotchFirst { get; set; } = false;

    public CutBuilder builder = new CutBuilder { SetUnit = CutUnit.Millimeter };

    public void Export(string filePath, MkMarker marker)
    {
        string name = Path.GetFileNameWithoutExtension(filePath);

        /// group boundaries and their features (internal line, notches, drill holes)
        builder.StartCutGroup(1, name);
        foreach (var part in marker.Parts)
        {
            AddGroup(part);
        }
        builder.EndCutGroup();

        CutRoot cut = new CutRoot(builder.Build().CutCommands());

        if (OptimizeSequence)
        {
            var cache = PathOptimizer.Cache(cut);
            cache.Build();
            PathOptimizer.Default.Optimize(cut, cache);
        }

        cut.AddCommandToPath();
        
        StringBuilder text = new();

        foreach (var command in cut.CutCommands())
            text.AppendLine(command.ToString());

        File.WriteAllText(filePath, text.ToString());
    }

    private void AddGroup(MkPart part)
    {
        builder.StartCutPath();

        var midpoint = part.Pivot;
        var transform = Matrix3x2d.Multiply(part.Transform, Matrix3x2d.CreateTranslation(midpoint.X, midpoint.Y));
        builder.SetTransform(transform);

        var group = part.Group;

        foreach (var hole in group.DrillHoles)
        {
            var drillPoint = hole.Point;
            builder.SetPoint(drillPoint.X, drillPoint.Y);
        }

        var surface = group.Surface.Polygon;
        var exterior = surface.ExteriorRing;

        if (group.Notches.Count == 0)
        {
            builder.SetPolylineRelative(exterior);
        }
        else if (NotchFirst)
        {
            //write notch first
            foreach (var notch in group.Notches.Where(x => x.Type == NotchType.Standard))
                builder.SetPolylineRelative((LineString)notch);

            //exterior
            builder.SetPolylineRelative(exterior);
        }
        else
        {
            var notchLines = group.Notches.Where(x => x.Type == NotchType.Standard).Select(x => (LineString)x).ToList();
            var boundaries = GetBoundaryNotchesLineStrings(surface.Shell, notchLines).ToList();

            foreach (var line in boundaries)
            {
                if (line is LineString notch) builder.SetPolylineRelative(notch);
                else throw new NotSupportedException();
            }
        }

        //internal line
        if (IsContainInternalLine)
        {
            var lines = group.IntoBoudariesAndInternalLinesIntoArray();
            if (lines != null && lines.Count > 0)
            {
                foreach (var line in lines)
                {
                    if (line is LineString notch)
                        builder.SetPolylineRelative(notch);

                }
            }
        }

        builder.ResetTransform();
        builder.EndCutPath();

    }

    /// <summary>
    /// Nodes the boundary together with the notches and returns
    /// the resulting line segments.
    /// Useful  to generate proper paths for plotting.
    /// </summary>
    public IEnumerable<Geometry> GetBoundaryNotchesLineStrings(LinearRing boundary, IEnumerable<LineString> notches)
    {
        var geometries = new List<Geometry>();
        geometries.Add(boundary);
        geometries.AddRange(notches);
        var collection = new GeometryCollection(geometries.ToArray());

        var nodedLines = new GeometryNoder(new PrecisionModel(1000)).Node(collection);

        foreach (var lineString in nodedLines)
        {
            yield return lineString;
        }
    }
}
