using SkiaSharp;
using SkiaSharp.Views.WPF;
using System;
using System.Windows.Data;
using System.Windows.Media;


namespace System.Windows.Data
{
    /// <summary>
    /// SKColor[] と Index
    /// </summary>
    public class MaterialColorsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return null;
            }
            if (!(values[0] is int index))
            {
                return null;
            }
            if (!(values[1] is SKColor[] skColors))
            {
                return null;
            }
            if (index < 0 || skColors.Length == 0)
            {
                return null;
            }
            if (index >= skColors.Length)
            {
                index %= skColors.Length;
            }
            return new SolidColorBrush(skColors[index].ToColor());
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string skColorsString))
            {
                return new object[] { Binding.DoNothing };
            }
            if (!SKColor.TryParse(skColorsString, out SKColor mySKColor))
            {
                return new object[] { Binding.DoNothing };
            }
            if (!(parameter is SKColor[] skColors))
            {
                return new object[] { Binding.DoNothing };
            }
            return new object[] { System.Collections.Generic.EnumerableExtensions.FindIndex(skColors, (v) => v.Equals(mySKColor)) };
        }
    }
}
