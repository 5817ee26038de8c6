using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource RuleRegisterImage => field ??= PathIcon.Create(
			data: @"M602-200 400-400 602-602l57 57-145 145h386v-143h80v223H514l145 145-57 57Z",
			foreground: new SolidColorBrush(Color.FromRgb(0x02, 0x02, 0x02)),
			size: 18,
			includeBackground: false);
	}
}
