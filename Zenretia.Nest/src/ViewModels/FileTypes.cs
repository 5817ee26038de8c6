using Zenretia.IO;
using static Zenretia.IO.StandardMediaType;
using static Zenretia.IO.WildcardFilters;

namespace Zenretia.Nest.ViewModels;

public class FileTypes
{
    private static readonly FileType _zenretiaNest = new()
    {
        Name = Localization.排料文件,
        Extensions = [NestFile],
        ContentTypes = [StandardMediaType.ZenretiaNest],
        CanOpen = true,
        CanSave = true
    };
    private static readonly FileType _zenretiaCAD = new()
    {
        Name = Localization.图形文件,
        Extensions = [CADFile],
        ContentTypes = [StandardMediaType.ZenretiaCAD],
        CanImport = true
    };
    private static readonly FileType _dxf = new()
    {
        Name = Localization.DxfReverse格式,
        Extensions = [Localization.Dxf文件1, Localization.Dxf文件2],
        ContentTypes = [StandardMediaType.Dxf],
        CanImport = true
    };
    private static readonly FileType _hpgl = new()
    {
        Name = Localization.HpglReverse格式,
        Extensions = [".hpgl", ".plt", ".hp", ".ah", ".hgl"],
        ContentTypes = [Hp],
        CanExport = true
    };
    private static readonly FileType _cut = new()
    {
        Name = Localization.SaiCutReverse格式,
        Extensions = [Localization.Cut文件],
        ContentTypes = [StandardMediaType.Cut],
        CanExport = true
    };
    private static readonly FileType _pdf = new()
    {
        Name = Localization.PdfReverse格式,
        Extensions = [Localization.Pdf文件],
        ContentTypes = [StandardMediaType.Pdf]
    };
    private static readonly FileType _svg = new()
    {
        Name = Localization.SvgReverse格式,
        Extensions = [Localization.Svg文件],
        ContentTypes = [StandardMediaType.Svg]
    };
    private static readonly FileType _tiff = new()
    {
        Name = Localization.TiffReverse格式,
        Extensions = [Localization.Tiff文件, Localization.Tif文件],
        ContentTypes = [StandardMediaType.Tiff]
    };

    public const string Text = ".txt";

    public const string TextExtension = "Text file";

    public static FileType ZenretiaNest => _zenretiaNest;

    public static FileType ZenretiaCAD => _zenretiaCAD;

    public static FileType Dxf => _dxf;

    public static FileType Hpgl => _hpgl;

    public static FileType Cut => _cut;

    public static FileType Pdf => _pdf;

    public static FileType Svg => _svg;

    public static FileType Tiff => _tiff;

    public static FileType[] All { get; private set; } =
    [
        _zenretiaNest,
        _zenretiaCAD,
        _dxf,
        _hpgl,
        _cut,
        _pdf,
        _svg,
        _tiff
    ];

    public static FileType[] Open { get; private set; } = All.Where(i => i.CanOpen).ToArray();

    public static FileType[] Save { get; } = All.Where(i => i.CanSave).ToArray();

    public static FileType[] Import { get; private set; } = All.Where(i => i.CanImport).ToArray();

    public static FileType[] Export { get; private set; } = All.Where(i => i.CanExport).ToArray();
}
