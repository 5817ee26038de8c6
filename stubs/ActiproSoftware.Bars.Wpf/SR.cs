// Stand-in for the Bars library's string resources: their names, and the text the program hands in for a name, else none.
namespace ActiproSoftware.Products.Bars;

public enum SRName
{
    ToolTipTextSuffix,
    TourEndPointTitleChevronSuffix,
    TourEndPointContentChevronSuffix,
    QuickAccessToolBarToolTipSuffix,
}

public static class ResourceOverrides
{
    private static readonly Dictionary<string, string> custom = [];

    public static void Add(string name, string value) => custom[name] = value;

    public static string GetString(SRName name) => custom.TryGetValue(name.ToString(), out var value) ? value : string.Empty;
}
