namespace Zenretia.Nest
{
    /// <summary>The separators of a file dialog's filter.</summary>
    public static class FileSystem
    {
        public const string ExtensionSeparator = "|";
        public const string Semicolon = ";";
        public const string PathWildcard = "*";
        public const string DieLine = "|";
        public const string FileDialogFilterSeparator = "|";
    }

    /// <summary>The names of the file types in the file dialogs, and their extensions.</summary>
    public static class Localization
    {
        public const string 排料文件 = "Marker file";
        public const string 图形文件 = "Design file";
        public const string DxfReverse格式 = "DXF (AAMA/ASTM)";
        public const string Dxf文件1 = ".dxf";
        public const string Dxf文件2 = ".zenretia";
        public const string HpglReverse格式 = "HP-GL";
        public const string SaiCutReverse格式 = "Cut file";
        public const string Cut文件 = ".cut";
        public const string PdfReverse格式 = "PDF";
        public const string Pdf文件 = ".pdf";
        public const string SvgReverse格式 = "SVG";
        public const string Svg文件 = ".svg";
        public const string TiffReverse格式 = "TIFF";
        public const string Tiff文件 = ".tiff";
        public const string Tif文件 = ".tif";
        public const string 所有支持的文件 = "All supported files";
        public const string 所有文件 = "All files|*.*";
        public const string 图形选项 = "Display";
    }
}
