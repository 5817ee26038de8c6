/*
 * Provides three icon images as static properties, each built by IconFactory.BuildIcon on first
 * read, stored in its own cache field and returned from that field on later reads.
 */
namespace Zenretia.UI;

using System.Windows;
using System.Windows.Media;

public static partial class PathIcons
{
    /// <summary>
    /// The build runs again only while the cache field is null; all three properties pass the same
    /// flag and size arguments and differ only in the string key.
    /// </summary>
    public static ImageSource SaveAsImage
        => CadImageCache011 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 62989), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
    public static ImageSource ImportImage
        => CadImageCache012 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 62323), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
    public static ImageSource ImportDXFImage
        => CadImageCache013 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 57650), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
}
