using System.Text;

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
            Encoding encoding = CutDocument.DetectEncoding(filePath);
            string text = encoding != null ? CutDocument.ReadFileText(filePath, encoding) : CutDocument.ReadFileText(filePath);
            CutRoot cutRoot = CutLanguage.Parse(text);
            CutDocument doc = new CutDocument();
            doc.Root = cutRoot;
            doc.FilePath = filePath;
            doc.Encoding = encoding;
            doc.Cache = CutCache.Build(cutRoot);
            doc.Cache.RebuildReferences();
            return doc;
        }

        private CutDocument()
        {
        }
    }
}
