namespace System.IO;

public static class StreamExtention
{
    public static byte[]? Peek(this Stream stream, int len)
    {
        if (stream.Length - stream.Position < len)
        {
            return null;
        }

        var buffer = new byte[len];
        stream.ReadExactly(buffer, 0, len);
        stream.Seek(-len, SeekOrigin.Current);
        return buffer;
    }
}
