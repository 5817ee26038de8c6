using System.Security;

namespace Zenretia.UI;

internal static class StringXamlExtensions
{
    /// <summary>The text with the characters that markup reserves (&lt; &gt; &amp; &quot; &apos;) escaped.</summary>
    public static string EscapeForXaml(this string text) => SecurityElement.Escape(text);
}
