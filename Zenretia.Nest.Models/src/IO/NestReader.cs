using System.Text.Json.Nodes;

namespace Zenretia.Nest.IO;

public static class NestReader
{
    #region Readers & Writers

    private const int ReadFlowMode = 3;

    private static IEnumerable<JsonNode> GetChildren(JsonNode node)
    {
        switch (node)
        {
            case JsonArray arr:
                foreach (var item in arr)
                {
                    if (item is not null)
                        foreach (var child in GetChildren(item))
                            yield return child;
                }
                yield break;

            case JsonObject obj:
                foreach (var kvp in obj)
                {
                    if (kvp.Value is null)
                        continue;

                    if (PropertyNameComparer.Equals2(kvp.Key, TextResources.DecodeText("", 62778)))
                    {
                        yield return kvp.Value;
                        continue;
                    }

                    foreach (var child in GetChildren(kvp.Value))
                        yield return child;
                }
                yield break;
        }
    }

    #endregion

    /// <summary>Reads a marker file written by <see cref="NestWriter"/>.</summary>
    public static Zenretia.Nest.Models.MkMarker Read(System.IO.Compression.ZipArchive archive)
    {
        var headerEntry = archive.GetEntry(ZenretiaNestStatic.EntryHeader) ?? throw new InvalidDataException("The marker file has no header.");
        var bodyEntry = archive.GetEntry(ZenretiaNestStatic.EntryBody) ?? throw new InvalidDataException("The marker file has no body.");

        ZenretiaNestHeader header;
        using (var stream = headerEntry.Open())
            header = System.Text.Json.JsonSerializer.Deserialize<ZenretiaNestHeader>(stream, System.Text.Json.JsonOptions.Header);

        using var body = new MemoryStream();
        using (var stream = bodyEntry.Open())
            stream.CopyTo(body);
        return NestBody.Read(body.ToArray(), header);
    }
}
