using System;
using System.Windows.Data;
using System.Globalization;
using Zenretia.SystemEx.Extensions;

namespace System.Windows.Data
{
    public class BoolToOXConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? valueBool = value as bool?;
            if (!valueBool.GetValueOrDefault())
            {
                return "X";
            }
            return "O";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    public class BoolToVisibilityConverter : IValueConverter
    {

        public static BoolToVisibilityConverter Instance { get; } = new BoolToVisibilityConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Visible;
            }
            else
            {
                if (parameter == null || string.IsNullOrEmpty((string)parameter))
                {
                    parameter = "True";
                }
            }
            return value.Equals(((string)parameter).As<bool>()) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
