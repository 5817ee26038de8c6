using System.Text.Json;
using SkiaSharp;

namespace Zenretia.Nest.IO;

/// <summary>
/// Writes a JSON body in which an object is written once with an "id" and referred to afterwards by
/// {"index": id} (see <see cref="JsonReader"/>).
/// </summary>
public abstract class JsonWriter(Stream stream) : IDisposable
{
    protected Utf8JsonWriter Writer { get; } = new(stream);

    /// <summary>The objects written so far, with their ids.</summary>
    protected Dictionary<object, int> Map { get; } = new(ReferenceEqualityComparer.Instance);

    protected void WriteProperty(string name, string? value) => Writer.WriteString(name, value);

    protected void WriteProperty(string name, double value) => Writer.WriteNumber(name, value);

    protected void WriteProperty(string name, int value) => Writer.WriteNumber(name, value);

    protected void WriteProperty(string name, long value) => Writer.WriteNumber(name, value);

    protected void WriteProperty(string name, bool value) => Writer.WriteBoolean(name, value);

    protected void WriteProperty(string name, SKColor value) => Writer.WriteString(name, value.ToString());

    protected void WriteProperty(string name, object? value)
    {
        Writer.WritePropertyName(name);
        JsonSerializer.Serialize(Writer, value);
    }

    public void Dispose()
    {
        Writer.Flush();
        Writer.Dispose();
        GC.SuppressFinalize(this);
    }
}
