using System.Runtime.CompilerServices;
using System.Text;
using UtfUnknown;

namespace Zenretia.Cutting.IO;

public class CutFileEncoding
{
    static CutFileEncoding()
    {
        EncodingProvider provider = CodePagesEncodingProvider.Instance;
        Encoding.RegisterProvider(provider);
    }

    public static Encoding? DetectEncoding(string filePath)
    {
        byte[] source = File.ReadAllBytes(filePath);

        if (source is null || source.Length == 0)
        {
            return null;
        }

        if (MatchUTF8(source))
        {
            return Encoding.UTF8;
        }

        Encoding[] encodings = [Encoding.GetEncoding("iso8859-1")];

        foreach (Encoding encoding in encodings)
        {
            if (MatchEncoding(source, encoding))
            {
                return encoding;
            }
        }

        using IEnumerator<DetectionDetail> enumerator = CharsetDetector.DetectFromBytes(source).Details.GetEnumerator();

        while (enumerator.MoveNext())
        {
            DetectionDetail detail = enumerator.Current;

            if (detail.Encoding is not null)
            {
                Encoding detectionDetail = detail.Encoding;

                if (MatchEncoding(source, detectionDetail))
                {
                    return detectionDetail;
                }
            }
        }

        return null;
    }

    public static bool MatchUTF8(byte[] source)
    {
        string test = Encoding.UTF8.GetString(source);

        if (test.Contains('\uFFFD'))
        {
            return false;
        }

        foreach (char character in test)
        {
            if (!char.IsWhiteSpace(character) && char.IsSurrogate(character))
            {
                return false;
            }
        }

        return true;
    }

    public static bool MatchEncoding(byte[] source, Encoding encoding)
    {
        string test = encoding.GetString(source);

        if (!encoding.GetBytes(test).SequenceEqual(source))
        {
            return false;
        }

        foreach (char character in test)
        {
            if (!char.IsWhiteSpace(character) && char.IsSurrogate(character))
            {
                return false;
            }
        }

        return true;
    }

    public static byte[] ReadTestArray(string filePath)
    {
        byte[] source = File.ReadAllBytes(filePath);
        using MemoryStream output = new();
        byte[] pattern = Encoding.UTF8.GetBytes("\\usepackage");
        byte[] terminator = Encoding.UTF8.GetBytes("]");

        int start = 0, align, end = 0;

        while (start < source.Length - pattern.Length)
        {
            start = FindByteArray(source, start, pattern);

            if (start == -1)
            {
                break;
            }

            start += pattern.Length;
            end = FindByteArray(source, start + 1, terminator);

            if (end == -1)
            {
                break;
            }

            align = end - start;
            output.Write(source, start, align);
            start = end + terminator.Length;
        }

        return output.ToArray();
    }

    public static int FindByteArray(byte[] source, int startIndex, byte[] pattern)
    {
        if (source is null || pattern is null || source.Length == 0 || pattern.Length == 0)
        {
            return -1;
        }

        if (startIndex < 0 || startIndex > source.Length - pattern.Length)
        {
            return -1;
        }

        for (int index = startIndex; index <= source.Length - pattern.Length; index++)
        {
            bool state_a = true;

            for (int idx = 0; idx < pattern.Length; idx++)
            {
                if (source[index + idx] != pattern[idx])
                {
                    state_a = false;
                    break;
                }
            }

            if (state_a)
            {
                return index;
            }
        }

        return -1;
    }

    public static bool HasInvalidChar(string test)
    {
        if (test.Contains('\uFFFD'))
        {
            return true;
        }

        foreach (char character in test)
        {
            if (!char.IsWhiteSpace(character)
                && char.GetUnicodeCategory(character) != System.Globalization.UnicodeCategory.PrivateUse
                && !char.IsPunctuation(character)
                && char.IsSurrogate(character))
            {
                return true;
            }
        }

        byte[] source = Encoding.UTF8.GetBytes(test);
        string roundTrip = Encoding.UTF8.GetString(source);

        if (test != roundTrip)
        {
            return true;
        }

        byte[] encodePoint = Encoding.UTF8.GetBytes(roundTrip);

        if (!source.SequenceEqual(encodePoint))
        {
            return true;
        }

        return false;
    }
}
