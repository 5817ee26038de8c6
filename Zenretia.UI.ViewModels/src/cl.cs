// Stand-in for the hidden stream filter that EmbeddedTables reads its tables through. The resource is not in the
// repository and nothing is decoded: the stream is handed back as it was given.
using System.IO;

internal static class cl
{
    internal static Stream ahq(Stream stream) => stream;
}
