using System.IO.Compression;
using Clipper2Lib;
using Zenretia.CAD.Models;
using Zenretia.Nest.IO;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;

namespace Zenretia.Tests.Nest;

public class MarkerFileTests
{
    [Fact]
    public void AMarkerOfTwoSizesIsWrittenAndReadBackEqual()
    {
        var s = new MkSize("S", true);
        var m = new MkSize("M", false);
        var marker = Markers.Create(300, 1500, Markers.Bundle((s, 1), (m, 2)),
            Markers.Part(s, new MkPieceShape(200, 120), "front", 1, PieceRotation.Fourway),
            Markers.Part(m, Markers.LShape(180, 160, 60), "yoke", 2));
        var yoke = marker.Parts.First(p => p.Size == m);
        new UndoHistory(() => new UndoContext(marker), null).Execute(c =>
            [c.AddPlace(marker, yoke), c.SetPlaceAngleOffset(yoke, 180, new Point64(400 * MkPart.ExactScale, 20 * MkPart.ExactScale))]);

        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.nest");
        Assert.True(marker.Save(path));
        MkMarker read;
        using (var archive = ZipFile.OpenRead(path))
            read = MkMarker.FromArchive(archive);
        File.Delete(path);

        Assert.Equal((marker.Material, marker.Width, marker.MaxLength, marker.Margin), (read.Material, read.Width, read.MaxLength, read.Margin));
        Assert.Equal(Summary(marker.SizeBundle), Summary(read.SizeBundle));
        Assert.Equal(Units(marker), Units(read));
        var place = Assert.Single(read.Places);
        Assert.Equal((yoke.Name, yoke.PlaceAngle, yoke.Location, yoke.ZenretiaPiece.Info.PieceName), (place.Name, place.PlaceAngle, place.Location, place.ZenretiaPiece.Info.PieceName));
        Assert.Equal(yoke.PlaceExactPath64, place.PlaceExactPath64);
    }

    [Fact]
    public void AMarkerFileOfALaterVersionIsRefused()
    {
        var size = new MkSize("M", true);
        var marker = Markers.Create(200, 400, Markers.Bundle((size, 1)), Markers.Part(size, new MkPieceShape(100, 40), "back"));
        var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.nest");
        Assert.True(marker.Save(path));
        using (var archive = ZipFile.Open(path, ZipArchiveMode.Update))
        {
            var header = archive.GetEntry(ZenretiaNestStatic.EntryHeader)!;
            string text;
            using (var reader = new StreamReader(header.Open()))
                text = reader.ReadToEnd();
            header.Delete();
            using var writer = new StreamWriter(archive.CreateEntry(ZenretiaNestStatic.EntryHeader).Open());
            writer.Write(text.Replace($"\"BodyVersion\": {NestBody.CurrentVersion}", $"\"BodyVersion\": {NestBody.CurrentVersion + 1}"));
        }

        using (var archive = ZipFile.OpenRead(path))
            Assert.Throws<IncompatibleProjectFileVersionException>(() => MkMarker.FromArchive(archive));
        File.Delete(path);
    }

    static string Summary(MkSizeBundle bundle) =>
        string.Join(";", bundle.Items.Select(i => $"{i.Key.Name}:{i.Key.IsSample}:{i.Value.Total}/{i.Value.Normal}/{i.Value.Reverse}"));

    static string Units(MkMarker marker) =>
        string.Join(";", marker.Parts.GroupBy(p => (p.Size.Name, p.ZenretiaPiece.Info.PieceName)).OrderBy(g => g.Key)
            .Select(g => $"{g.Key}:{g.Count()}:{g.First().Master.Quantity}:{g.First().Rotation}:{g.First().Area}"));
}
