using System;
using System.Windows.Data;

namespace System.Windows.Data
{
    public class BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool valueBool)
            {
            }
            else
            {
                return Binding.DoNothing;
            }

            if (bool.TryParse(parameter is null ? null : parameter.ToString(), out var parameterBool))
            {
            }
            else
            {
                return Binding.DoNothing;
            }

            return valueBool == parameterBool;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
