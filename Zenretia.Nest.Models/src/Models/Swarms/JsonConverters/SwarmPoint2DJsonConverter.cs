namespace Zenretia.Nest.Models.Swarms.JsonConverters;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Zenretia.Nest.Models.Swarms.Coordinates;

public sealed class SwarmPoint2DJsonConverter : JsonConverter<SwarmPoint2D>
{
    public override SwarmPoint2D Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
    {
        if (reader.TokenType != JsonTokenType.StartArray) throw new JsonException();

        reader.Read();
        var x = reader.GetDouble();

        reader.Read();
        var y = reader.GetDouble();

        reader.Read();
        if (reader.TokenType != JsonTokenType.EndArray) throw new JsonException();

        return new SwarmPoint2D(x, y);
    }

    public override void Write(Utf8JsonWriter w, SwarmPoint2D v, JsonSerializerOptions o)
    {
        w.WriteStartArray();
        w.WriteNumberValue(v.X);
        w.WriteNumberValue(v.Y);
        w.WriteEndArray();
    }
}
