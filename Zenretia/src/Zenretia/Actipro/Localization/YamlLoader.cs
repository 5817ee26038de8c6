using System.IO;
using System.Reflection;
using YamlDotNet.Serialization;

namespace Zenretia.Actipro.Localization;

/// <summary>
/// Reads a localized string map embedded as YAML: one name and its text a line.
/// </summary>
public static class YamlLoader
{
    public static IDictionary<string, string>? LoadFromEmbeddedYaml(Assembly assembly, string resourceName)
    {
        using var stream = assembly.GetManifestResourceStream(resourceName);
        if (stream is null)
        {
            return null;
        }

        using var reader = new StreamReader(stream);
        return new DeserializerBuilder().Build().Deserialize<Dictionary<string, string>>(reader);
    }
}
