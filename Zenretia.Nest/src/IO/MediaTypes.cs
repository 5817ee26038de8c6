namespace Zenretia.IO
{
    /// <summary>The content types of the files that the program opens, imports and writes.</summary>
    public static class StandardMediaType
    {
        public const string ZenretiaNest = "application/x-zenretia-nest";
        public const string ZenretiaCAD = "application/x-zenretia-cad";
        public const string Dxf = "image/vnd.dxf";
        public const string Cut = "application/x-cut";
        public const string Pdf = "application/pdf";
        public const string Svg = "image/svg+xml";
        public const string Tiff = "image/tiff";
    }

    /// <summary>The extensions of the program's own files, and the content type of an HPGL plot.</summary>
    public static class WildcardFilters
    {
        /// <summary>A marker file: the zip archive that the marker reader opens.</summary>
        public const string NestFile = ".zip";
        /// <summary>A design file (see the design builder).</summary>
        public const string CADFile = ".zenretia";
        public const string Hp = "application/vnd.hp-hpgl";
    }
}
