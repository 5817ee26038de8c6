using System;
using System.Windows.Data;
using System.Globalization;
using Zenretia.Common;

namespace System.Windows.Data
{
    public class DoubleToUnitStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return Binding.DoNothing;
            }
            DisplayUnit myUnit;
            if (values[1] is DisplayUnit displayUnit)
            {
                myUnit = displayUnit;
            }
            else
            {
                return Binding.DoNothing;
            }
            if ((values[0] == null))
            {
                return $"{0} {myUnit.UnitString()}";
            }

            double myDouble;
            if (values[0] is double value)
            {
                myDouble = value;
            }
            else
            {
                return Binding.DoNothing;
            }
            return myDouble.MMto(myUnit) + " " + myUnit.UnitString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing, Binding.DoNothing };
        }
    }
}
