using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using Clipper2Lib;
using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Nest.IO;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.Numerics;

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

    // A new marker as the wizard makes it: FRONT and a pair SLEEVE (two a garment) in S, M and L, sample M, one
    // garment of S and L and two of M. The sleeve gets as many mirrored units as front ones, and the marker,
    // saved in its folder, reopens with the same units, places and labels.
    [Fact]
    public void ANewMarkerMirrorsItsPairPiecesAndReopensWithItsLabels()
    {
        static CPiece Piece(string name, string size, double width, bool flip = false, int quantity = 1) =>
            new(new CPieceData { PieceName = name, Size = size, Flip = flip, Quantity = quantity },
                [new CPath(CSegment.Create([new Vector2d(0, 0), new(width, 0), new(width, 30), new(0, 30), new(0, 0)]))
                { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = CLayerType.Boundary } }]);
        List<List<CPiece>> pieces =
        [
            [Piece("FRONT", "M", 40), Piece("FRONT", "S", 38), Piece("FRONT", "L", 42)],
            [Piece("SLEEVE", "M", 20, true, 2), Piece("SLEEVE", "S", 19, true, 2), Piece("SLEEVE", "L", 21, true, 2)],
        ];
        var bundle = MkSizeBundle.Create(new[] { "S", "M", "L" }.ToDictionary(s => new MkSize(s, s == "M"), s => s == "M" ? new SizeBundleItem(2, 2, 0) : new SizeBundleItem(1, 1, 0)));
        var folder = Directory.CreateTempSubdirectory().FullName;
        var marker = MkProject.CreateNewMarker("SHELL", "cotton", folder, 1500, pieces, bundle, []);
        marker.NfpWorker.Stop();
        var units = marker.GetPlaceableUnits(marker.Parts, null).Where(p => p.IsFlipped).Take(2).ToList();
        new UndoHistory(() => new UndoContext(marker), null).Execute(c => units.SelectMany((u, i) => new[]
            { c.AddPlace(marker, u), c.SetPlaceAngleOffset(u, 0, new Point64(i * 500 * MkPart.ExactScale, 0)) }).ToList());

        Assert.Equal((4, 8, 8), (marker.Parts.Count(p => p.Label == "FRONT"), marker.Parts.Count(p => p.Label == "SLEEVE" && !p.IsFlipped), marker.Parts.Count(p => p.Label == "SLEEVE" && p.IsFlipped)));
        Assert.True(marker.Save(marker.FullPath));
        MkMarker read;
        using (var archive = ZipFile.OpenRead(Path.Combine(folder, "SHELL")))
            read = MkMarker.FromArchive(archive);
        Directory.Delete(folder, true);

        static string Labelled(IEnumerable<MkPart> parts) =>
            string.Join(";", parts.Select(p => $"{p.Size.Name}:{p.Label}:{p.IsFlipped}:{p.PlaceOffset}").Order());
        Assert.Equal(Labelled(marker.Parts), Labelled(read.Parts));
        Assert.Equal(Labelled(marker.Places), Labelled(read.Places));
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

    // A body that links a sub part (here a copy of the part) to its parent: the child is read as the sub part, the parent stays as it is.
    [Fact]
    public void ASubPartLinkReadsItsChildAsTheSubPart()
    {
        var size = new MkSize("M", true);
        var marker = Markers.Create(200, 400, Markers.Bundle((size, 1)), Markers.Part(size, new MkPieceShape(100, 40), "back"));
        var body = new MemoryStream();
        using (var writer = new NestJsonWriter(body))
            writer.Write(marker);
        var root = JsonNode.Parse(body.ToArray())!.AsObject();
        var parent = root["single_parts"]![0]!;
        var child = parent.DeepClone();
        child["id"] = 1000;
        root["sub_parts"] = new JsonArray(new JsonObject { ["parent"] = new JsonObject { ["index"] = parent["id"]!.GetValue<int>() }, ["child"] = child });

        var parts = new NestJsonReader(Encoding.UTF8.GetBytes(root.ToJsonString())).Read().Parts;

        Assert.Equal(2, parts.Distinct().Count());
        Assert.Equal([false, true], parts.Select(p => p.IsSubPart));
    }

    static string Summary(MkSizeBundle bundle) =>
        string.Join(";", bundle.Items.Select(i => $"{i.Key.Name}:{i.Key.IsSample}:{i.Value.Total}/{i.Value.Normal}/{i.Value.Reverse}"));

    static string Units(MkMarker marker) =>
        string.Join(";", marker.Parts.GroupBy(p => (p.Size.Name, p.ZenretiaPiece.Info.PieceName)).OrderBy(g => g.Key)
            .Select(g => $"{g.Key}:{g.Count()}:{g.First().Master.Quantity}:{g.First().Rotation}:{g.First().Area}"));
}
