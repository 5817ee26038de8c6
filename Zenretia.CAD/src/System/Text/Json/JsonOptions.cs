/*
 * Builds four shared serializer option sets once, in the static constructor, and defines the two
 * converters that the Dxf set uses. Vector2d round-trips as an object with numeric X and Y
 * members, and CLandmark round-trips as an object whose ID member holds its Name. Both readers
 * walk the tokens until the closing brace and take only the members they know.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace System.Text.Json;

public static class JsonOptions
{
    public static readonly JsonSerializerOptions Default;

    public static readonly JsonSerializerOptions Indented;

    public static readonly JsonSerializerOptions Dxf;

    public static readonly JsonSerializerOptions Header;

    static JsonOptions()
    {
        Default = new JsonSerializerOptions();
        Indented = new JsonSerializerOptions
        {
            WriteIndented = true
        };
        // When writing, Header leaves out properties that hold their type's default value, such as
        // null, zero or false.
        Header = new JsonSerializerOptions
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault
        };
        // Of the four sets, only Dxf registers the custom converters, and the other three use the
        // serializer's built-in handling for these types.
        Dxf = new JsonSerializerOptions
        {
            Converters = { new Vector2dJsonConverter(), new LandmarkJsonConverter() }
        };
    }
}

public class Vector2dJsonConverter : JsonConverter<Vector2d>
{
    public override Vector2d Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Any token other than an opening brace, such as null or a number, reads as the default
        // vector.
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            return default;
        }
        // A member that is missing keeps zero, so {"X":1.5} reads as (1.5, 0).
        var x = 0.0;
        var y = 0.0;

        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                return new Vector2d(x, y);
            }

            if (reader.TokenType == JsonTokenType.PropertyName)
            {
                var propName = reader.GetString() ?? string.Empty;
                // Moves from the member name onto its value before the value is read.
                reader.Read();
                if (propName == "X")
                {
                    x = reader.GetDouble();
                }
                else if (propName == "Y")
                {
                    y = reader.GetDouble();
                }
            }
        }

        return default;
    }

    public override void Write(Utf8JsonWriter writer, Vector2d value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        writer.WriteNumber("X", value.X);
        writer.WriteNumber("Y", value.Y);
        writer.WriteEndObject();
    }
}

public class LandmarkJsonConverter : JsonConverter<CLandmark>
{
    public override CLandmark? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            return null;
        }
        var landmark = new CLandmark();

        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                return landmark;
            }

            if (reader.TokenType == JsonTokenType.PropertyName)
            {
                var propName = reader.GetString() ?? string.Empty;
                reader.Read();
                // Only ID is taken, and it becomes the Name, while other member names are passed
                // over.
                if (propName == "ID")
                {
                    landmark.Name = reader.GetString();
                }
            }
        }

        return null;
    }

    public override void Write(Utf8JsonWriter writer, CLandmark landmark, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        // Writes Name under ID, which matches the member that Read expects.
        writer.WriteString("ID", landmark.Name);
        writer.WriteEndObject();
    }
}
