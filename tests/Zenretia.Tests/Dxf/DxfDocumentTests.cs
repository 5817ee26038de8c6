using System.Text;
using Zenretia.Dxf;

namespace Zenretia.Tests.Dxf;

public class DxfDocumentTests {

    private static string Dxf(params (int Code, object Value)[] groups) {
        var sb = new StringBuilder();
        foreach (var (code, value) in groups) {
            sb.Append(code).Append('\n').Append(FormattableString.Invariant($"{value}")).Append('\n');
        }
        return sb.ToString();
    }

    private static DxfDocument Read(string text) {
        using var reader = new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(text)));
        return new DxfDocument(reader);
    }

    private static (int, object)[] Piece(string name, double width) => [
        (0, "BLOCK"), (8, "0"), (2, name), (70, 0), (10, 0.0), (20, 0.0),
        (0, "POLYLINE"), (8, DxfAstmLayers.Boundary), (66, 1), (70, 1), (10, 0.0), (20, 0.0),
        (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, 0.0), (20, 0.0),
        (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, width), (20, 0.0),
        (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, width), (20, 50.0),
        (0, "VERTEX"), (8, DxfAstmLayers.Boundary), (10, 0.0), (20, 50.0),
        (0, "SEQEND"),
        (0, "LINE"), (8, DxfAstmLayers.Internal), (10, 5.0), (20, 25.0), (11, width - 5), (21, 25.0),
        (0, "LINE"), (8, DxfAstmLayers.Notch), (10, width / 2), (20, 0.0), (11, width / 2), (21, 0.6),
        (0, "LINE"), (8, DxfAstmLayers.GrainLine), (10, width / 2), (20, 10.0), (11, width / 2), (21, 40.0),
        (0, "TEXT"), (8, DxfAstmLayers.Boundary), (10, 2.0), (20, 2.0), (40, 1.0), (1, $"Piece Name: {name}"),
        (0, "TEXT"), (8, DxfAstmLayers.Boundary), (10, 2.0), (20, 4.0), (40, 1.0), (1, "Size: M"),
        (0, "ENDBLK"),
    ];

    [Fact]
    public void ReadsAstmPiecesWithTheirLayers() {
        var text = Dxf([
            (999, "Pattern CAD"),
            (0, "SECTION"), (2, "HEADER"), (9, "$ACADVER"), (1, "AC1009"), (9, "$DWGCODEPAGE"), (3, "ANSI_1252"), (0, "ENDSEC"),
            (0, "SECTION"), (2, "BLOCKS"), .. Piece("FRONT", 40), .. Piece("BACK", 45), (0, "ENDSEC"),
            (0, "SECTION"), (2, "ENTITIES"),
            (0, "INSERT"), (8, "0"), (2, "FRONT"), (10, 0.0), (20, 0.0),
            (0, "INSERT"), (8, "0"), (2, "BACK"), (10, 60.0), (20, 0.0),
            (0, "TEXT"), (8, "1"), (10, 0.0), (20, -5.0), (40, 1.0), (1, "Style Name: SHIRT"),
            (0, "TEXT"), (8, "1"), (10, 0.0), (20, -7.0), (40, 1.0), (1, "Sample Size: M"),
            (0, "ENDSEC"), (0, "EOF")]);

        var doc = Read(text);

        Assert.Equal(9, doc.Version);
        Assert.Equal(1252, doc.EntitiesSection.GetCodepage());
        Assert.Equal("Pattern CAD", doc.DxfVender);
        Assert.Equal("SHIRT", doc.StyleData.StyleName);
        Assert.Equal("M", doc.StyleData.SampleSize);
        Assert.Equal(["FRONT", "BACK"], doc.BlocksSection.DxfBlockss.Keys);
        Assert.Equal(2, doc.EntitiesSection.Entities.Count(e => e.Type == "INSERT"));

        var back = doc.BlocksSection.DxfBlockss["BACK"];
        Assert.Equal("M", back.Size);
        Assert.Equal("BACK", back.Record.Name);
        var boundary = Assert.Single(back.Entities, e => e.Layer == DxfAstmLayers.Boundary && e.Type == "POLYLINE");
        Assert.True(boundary.Closed);
        Assert.Equal([(0, 0), (45, 0), (45, 50), (0, 50)], boundary.Points);
        Assert.Equal([(5, 25), (40, 25)], Assert.Single(back.Entities, e => e.Layer == DxfAstmLayers.Internal).Points);
        Assert.Equal([(22.5, 0), (22.5, 0.6)], Assert.Single(back.Entities, e => e.Layer == DxfAstmLayers.Notch).Points);
        Assert.Equal([(22.5, 10), (22.5, 40)], Assert.Single(back.Entities, e => e.Layer == DxfAstmLayers.GrainLine).Points);
    }

    [Theory]
    [InlineData("0\nSECTION\nX\nENTITIES\n0\nEOF\n")]
    [InlineData("0\nSECTION\n2\nENTITIES\n10\nwide\n0\nEOF\n")]
    [InlineData("0\nSECTION\n2\nENTITIES\n0\nENDSEC\n")]
    public void RejectsMalformedGroups(string text) {
        Assert.Throws<DxfException>(() => Read(text));
    }

}
