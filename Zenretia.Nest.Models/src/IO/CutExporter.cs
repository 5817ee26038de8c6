/*
 * Writes a marker's placed parts to a cut text file. Export opens a file on the shared builder and
 * adds each placed part as its own part block. It then rebuilds the builder's commands into a
 * CutRoot, optionally reorders the cuts, and writes one line per command. For each part, AddGroup
 * pushes a matrix, adds drills, the outline and any notch or internal-line cuts, then resets the
 * matrix before ending the part.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Noding.Snapround;
using System.Text;
using Zenretia.Cutting;
using Zenretia.Cutting.IO;
using Zenretia.Cutting.Operations;
using Zenretia.Nest.Models;
using Zenretia.Numerics;
using Geometry = NetTopologySuite.Geometries.Geometry;

namespace Zenretia.Nest.IO;

public class CutExporter
{
    public bool OptimizeSequence { get; set; } = false;
    public bool IsContainInternalLine { get; set; } = false;
    public CutUnit Unit { get; set; } = CutUnit.Um;
    public bool NotchFirst { get; set; } = false;

    /// <summary>
    /// The builder is kept between Export calls; its Unit is overwritten from the Unit property at
    /// the start of each export.
    /// </summary>
    public CutBuilder builder = new CutBuilder { Unit = CutUnit.Um };

    public void Export(string filePath, MkMarker marker)
    {
        string name = Path.GetFileNameWithoutExtension(filePath);

        builder.Unit = Unit;

        /// group boundaries and their features (internal line, notches, drill holes)
        builder.StartFile(1, name);
        foreach (var part in marker.Places)
        {
            AddGroup(part);
        }
        builder.EndFile();

        // The builder's commands are read back into a tree so the optimizer and the output both
        // work on the same CutRoot.
        CutRoot cut = CutReader.BuildRoot(builder.Root.Cmds());

        if (OptimizeSequence)
        {
            var cache = new CutCache(cut);
            // The cache has to be built before OptimizeAll, which reads it.
            cache.Build();
            new CutSequenceOptimizer().OptimizeAll(cut, cache);
        }

        StringBuilder text = new();

        foreach (var command in cut.Cmds())
            text.AppendLine(command.Output());

        File.WriteAllText(filePath, text.ToString());
    }

    private void AddGroup(MkPart part)
    {
        builder.StartPart();

        var midpoint = part.Pivot;
        // Combines the part's own transform with a translation by its pivot, so every coordinate
        // added below is given in the part's local frame.
        var transform = Matrix3x2d.Multiply(part.Transform, Matrix3x2d.CreateTranslation(midpoint.X, midpoint.Y));
        builder.PushMatrix(transform);

        var group = part.Shape;

        foreach (var hole in group.DrillHoles)
        {
            var drillPoint = hole.Point;
            builder.AppendDrill(drillPoint.X, drillPoint.Y);
        }

        var surface = group.Surface.Polygon;
        var exterior = surface.ExteriorRing;

        if (group.Notches.Count == 0)
        {
            builder.AppendCut(exterior);
        }
        else if (NotchFirst)
        {
            //write notch first
            foreach (var notch in group.Notches.Where(x => x.Type == MkNotchType.Slit))
                builder.AppendCut((LineString)notch);

            //exterior
            builder.AppendCut(exterior);
        }
        else
        {
            // Only slit notches become cuts; other notch types are dropped in this branch and in
            // the NotchFirst branch.
            var notchLines = group.Notches.Where(x => x.Type == MkNotchType.Slit).Select(x => (LineString)x).ToList();
            var boundaries = GetBoundaryNotchesLineStrings(surface.Shell, notchLines).ToList();

            foreach (var line in boundaries)
            {
                if (line is LineString notch) builder.AppendCut(notch);
                else throw new NotSupportedException();
            }
        }

        //internal line
        if (IsContainInternalLine)
        {
            // A null or empty result adds nothing, and entries that are not LineStrings are
            // skipped without error.
            var lines = group.IntoBoudariesAndInternalLinesIntoArray();
            if (lines != null && lines.Count > 0)
            {
                foreach (var line in lines)
                {
                    if (line is LineString notch)
                        builder.AppendCut(notch);

                }
            }
        }

        // Cleared before the part ends so later commands are not placed with this part's matrix.
        builder.ResetMatrix();
        builder.EndPart();

    }

    /// <summary>
    /// Nodes the boundary together with the notches and returns
    /// the resulting line segments.
    /// Useful  to generate proper paths for plotting.
    /// </summary>
    public IEnumerable<Geometry> GetBoundaryNotchesLineStrings(LinearRing boundary, IEnumerable<LineString> notches)
    {
        // The shell and the slits go into one collection so the noder splits each of them where
        // they cross.
        var geometries = new List<Geometry>();
        geometries.Add(boundary);
        geometries.AddRange(notches);
        var collection = new GeometryCollection(geometries.ToArray());

        // A precision scale of 1000 snaps coordinates to a 0.001 grid, so 12.34567 becomes 12.346.
        var nodedLines = new GeometryNoder(new PrecisionModel(1000)).Node(collection);

        foreach (var lineString in nodedLines)
        {
            // The results are yielded lazily, and the ToList call in AddGroup forces the noding to
            // run at once.
            yield return lineString;
        }
    }
}
