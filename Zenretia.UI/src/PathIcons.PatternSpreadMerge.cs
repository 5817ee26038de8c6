using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
   public static ImageSource PatternSpreadImage => CadImageCache114 ??= IconFactory.BuildIcon("F1M4,4 L4,16 5,16 5,5 16,5 16,4",true,9,10);
   
   public static ImageSource PatternMergeImage => CadImageCache115 ??= IconFactory.BuildIcon("F1M8.72217,12.6665 L8.72217,11.9915 5.75,11.9915 5.75,5.75 11.9746,5.75 11.9746,8.7333 12.6465,8.7333 12.6465,5.0418 5.0582,5.0418 5.0582,12.668",true,9,10);
}
