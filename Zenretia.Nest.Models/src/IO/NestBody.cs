using System.IO.Compression;
using System.Text.Json;
using Zenretia.Common;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.IO;

/// <summary>
/// The body of a marker file: the marker written by <see cref="NestJsonWriter"/>, deflated and closed by an
/// end sign.
/// </summary>
public static class NestBody
{
    public const int CurrentVersion = 1;

    public static void WriteTo(NestJsonWriter writer, MkMarker marker) => writer.Write(marker);

    public static byte[] Compress(byte[] body) => body.Compress();

    public static byte[] AppendEndSign(byte[] body, byte[] endSign) => [.. body, .. endSign];

    /// <summary>The marker of a stored body; an unknown body version is refused.</summary>
    public static MkMarker Read(byte[] stored, ZenretiaNestHeader header)
    {
        if (header.BodyVersion is not { } version || version > CurrentVersion)
            throw new IncompatibleProjectFileVersionException();

        var sign = ZenretiaNestStatic.ZipEndSign;
        if (stored.Length < sign.Length || !stored.AsSpan(stored.Length - sign.Length).SequenceEqual(sign))
            throw new InvalidDataException("The marker body has no end sign.");

        return new NestJsonReader(stored[..^sign.Length].Decompress()).Read();
    }
}

/// <summary>The serial entry of a marker file: what the marker is, in one line.</summary>
public static class NestSerializer
{
    public static string Serialize(MkMarker marker) =>
        JsonSerializer.Serialize(new { marker.ID, marker.Name, marker.Material, marker.Width, marker.MaxLength, Places = marker.Places.Count() });
}

public static class PropertyNameComparer
{
    public static bool Equals2(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
}

/// <summary>A project or marker file written by a later version of the program than this one reads.</summary>
public class IncompatibleProjectFileVersionException : Exception
{
    public IncompatibleProjectFileVersionException()
        : base("The file was written by a later version of the program.")
    {
    }
}
