// Stand-in for the Docking library's string resources: the text the program hands in for a name, else the name's last part.
namespace ActiproSoftware.Products.Docking;

public enum SRName
{
    DockSite_AutoHide_PinButtonText,
    DockSite_AutoHide_UnpinButtonText,
}

public static class SR
{
    private static readonly Dictionary<string, string> custom = [];

    public static void AddString(string name, string value) => custom[name] = value;

    public static string GetString(SRName name)
    {
        string key = name.ToString();
        return custom.TryGetValue(key, out var value) ? value : key[(key.LastIndexOf('_') + 1)..];
    }
}
