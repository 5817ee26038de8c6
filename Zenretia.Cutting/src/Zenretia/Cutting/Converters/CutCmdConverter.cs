namespace Zenretia.Cutting.Converters;

/// <summary>
/// Turns the lines of a cut file into commands.
/// </summary>
public static class CutCmdConverter
{
    /// <summary>
    /// A command line; null for a blank line.
    /// </summary>
    public static CutCmd? ToCmd(this string line) => CutCmd.Parse(line);

    /// <summary>
    /// A line that is the text of the command before it.
    /// </summary>
    public static CutCmd ToArgCmd(this string line) => CutCmd.CreateLabel(line.Trim().TrimEnd(';'));

    /// <summary>
    /// A line that holds the position of the command before it.
    /// </summary>
    public static CutCmd ToExtraCmd(this string line) => CutCmd.Parse(line) ?? CutCmd.CreateLabel(string.Empty);

    /// <summary>
    /// The items as the items they stand for, blocks as their commands.
    /// </summary>
    public static CutItem[] Combine(this CutItem[] items) => [.. items.SelectMany(x => x.GetValue())];
}
