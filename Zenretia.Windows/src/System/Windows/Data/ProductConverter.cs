using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace System.Windows.Data
{


    public class ProductConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return Binding.DoNothing;
            }
            string value0 = values[0] as string;
            string value1 = values[1] as string;
            if(value0 == null || value1 == null)
            {
                return Binding.DoNothing;
            }
            if (string.IsNullOrWhiteSpace(value1))
            {
                return value0;
            }
            return $"{value0} ({value1})";
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
