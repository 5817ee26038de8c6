namespace Zenretia.UI;

using System.Windows.Markup;
using System.Windows.Media;

public static partial class PathIcons
{
    public static ImageSource DesignLibrarySortImage
    {
      get
      {
        ImageSource? result = CadImageCache279;
        if (result == null)
        {
            result = WpfEx.DrawingImageFromXaml(@"
<DrawingImage xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"">
	<DrawingImage.Drawing>
		<GeometryDrawing Brush=""{DynamicResource {x:Static designer:IuSuIcons.FontBrushKey}}"" Geometry=""F1M8,9.6L12,9.6 12,11.2 8,11.2 8,9.6z M7,6.4L12,6.4 12,8.0 7,8.0 7,6.4z M6,3.2L12,3.2 12,4.8 6,4.8 6,3.2z M5,0L12,0 12,1.6 5,1.6 5,0z M4.0,6.4L3.0,6.4 3.0,7.9 1.0,5.3 3.0,2.8 3.0,4.4 4.0,4.4 4.0,6.4z"" />
	</DrawingImage.Drawing>
</DrawingImage>
", includeRuntimeResources: true);
            CadImageCache279 = result;
        }
        return result;
      }
    }
}
