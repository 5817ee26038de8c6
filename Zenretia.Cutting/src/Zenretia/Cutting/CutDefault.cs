namespace Zenretia.Cutting;

/// <summary>
/// Default texts of cut items.
/// </summary>
public static class CutDefault
{
    /// <summary>
    /// The type of commands that carry a text (character 0x21).
    /// </summary>
    public const string VK21Char = "!";

    public static string FromEmpty() => string.Empty;

    public static string CutAppend(this string text, string value) => text + value;
}
