// Stand-in for SkiaSharp.Views.WPF's WPFExtensions: converts Skia values to WPF ones.
using System.Windows.Media;

namespace SkiaSharp.Views.WPF;

public static class WPFExtensions
{
    public static Color ToColor(this SKColor color) => Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
}
