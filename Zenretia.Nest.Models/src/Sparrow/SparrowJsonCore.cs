#nullable disable
using System.Text.Json;
using System.Text.Json.Serialization;


namespace Zenretia.Nest.Sparrow;


public sealed class SparrowPoint2DJsonConverter : JsonConverter<SparrowPoint2D>
{
    public override SparrowPoint2D Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
    {
        if (reader.TokenType != JsonTokenType.StartArray)
            throw new JsonException("Point2d should be an array of two numbers.");
        reader.Read();
        var x = reader.GetDouble();
        reader.Read();
        var y = reader.GetDouble();
        reader.Read();
        if (reader.TokenType != JsonTokenType.EndArray)
            throw new JsonException("Point2d should be an array of two numbers.");
        return new SparrowPoint2D(x, y);
    }

    public override void Write(Utf8JsonWriter w, SparrowPoint2D v, JsonSerializerOptions o)
    {
        w.WriteStartArray();
        w.WriteNumberValue(v.X);
        w.WriteNumberValue(v.Y);
        w.WriteEndArray();
    }
}

public sealed class SparrowShapeJsonConverter : JsonConverter<SparrowShapeBase>
{
    public override SparrowShapeBase Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
    {
        using var doc = JsonDocument.ParseValue(ref reader);
        var root = doc.RootElement;
        var data = root.GetProperty("data");
        var type = root.GetProperty("type").GetString();
        if (type == "simple_polygon")
        {
            var points = JsonSerializer.Deserialize<List<SparrowPoint2D>>(data, o);
            return new SimplePolygonShape { Data = points };
        }
        else if (type == "rectangle")
        {
            var rect = JsonSerializer.Deserialize<SparrowRectangle>(data, o);
            return new RectangleShape { Data = rect };
        }
        else if (type == "polygon")
        {
            var poly = JsonSerializer.Deserialize<SparrowPolygon>(data, o);
            return new PolygonShape { Data = poly };
        }
        else if (type == "multi_polygon")
        {
            var polys = JsonSerializer.Deserialize<List<SparrowPolygon>>(data, o);
            return new MultiPolygonShape { Data = polys };
        }
        else
        {
            throw new JsonException($"Unknown shape type: {type}");
        }
    }

    public override void Write(Utf8JsonWriter w, SparrowShapeBase value, JsonSerializerOptions o)
    {
        w.WriteStartObject();
        var sps = value as SimplePolygonShape;
        w.WriteString("type", value.Type);
        w.WritePropertyName("data");
        if (sps != null)
        {
            JsonSerializer.Serialize(w, sps.Data, o);
        }
        else if (value is RectangleShape rs)
        {
            JsonSerializer.Serialize(w, rs.Data, o);
        }
        else if (value is PolygonShape ps)
        {
            JsonSerializer.Serialize(w, ps.Data, o);
        }
        else if (value is MultiPolygonShape mps)
        {
            JsonSerializer.Serialize(w, mps.Data, o);
        }
        else
        {
            throw new JsonException($"Unknown shape type: {value.GetType().Name}");
        }
        w.WriteEndObject();
    }
}
