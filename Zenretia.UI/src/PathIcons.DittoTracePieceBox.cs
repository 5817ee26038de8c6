using System.Windows.Media;

using Zenretia.Windows.Resources;

namespace Zenretia.UI;

public static partial class PathIcons {
	public static ImageSource DittoTraceImage => CadImageCache263 ??= new ImageCreator() {
		FillColorKey = "CategoryKnitColor",
		PathGeometryData = Paths.DittoTrace
	}.FrozenFullImage;

	public static ImageSource DittoApplyImage => CadImageCache264 ??= new ImageCreator() {
		FillColorKey = "CategoryKnitColor",
		PathGeometryData = Paths.DittoApply
	}.FrozenFullImage;

	public static ImageSource PieceBoxTopImage => CadImageCache265 ??= new ImageCreator() {
		FillColorKey = "CategoryXferColor",
		PathGeometryData = Paths.PieceBoxTop
	}.FrozenFullImage;

	public static ImageSource PieceBoxBottomImage => CadImageCache266 ??= new ImageCreator() {
		FillColorKey = "CategoryXferColor",
		PathGeometryData = Paths.PieceBoxBottom
	}.FrozenFullImage;

	public static ImageSource PieceBoxUpImage => CadImageCache267 ??= new ImageCreator() {
		FillColorKey = "CategoryXferColor",
		PathGeometryData = Paths.PieceBoxUp
	}.FrozenFullImage;
}
