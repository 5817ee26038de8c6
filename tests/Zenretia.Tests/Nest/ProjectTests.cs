using System.IO.Compression;
using System.Text;
using System.Text.Json;
using Zenretia.Dxf;
using Zenretia.Nest.IO;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.Nest;

public class ProjectTests
{
    // A design of one 40 by 50 piece in size M, as a DXF of ASTM layers.
    static byte[] Design()
    {
        (int, object)[] groups =
        [
            (0, "SECTION"), (2, "HEADER"), (9, "$ACADVER"), (1, "AC1009"), (0, "ENDSEC"),
            (0, "SECTION"), (2, "BLOCKS"),
            (0, "BLOCK"), (8, "0"), (2, "BACK"), (70, 0), (10, 0.0), (20, 0.0),
            (0, "POLYLINE"), (8, DxfAstmLayers.Boundary), (66, 1), (70, 1), (10, 0.0), (20, 0.0),
            (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, 0.0), (20, 0.0),
            (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, 40.0), (20, 0.0),
            (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, 40.0), (20, 50.0),
            (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, 0.0), (20, 50.0),
            (0, "SEQEND"),
            (0, "TEXT"), (8, DxfAstmLayers.Boundary), (10, 2.0), (20, 4.0), (40, 1.0), (1, "Size: M"),
            (0, "ENDBLK"), (0, "ENDSEC"),
            (0, "SECTION"), (2, "ENTITIES"),
            (0, "TEXT"), (8, "1"), (10, 0.0), (20, -7.0), (40, 1.0), (1, "Sample Size: M"),
            (0, "ENDSEC"), (0, "EOF"),
        ];
        return Encoding.ASCII.GetBytes(string.Concat(groups.Select(g => FormattableString.Invariant($"{g.Item1}\n{g.Item2}\n"))));
    }

    static void Write(ZipArchive archive, string name, object value)
    {
        using var stream = archive.CreateEntry(name).Open();
        JsonSerializer.Serialize(stream, value);
    }

    // A project of one style, two bundles of M and one marker with the back placed at (20, 30): the
    // reader opens the style's design and makes the marker with the part placed there.
    [Fact]
    public void AProjectOpensIntoItsMarkersWithTheirPlaces()
    {
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.zip");
        using (var archive = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            Write(archive, ProjectWriter.IndexFileName, new JIndex { Version = ProjectReader.LastFileVersion });
            Write(archive, ProjectWriter.ProjectFileName, new JProject
            {
                Version = ProjectReader.LastFileVersion,
                Styles = [new JStyle { Id = 1, Files = [new JFile { FileName = "design1" + ProjectWriter.DesignFileExtension, Extension = ProjectWriter.DesignFileExtension, Content = Design() }] }],
                SizeBundles = [new JSizeBundle { StyleId = 1, Size = "M", Bundle = 2 }],
                Parts = [new JPart { Id = 7, StyleId = 1, Name = "BACK", Size = "M", Quantity = 1 }],
                Markers = [new JMarker
                {
                    Id = 1, Name = "first",
                    Dimension = new JMarkerDimension { Width = 1500, WidthUnit = "mm", Length = 3000, LengthUnit = "mm", Height = 10, HeightUnit = "mm" },
                    Places = [new JPlace { Id = 1, PartId = 7, Offset = [20, 30] }],
                }],
            });
        }

        List<MkMarker> markers;
        using (var archive = ZipFile.OpenRead(path))
            markers = MkProject.MarkersFrom(archive);
        File.Delete(path);

        var marker = Assert.Single(markers);
        Assert.Equal(("first", 1500.0, 3000.0, 10.0), (marker.Name, marker.Width, marker.MaxLength, marker.Margin));
        Assert.Equal(2, marker.SizeBundle.Items.Single(i => i.Key.Name == "M").Value.Total);
        var place = Assert.Single(marker.Places);
        Assert.Equal("BACK", place.ZenretiaPiece.Info.PieceName);
        Assert.Equal(new Vector2d(20, 30), place.PlaceOffset);
    }
}
