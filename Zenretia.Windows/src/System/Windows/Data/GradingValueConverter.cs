using System;
using System.Windows.Data;
using System.Globalization;
using Zenretia.SystemEx.Extensions;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Windows.Classes;

namespace System.Windows.Data
{
    public class GradingValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            if (values.Length != 2)
            {
                return Binding.DoNothing;
            }

            if (values[0] == null)
            {
                return values[0];
            }

            double myValue;
            if (values[0] is double value)
            {
                myValue = value;
            }
            else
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
            return myValue.MMto(myUnit);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {

            if (!(value is string valueString))
            {
                return new object[] { Binding.DoNothing, Binding.DoNothing };
            }
            DisplayUnit displayUnit = (ZenretiaSettings.Default["windows_MainWindow_DisplayUnitCombobox_SelectedItem"] as DisplayUnit?).GetValueOrDefault();

            double? myNullableDouble = valueString.ToMM(displayUnit);
            if (myNullableDouble.HasValue)
            {
                if (valueString.Contains('-'))
                {
                    if (myNullableDouble == 0)
                    {
                        return new object[] { Binding.DoNothing, Binding.DoNothing };
                    }
                }
                return new object[] { myNullableDouble, Binding.DoNothing };
            }

            return new object[] { Binding.DoNothing, Binding.DoNothing };
        }
    }
}
