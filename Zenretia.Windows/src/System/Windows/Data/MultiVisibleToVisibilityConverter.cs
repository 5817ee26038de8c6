using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace System.Windows.Data
{


    /// <summary>
    /// Visible と Visible
    /// </summary>
    public class MultiVisibleToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return Binding.DoNothing;
            }
            Visibility value0 = (values[0] as Visibility?) ?? Visibility.Collapsed;
            Visibility value1 = (values[1] as Visibility?) ?? Visibility.Collapsed;
            if (value0 == value1)
            {
                return value0;
            }
            return Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
