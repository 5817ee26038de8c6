// Stand-in for the Ribbon library's string resources: the text the program hands in for a name.
namespace ActiproSoftware.Products.Ribbon;

public enum SRName
{
}

public static class SR
{
    private static readonly Dictionary<string, string> custom = [];

    public static void AddString(string name, string value) => custom[name] = value;
}
