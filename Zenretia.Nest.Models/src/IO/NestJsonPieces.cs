using System.Text.Json;
using Clipper2Lib;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Nest.IO;

/// <summary>
/// A part's state beyond its piece, and a piece as its data and its shape (the outline and the lines, notches,
/// drill holes and texts on it, geometry as WKT).
/// </summary>
public partial class NestJsonWriter
{
    void WriteState(MkPart part)
    {
        WriteProperty("flip", part.Flip);
        WriteProperty("angle", part.Angle);
        WriteProperty("buffer", part.Buffer);
        WriteProperty("rotation", (int)part.Rotation);
        WriteProperty("total", part.Quantity);
        WriteProperty("addNormal", part.NormalAddQuantity);
        WriteProperty("addReverse", part.ReverseAddQuantity);
    }

    void WriteShape(string name, MkPart part)
    {
        var shape = part.Shape;
        if (WriteIndexOrDefinition(name, shape))
            return;

        var data = part.ZenretiaPiece.Info;
        Writer.WriteStartObject("piece");
        WriteProperty("name", data.PieceName);
        WriteProperty("quantity", data.Quantity);
        WriteProperty("rotation", (int)data.Rotation);
        WriteProperty("flip", data.Flip);
        WriteProperty("size", data.Size);
        WriteProperty("exclude", data.Exclude);
        Writer.WriteEndObject();

        var wkt = new WKTWriter();
        var factory = shape.Surface.Polygon.Factory;
        WriteProperty("surface", wkt.Write(shape.Surface.Polygon));
        WriteProperty("grain", wkt.Write(Lines(factory, shape.GrainLines)));
        WriteProperty("mirror", wkt.Write(Lines(factory, shape.MirrorLines)));
        WriteProperty("sew", wkt.Write(factory.BuildGeometry(shape.SewLines)));
        WriteProperty("internals", wkt.Write(factory.BuildGeometry(shape.Internals)));
        WriteProperty("cuts", wkt.Write(factory.BuildGeometry(shape.InternalCuts)));

        Writer.WriteStartArray("notches");
        foreach (var n in shape.Notches)
        {
            Writer.WriteStartObject();
            WriteProperty("type", (int)n.NotchType);
            WriteProperty("x", n.Position.X);
            WriteProperty("y", n.Position.Y);
            WriteProperty("dx", n.HeightVector.X);
            WriteProperty("dy", n.HeightVector.Y);
            Writer.WriteEndObject();
        }
        Writer.WriteEndArray();

        Writer.WriteStartArray("drills");
        foreach (var d in shape.DrillHoles)
        {
            Writer.WriteStartObject();
            WriteProperty("x", d.Position.X);
            WriteProperty("y", d.Position.Y);
            WriteProperty("diameter", d.Diameter);
            WriteProperty("mirror", (int)d.MirrorType);
            Writer.WriteEndObject();
        }
        Writer.WriteEndArray();

        Writer.WriteStartArray("texts");
        foreach (var t in shape.Annotations)
        {
            Writer.WriteStartObject();
            WriteProperty("x", t.X);
            WriteProperty("y", t.Y);
            WriteProperty("angle", t.Angle);
            WriteProperty("height", t.Height);
            WriteProperty("widthFactor", t.WidthFactor);
            WriteProperty("text", t.Content);
            Writer.WriteEndObject();
        }
        Writer.WriteEndArray();

        Writer.WriteEndObject();
    }

    static MultiLineString Lines(GeometryFactory factory, IEnumerable<LineSegment> segments) =>
        factory.CreateMultiLineString([.. segments.Select(s => s.ToGeometry(factory))]);
}

public partial class NestJsonReader
{
    void ReadState(JsonElement a, MkPart part)
    {
        part.Flip = a.GetProperty("flip").GetBoolean();
        part.Angle = a.GetProperty("angle").GetDouble();
        part.Buffer = a.GetProperty("buffer").GetDouble();
        part.Rotation = (PieceRotation)a.GetProperty("rotation").GetInt32();
        part.Quantity = a.GetProperty("total").GetInt32();
        part.NormalAddQuantity = a.GetProperty("addNormal").GetInt32();
        part.ReverseAddQuantity = a.GetProperty("addReverse").GetInt32();
    }

    /// <summary>The piece of a part, its shape kept for <see cref="GetPieceShape"/>.</summary>
    CPiece Shape(JsonElement a)
    {
        if (Ref(a, out CPiece existing))
            return existing;

        var data = a.GetProperty("piece");
        var piece = new CPiece();
        piece.PieceData.PieceName = data.GetProperty("name").GetString();
        piece.PieceData.Quantity = data.GetProperty("quantity").GetInt32();
        piece.PieceData.Rotation = (PieceRotation)data.GetProperty("rotation").GetInt32();
        piece.PieceData.Flip = data.GetProperty("flip").GetBoolean();
        piece.PieceData.Size = data.GetProperty("size").GetString();
        piece.PieceData.Exclude = data.GetProperty("exclude").GetBoolean();

        var wkt = new WKTReader();
        Geometry Read(string name) => wkt.Read(a.GetProperty(name).GetString());
        IEnumerable<Geometry> Parts(string name) => Read(name) is GeometryCollection c ? c.Geometries : [];
        IEnumerable<LineSegment> Segments(string name) => Parts(name).Select(g => new LineSegment(g.Coordinates[0], g.Coordinates[1]));

        var notches = a.GetProperty("notches").EnumerateArray().Select(n => new MkNotch
        {
            NotchType = (MkNotchType)n.GetProperty("type").GetInt32(),
            Position = new Vector2d(n.GetProperty("x").GetDouble(), n.GetProperty("y").GetDouble()),
            HeightVector = new Vector2d(n.GetProperty("dx").GetDouble(), n.GetProperty("dy").GetDouble()),
        });
        var drills = a.GetProperty("drills").EnumerateArray().Select(d => new MkDrillHole(new Vector2d(d.GetProperty("x").GetDouble(), d.GetProperty("y").GetDouble()))
        {
            Diameter = d.GetProperty("diameter").GetDouble(),
            MirrorType = (DrillHoleMirrorType)d.GetProperty("mirror").GetInt32(),
        });
        var texts = a.GetProperty("texts").EnumerateArray().Select(t => new MkAnnotation
        {
            X = t.GetProperty("x").GetDouble(),
            Y = t.GetProperty("y").GetDouble(),
            Angle = t.GetProperty("angle").GetDouble(),
            Height = t.GetProperty("height").GetDouble(),
            WidthFactor = t.GetProperty("widthFactor").GetDouble(),
            Content = t.GetProperty("text").GetString(),
        });

        pieceShapes[piece] = new MkPieceShape(new MkSurface((Polygon)Read("surface")), Segments("grain"), Segments("mirror"),
            notches, drills, Parts("internals"), Parts("cuts"), Parts("sew"), texts);
        Map[a.GetProperty("id").GetInt32()] = piece;
        return piece;
    }

    MkPart fdl(JsonElement a) => ReadPart(a);

    MkPlacement fdm(JsonElement a) => new(
        ReadPart(a.GetProperty("part")),
        a.GetProperty("angle").GetDouble(),
        new Point64(a.GetProperty("x").GetInt64(), a.GetProperty("y").GetInt64()),
        a.GetProperty("locked").GetBoolean(),
        a.GetProperty("region").GetInt32(),
        a.GetProperty("partIndex").GetInt32(),
        a.GetProperty("placeIndex").GetInt32(),
        a.GetProperty("manual").GetBoolean(),
        a.GetProperty("flipped").GetBoolean());
}
