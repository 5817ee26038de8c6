using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons {
    public static ImageSource ShotImage {
        get {
            CadImageCache020 ??= IconFactory.BuildIcon( StringDecoder.GetString( "", 63185 ), EmbeddedArrayLoader.GetFlag( 1 ) != 0, EmbeddedArrayLoader.GetSize( 9 ), EmbeddedArrayLoader.GetSize( 10 ) );
            return CadImageCache020;
        }
    }

    public static ImageSource ExportImage {
        get {
            CadImageCache021 ??= IconFactory.BuildIcon( StringDecoder.GetString( "", 63244 ), EmbeddedArrayLoader.GetFlag( 1 ) != 0, EmbeddedArrayLoader.GetSize( 9 ), EmbeddedArrayLoader.GetSize( 10 ) );
            return CadImageCache021;
        }
    }
}
