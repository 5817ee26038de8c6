// Stand-in for the Shared library's string resources: the text the program hands in for a name, else the name's last part.
namespace ActiproSoftware.Products.Shared;

public enum SRName
{
    Button_OK,
    Button_Cancel,
    Button_Yes,
    Button_No,
}

public static class SR
{
    private static readonly Dictionary<string, string> custom = [];

    public static void SetCustomString(string name, string value) => custom[name] = value;

    public static string GetString(SRName name)
    {
        string key = name.ToString();
        return custom.TryGetValue(key, out var value) ? value : key[(key.LastIndexOf('_') + 1)..];
    }
}
