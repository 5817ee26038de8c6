// Stand-in for the Shared library's ImageProvider: the setting for how images adapt to the theme.
namespace ActiproSoftware.Windows.Media;

public enum ImageChromaticAdaptationMode
{
    Always,
    DarkThemes,
}

public class ImageProvider
{
    public static ImageProvider Default { get; } = new();

    public ImageChromaticAdaptationMode ChromaticAdaptationMode { get; set; }
}
