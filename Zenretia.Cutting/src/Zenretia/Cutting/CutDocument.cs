/*
 * Builds a document from a file by detecting its text encoding, reading and parsing the text into
 * a root, then building a cache over that root; the private constructor leaves Load as the only
 * way to create one.
 */
using System.Text;
using Zenretia.Cutting.IO;

namespace Zenretia.Cutting
{
    public partial class CutDocument
    {
        public CutRoot Root { get; private set; }
        public string FilePath { get; set; }
        public Encoding Encoding { get; private set; }
        public CutCache Cache { get; private set; }

        public static CutDocument Load(string filePath)
        {
            Encoding encoding = CutFileEncoding.DetectEncoding(filePath);
            // When detection returns null, the file is read with File.ReadAllText's default
            // decoding, and the Encoding property stays null.
            string text = encoding != null ? File.ReadAllText(filePath, encoding) : File.ReadAllText(filePath);
            CutRoot cutRoot = CutReader.Read(text);
            CutDocument doc = new CutDocument();
            doc.Root = cutRoot;
            doc.FilePath = filePath;
            doc.Encoding = encoding;
            doc.Cache = new CutCache(cutRoot);
            // The cache is built before Load returns, so callers get it ready to use.
            doc.Cache.Build();
            return doc;
        }

        private CutDocument()
        {
        }
    }
}
