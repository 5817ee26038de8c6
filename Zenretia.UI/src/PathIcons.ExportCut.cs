using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Reactive.Linq;

namespace Zenretia.UI {
	public static partial class PathIcons {
		public static ImageSource ExportCutImage {
			get => CadImageCache300 ?? (CadImageCache300 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62486), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
		}
	}
}
