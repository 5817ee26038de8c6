namespace Zenretia.Nest.Models.Swarms.JsonConverters;

using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using Zenretia.Nest.Models.Swarms.Inputs;
using Zenretia.Nest.Models.Swarms.Outputs;

public static class SwarmInputJsonSerializer
{
    private static readonly JsonSerializerOptions _JsonOptions;
    private static readonly UTF8Encoding _NoBom;

    public static string ToJson(SwarmInput input)
    {
        return JsonSerializer.Serialize(input, _JsonOptions);
    }

    public static string ToJson(SwarmInputV2 input)
    {
        return JsonSerializer.Serialize(input, _JsonOptions);
    }

    public static void WriteInput(SwarmInput input, string path) => Write(input, path);

    public static void WriteInput(SwarmInputV2 input, string path) => Write(input, path);

    private static void Write<T>(T input, string path)
    {
        var json = JsonSerializer.Serialize(input, _JsonOptions);
        var bytes = _NoBom.GetBytes(json);
        File.WriteAllBytes(path, bytes);
    }

    public static SwarmOutput? ReadOutput(string path)
    {
        var json = File.ReadAllText(path);
        return JsonSerializer.Deserialize<SwarmOutput>(json, _JsonOptions);
    }

    static SwarmInputJsonSerializer()
    {
        var options = new JsonSerializerOptions();

        options.WriteIndented = true;
        options.Encoder = JavaScriptEncoder.Create(UnicodeRanges.BasicLatin);
        options.DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull;

        options.Converters.Add(new SwarmPoint2DJsonConverter());
        options.Converters.Add(new SwarmShapeJsonConverter());

        _JsonOptions = options;
        _NoBom = new UTF8Encoding(false);
    }
}
