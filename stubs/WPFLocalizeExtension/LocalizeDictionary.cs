// Stand-in for WPFLocalizeExtension's LocalizeDictionary: looks a key up in the program's own .resources by their base name, in the chosen culture.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace WPFLocalizeExtension.Engine;

public class LocalizeDictionary
{
    private readonly ConcurrentDictionary<string, ResourceManager?> managers = new();

    public static LocalizeDictionary Instance { get; } = new();

    public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

    public bool IncludeInvariantCulture { get; set; }

    public string GetString(string resourceBaseName, string key, CultureInfo? culture = null)
    {
        var manager = managers.GetOrAdd(resourceBaseName, FindManager);
        return manager?.GetString(key, culture ?? Culture) ?? key;
    }

    private static ResourceManager? FindManager(string baseName)
    {
        string resourceName = baseName + ".resources";
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (assembly.IsDynamic) continue;
            if (Array.IndexOf(assembly.GetManifestResourceNames(), resourceName) >= 0)
                return new ResourceManager(baseName, assembly);
        }
        return null;
    }
}
