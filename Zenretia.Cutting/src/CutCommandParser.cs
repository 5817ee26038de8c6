using Zenretia.Cutting;

internal static class CutCommandParser
{
    internal static CutCmd ParseCommand(string x)
    {
        ArgumentNullException.ThrowIfNullOrWhiteSpace(x);

        char y = x[0];

        if (y == 'F' || y == 'G')
        {
            return CutCmd.RawRule(x[..1], x[1..]);
        }

        if (y != 'H')
        {
            return CutCmd.RawRule(x, null);
        }

        return CutCmd.SpecialPath(x);
    }

    internal static CutCmd ParseLegacy(string x)
    {
        return CutCmd.CreateLine(x);
    }

    internal static CutCmd ParseSizeCommand(string x)
    {
        int y = 0;
        if (x[y++] != 'H')
        {
            throw new ArgumentException(x);
        }

        int z = Index(x, ref y);
        if (x[y++] != 'I')
        {
            throw new ArgumentException(x);
        }

        int w = Index(x, ref y);

        return CutCmd.CreateMoveTo(z, w, y < x.Length ? x[y..] : null);
    }

    private static int Index(string x, ref int y)
    {
        int i = y;
        while (i < x.Length)
        {
            char c = x[i];

            if (char.IsNumber(c) || c == '-')
            {
                i++;
                continue;
            }

            break;
        }

        string segment = x[y..i];

        y = i;

        return int.Parse(segment);
    }
}
