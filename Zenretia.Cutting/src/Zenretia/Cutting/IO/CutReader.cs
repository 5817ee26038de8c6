using System.Text;
using Zenretia.Cutting.Converters;
using Zenretia.IO;

namespace Zenretia.Cutting.IO;

/// <summary>
/// Parser for CUT text files.
/// </summary>
public class CutReader
{
    // Commands whose data continues on the following lines.
    const string LinkedCmd = "LINKED_CMD";
    const string MultiLineCmd = "MULTI_LINE_CMD";

    #region Reading

    /// <summary>
    /// Reads and parses a CUT text file from disk into a <see cref="CutRoot"/>.
    /// </summary>
    /// <param name="filePath">Path to the .cut file.</param>
    /// <param name="encoding">File encoding (e.g. <see cref="Encoding.GetEncoding(936)"/> for GB2312).</param>
    /// <returns>The parsed CNC command tree.</returns>
    public static CutRoot ReadFile(string filePath, Encoding encoding)
    {
        return Read(filePath.GetLinesFromFile(encoding).SelectMany(GetLines));
    }

    /// <summary>
    /// Parses CUT source text (one command per line) into a <see cref="CutRoot"/>.
    /// </summary>
    /// <param name="source">Source text containing CUT commands.</param>
    /// <returns>The parsed CNC command tree.</returns>
    public static CutRoot Read(string source)
    {
        return Read(GetLines(source).Where(x => !string.IsNullOrWhiteSpace(x)));
    }

    static CutRoot Read(IEnumerable<string> x)
    {
        return MakeGroup(
            ParseMoveBlocks(
                ParseItems(
                    ParseCommands(x.ToList())
                    .Where(y => y != null).ToList())
                .ToList())
            .ToList());
    }

    /// <summary>
    /// Builds a <see cref="CutRoot"/> from already parsed CUT commands.
    /// </summary>
    /// <param name="cmds">The parsed commands.</param>
    /// <returns>The parsed CNC command tree.</returns>
    public static CutRoot BuildRoot(IEnumerable<CutCmd> cmds)
    {
        return MakeGroup(
            ParseMoveBlocks(
                ParseItems(
                    cmds.Where(x => x != null).ToList())
                .ToList())
            .ToList());
    }

    static IEnumerable<string> GetLines(string x)
    {
        var start = 0;
        var i = 0;
        while (i < x.Length)
        {
            if (x[i++] != '\n')
            {
                continue;
            }

            yield return x.Substring(start, i - start - 1);
            start = i;
        }
        if (start < x.Length) yield return x.Substring(start);
    }

    static IEnumerable<CutCmd> ParseCommands(IList<string> source)
    {
        for (var i = 0; i < source.Count; i++)
        {
            var cmd = source[i].ToCmd();
            if (cmd == null)
            {
                continue;
            }

            yield return cmd;

            if (cmd.Cmd.Equals(LinkedCmd))
            {
                yield return source[++i].ToArgCmd();
            }
            else if (cmd.Cmd.Equals(MultiLineCmd) && !cmd.IsShortForm())
            {
                yield return source[++i].ToExtraCmd();
                yield return source[++i].ToArgCmd();
            }
            else if (cmd.Cmd.Equals(MultiLineCmd) && cmd.IsShortForm())
            {
                yield return source[++i].ToArgCmd();
            }
        }
    }

    static IEnumerable<CutItem> ParseItems(IList<CutCmd> x)
    {
        for (var i = 0; i < x.Count; i++)
        {
            var y = x[i];

            if (y.Cmd.Equals(LinkedCmd))
            {
                yield return y.CombineTo(x[++i]);
                continue;
            }

            if (y.Cmd.Equals(MultiLineCmd) && !y.IsShortForm())
            {
                var a = x[++i];
                var b = x[++i];
                yield return y.CombineTo(a, b);
                continue;
            }

            if (y.Cmd.Equals(MultiLineCmd) && y.IsShortForm())
            {
                yield return new CutKK(y, x[++i]);
                continue;
            }

            if (y.IsLabelType())
            {
                yield return new CutLabelBlock(y);
                continue;
            }

            if (y.IsTriangle())
            {
                var knife = new CutKnifeBlock([y]);
                while (i + 1 < x.Count && IsKnifeCandidate(knife, x[i + 1]))
                {
                    knife.Cmds.Add(x[++i]);
                }

                yield return knife;
                continue;
            }

            if (y.IsMoveType() || y.IsCmdType())
            {
                var move = new CutMoveBlock([y]);
                while (i + 1 < x.Count && IsMoveCandidate(move, x[i + 1]))
                {
                    move.Cmds.Add(x[++i]);
                }

                yield return move;
                continue;
            }

            yield return y;
        }
    }

    static IEnumerable<CutItem> ParseMoveBlocks(IList<CutItem> x)
    {
        for (var i = 0; i < x.Count; i++)
        {
            var z = x[i];

            if (i + 1 < x.Count && z is CutMoveBlock m && x[i + 1] is CutKnifeBlock k && m.IsCmdEnd())
            {
                k.Cmds.InsertRange(0, m.Cmds);
                yield return k;
                i++;
                continue;
            }

            if (i + 1 < x.Count && z is CutMoveBlock n && x[i + 1] is CutDrillBlock d && !n.IsCmdEnd())
            {
                d.Cmds.InsertRange(0, n.Cmds);
                yield return d;
                i++;
                continue;
            }

            if (i + 2 < x.Count && z is CutMoveBlock s && x[i + 1] is CutLabelBlock l && x[i + 2] is CutMoveBlock e && !s.IsCmdEnd() && e.Count == 1)
            {
                l.Cmds.InsertRange(0, s.Cmds);
                l.Cmds.AddRange(e.Cmds);
                yield return l;
                i += 2;
                continue;
            }

            yield return z;
        }
    }

    /// <summary>
    /// Groups flat <see cref="CutItem"/> sequences into <see cref="CutGroup"/> blocks.
    /// </summary>
    public static CutRoot MakeGroup(IList<CutItem> items)
    {
        var root = new CutRoot();
        CutGroup group = root;

        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];
            switch (item)
            {
                case CutCmd u:
                    if (u.IsGroupCmd())
                    {
                        group = new CutPiece(item.GetValue());
                        root.Items.Add(group);
                        continue;
                    }

                    if (u.Cmd.Equals("ST"))
                    {
                        group = root;
                        root.Items.Add(item);
                        continue;
                    }

                    break;
                case CutMoveBlock z:
                    if (i + 1 < items.Count && items[i + 1] is CutCmd v && v.IsGroupCmd() && !z.IsCmdEnd())
                    {
                        group = new CutPiece(new CutItem[] { z, v }.Combine());
                        root.Items.Add(group);
                        i++;
                        continue;
                    }

                    if (i + 1 == items.Count || items[i + 1] is CutCmd y && y.Cmd.Equals("ST"))
                    {
                        group = root;
                        root.Items.Add(item);
                        continue;
                    }

                    break;
            }

            group.Items.Add(item);
        }

        return root;
    }

    #endregion Reading

    #region Helper

    internal static bool IsKnifeCandidate(CutKnifeBlock x, CutCmd y)
    {
        switch (y.IsMoveType())
        {
            case true:
                return false;
        }

        switch (y.IsCmdType())
        {
            case true:
                return false;
        }

        switch (y.IsKnifeType())
        {
            case true:
                return false;
        }

        return true;
    }

    internal static bool IsMoveCandidate(CutMoveBlock x, CutCmd y)
    {
        switch (y.IsTriangle())
        {
            case true:
                return false;
        }

        switch (y.Cmd.Equals("/CHK"))
        {
            case true:
                return x.Cmds.All(z => z.Cmd.StartsWith("/CHK"));
        }

        switch (y.Cmd.Equals("/CHL"))
        {
            case true:
                return x.Cmds.All(z => z.Cmd.StartsWith("/CHL"));
        }

        switch (y.IsDrillType())
        {
            case true:
                return true;
        }

        return false;
    }

    #endregion Helper
}
