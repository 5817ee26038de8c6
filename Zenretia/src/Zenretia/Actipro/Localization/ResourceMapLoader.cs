using System.Reflection;
using System.Text.Json;

namespace Zenretia.Actipro.Localization;

/// <summary>
/// Reads the localized string maps embedded in this assembly: a JSON object of name and text.
/// </summary>
public static class ResourceMapLoader
{
    public static IDictionary<string, string>? LoadJsonResource(this Assembly assembly, string resourceName)
    {
        var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase));
        if (name is null)
        {
            return null;
        }

        using var stream = assembly.GetManifestResourceStream(name)!;
        return JsonSerializer.Deserialize<Dictionary<string, string>>(stream);
    }
}
