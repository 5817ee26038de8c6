namespace System.Windows.Media;

public static class ColorExtensions
{
  public static int ToArgbInt(this Color color) {
    return color.A << 24 | color.R << 16 | color.G << 8 | color.B;
  }

  public static Color ToMediaColor(this int argb) {
    return Color.FromArgb((byte)((argb >> 24) & 0xFF), (byte)((argb >> 16) & 0xFF), (byte)((argb >> 8) & 0xFF), (byte)(argb & 0xFF));
  }
}
