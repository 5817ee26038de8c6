using System.Text.Json;
using SkiaSharp;

namespace Zenretia.Nest.IO;

/// <summary>
/// Reads a JSON body whose objects are written once with an "id" and referred to afterwards by
/// {"index": id} (see <see cref="JsonWriter"/>).
/// </summary>
public abstract class JsonReader(byte[] body, JsonSerializerOptions options)
{
    private readonly JsonDocument document = JsonDocument.Parse(body);

    public JsonSerializerOptions Options { get; } = options;

    protected JsonElement Root => document.RootElement;

    /// <summary>The objects read so far, by id.</summary>
    protected Dictionary<int, object> Map { get; } = [];

    /// <summary>True, with the object, where the element refers to one read before.</summary>
    protected bool Ref<T>(JsonElement a, out T existing)
    {
        if (a.TryGetProperty("index", out var index))
        {
            existing = (T)Map[index.GetInt32()];
            return true;
        }

        existing = default!;
        return false;
    }

    /// <summary>A colour written as "#aarrggbb".</summary>
    protected static SKColor Color(JsonElement a) => SKColor.Parse(a.GetString());
}
