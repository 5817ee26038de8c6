using System.Text;

namespace Zenretia.IO;

public static class FileLineExtensions
{
    /// <summary>
    /// The lines of a text file, each with its line feed.
    /// </summary>
    public static IEnumerable<string> GetLinesFromFile(this string filePath, Encoding encoding) =>
        File.ReadLines(filePath, encoding).Select(x => x + "\n");
}
