/// <summary>
/// Hidden strings stay hidden: the decoder hands back what it was given.
/// </summary>
internal static class StringDecoder
{
    public static string Decrypt(string text, int key) => text;

    public static string GetString(string text, int key) => text;
}
