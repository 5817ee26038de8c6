namespace Zenretia.UI
{
	/// <summary>
	/// Represents a helper for 'Path' icons.
	/// </summary>
	public static partial class PathIcons
	{
		/// <summary>
		/// Gets the 'GlobalPointMove' image.
		/// </summary>
		public static global::System.Windows.Media.ImageSource GlobalPointMoveImage
		{
			get
			{
				global::System.Windows.Media.ImageSource? s;

				s = PathIcons.CadImageCache209;
				if (((object?)s is null ? 1 : 0) != 0)
				{
					s = global::Zenretia.Windows.WindowsEx.XamlCompile<global::System.Windows.Media.ImageSource>(@"<DrawingImage xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
    <DrawingImage.Drawing>
        <DrawingGroup ClipGeometry=""M0,0 V32 H32 V0 H0 Z"">
            <GeometryDrawing Brush=""#FFF48023"" Geometry=""M29.3906,18 H27 C20.9249,18 16,22.9249 16,29 V31.3906 C16,31.7282 15.7282,32 15.3906,32 H14.6094 C14.2718,32 14,31.7282 14,31.3906 V29 C14,22.9249 9.0751,18 3,18 H0.6094 C0.2718,18 0,17.7282 0,17.3906 V16.6094 C0,16.2718 0.2718,16 0.6094,16 H3 C9.0751,16 14,11.0751 14,5 V2.6094 C14,2.2718 14.2718,2 14.6094,2 H15.3906 C15.7282,2 16,2.2718 16,2.6094 V5 C16,11.0751 20.9249,16 27,16 H29.3906 C29.7282,16 30,16.2718 30,16.6094 V17.3906 C30,17.7282 29.7282,18 29.3906,18 Z"">
                <GeometryDrawing.Pen>
                    <Pen DashStyle=""{x:Null}"" StartLineCap=""Round""/>
                </GeometryDrawing.Pen>
            </GeometryDrawing>
        </DrawingGroup>
    </DrawingImage.Drawing>
</DrawingImage>");
					PathIcons.CadImageCache209 = s;
				}
				return s;
			}
		}

		/// <summary>
		/// Gets the 'Test' image.
		/// </summary>
		public static global::System.Windows.Media.ImageSource TestImage
		{
			get
			{
				global::System.Windows.Media.ImageSource? s;

				s = PathIcons.CadImageCache210;
				if (((object?)s is null ? 1 : 0) != 0)
				{
					s = global::Zenretia.Windows.WindowsEx.XamlCompile<global::System.Windows.Media.ImageSource>(@"<DrawingImage xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
    <DrawingImage.Drawing>
        <DrawingGroup ClipGeometry=""M0,0 V32 H32 V0 H0 Z"">
            <GeometryDrawing Brush=""#FFF48023"" Geometry=""m 94.086317,530.68432 -0.0192,-0.008"" FillRule=""NonZero"" ClipGeometry=""F1M0,0L32,0 32,32 0,32 0,0"">
                <GeometryDrawing.Pen>
                    <Pen Brush=""#FFF48023"" DashStyle=""{x:Null}"" StartLineCap=""Round"" Thickness=""5""/>
                </GeometryDrawing.Pen>
            </GeometryDrawing>
        </DrawingGroup>
    </DrawingImage.Drawing>
</DrawingImage>");
					PathIcons.CadImageCache210 = s;
				}
				return s;
			}
		}

		/// <summary>
		/// Gets the 'Test2' image.
		/// </summary>
		public static global::System.Windows.Media.ImageSource TestImage2 => PathIcons.CadImageCache211 ?? (PathIcons.CadImageCache211 = global::Zenretia.Windows.WindowsEx.XamlCompile<global::System.Windows.Media.ImageSource>(@"<DrawingImage xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
    <DrawingImage.Drawing>
        <DrawingGroup ClipGeometry=""M0,0 V32 H32 V0 H0 Z"">
            <GeometryDrawing Brush=""#FFF48023"" Geometry=""M29.3906,18 H27 C20.9249,18 16,22.9249 16,29 V31.3906 C16,31.7282 15.7282,32 15.3906,32 H14.6094 C14.2718,32 14,31.7282 14,31.3906 V29 C14,22.9249 9.0751,18 3,18 H0.6094 C0.2718,18 0,17.7282 0,17.3906 V16.6094 C0,16.2718 0.2718,16 0.6094,16 H3 C9.0751,16 14,11.0751 14,5 V2.6094 C14,2.2718 14.2718,2 14.6094,2 H15.3906 C15.7282,2 16,2.2718 16,2.6094 V5 C16,11.0751 20.9249,16 27,16 H29.3906 C29.7282,16 30,16.2718 30,16.6094 V17.3906 C30,17.7282 29.7282,18 29.3906,18 Z"" FillRule=""NonZero"" ClipGeometry=""F1M0,0L32,0 32,32 0,32 0,0"">
                <GeometryDrawing.Pen>
                    <Pen Brush=""#FF000000"" DashStyle=""{x:Null}"" StartLineCap=""Round"" Thickness=""4"" MiterLimit=""6.75""/>
                </GeometryDrawing.Pen>
            </GeometryDrawing>
        </DrawingGroup>
    </DrawingImage.Drawing>
</DrawingImage>"));
	}
}
