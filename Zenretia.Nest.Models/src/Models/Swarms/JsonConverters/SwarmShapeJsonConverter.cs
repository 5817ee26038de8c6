namespace Zenretia.Nest.Models.Swarms.JsonConverters;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Zenretia.Nest.Models.Swarms.Coordinates;
using Zenretia.Nest.Models.Swarms.Shapes;

public sealed class SwarmShapeJsonConverter : JsonConverter<SwarmShapeBase>
{
    public override SwarmShapeBase Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
    {
        using var document = JsonDocument.ParseValue(ref reader);
        var root = document.RootElement;

        var typeProperty = root.GetProperty("type");
        var type = typeProperty.GetString();
        var dataProperty = root.GetProperty("data");

        return type switch
        {
            "SimplePolygonShape" => new SimplePolygonShape
            {
                Data = JsonSerializer.Deserialize<List<SwarmPoint2D>>(dataProperty, o)!
            },
            "RectangleShape" => new RectangleShape
            {
                Data = JsonSerializer.Deserialize<SwarmRectangle>(dataProperty, o)!
            },
            "PolygonShape" => new PolygonShape
            {
                Data = JsonSerializer.Deserialize<SwarmPolygon>(dataProperty, o)!
            },
            "MultipolygonShape" => new MultiPolygonShape
            {
                Data = JsonSerializer.Deserialize<List<SwarmPolygon>>(dataProperty, o)!
            },
            _ => throw new JsonException($"Unknown shape type: {type}")
        };
    }

    public override void Write(Utf8JsonWriter w, SwarmShapeBase value, JsonSerializerOptions o)
    {
        w.WriteStartObject();
        w.WriteString("type", value.Type);
        w.WritePropertyName("data");
        switch (value)
        {
            case SimplePolygonShape simple:
                JsonSerializer.Serialize(w, simple.Data, o);
                break;
            case RectangleShape rect:
                JsonSerializer.Serialize(w, rect.Data, o);
                break;
            case PolygonShape polygon:
                JsonSerializer.Serialize(w, polygon.Data, o);
                break;
            case MultiPolygonShape multi:
                JsonSerializer.Serialize(w, multi.Data, o);
                break;
            default:
                throw new JsonException($"Unsupported shape type: {value.GetType().Name}");
        }
        w.WriteEndObject();
    }
}
