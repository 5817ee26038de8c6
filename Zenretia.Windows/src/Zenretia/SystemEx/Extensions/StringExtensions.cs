using System.Globalization;

namespace Zenretia.SystemEx.Extensions;

public static class StringExtensions
{
    public static T As<T>(this string value) => (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);

    public static string RemoveFirst(this string value, char c)
    {
        var index = value.IndexOf(c);
        return index < 0 ? value : value.Remove(index, 1);
    }

    public static void ToConsole(this string value) => Console.WriteLine(value);
}
