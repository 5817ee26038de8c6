namespace Zenretia.Nest;

/// <summary>
/// Hidden strings stay hidden: the lookup hands back what it was given.
/// </summary>
internal static class StringLookup
{
    public static string Get(string text, int key) => text;
}
