using System.Windows.Data;
using System;
using System.Globalization;
using System.Linq;
using Zenretia.SystemEx.Extensions;
using Zenretia.Geometrics;


namespace System.Windows.Data
{
    public class AngleValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if ((value == null))
            {
                return value;
            }
            var valueString = value as string;
            if ((valueString == null))
            {
                valueString = value.ToString();
            }
            if (string.IsNullOrWhiteSpace(preValueString))
            {
                if (UnitValueHelpers.TryGetAngle(valueString, out double valueNowAngle))
                {
                    return UnitValueHelpers.GetAngleUnitValueString(ref valueNowAngle);
                }
                return value;
            }
            if (UnitValueHelpers.TryGetAngle(valueString, out double valueNow))
            {
                if (UnitValueHelpers.TryGetAngle(preValueString, out double valuePre))
                {
                    if (valueNow != valuePre)
                    {
                        return UnitValueHelpers.GetAngleUnitValueString(ref valueNow);
                    }
                    if (preValueString.Length == 1)
                    {
                        return preValueString;
                    }
                    preValueString = preValueString.RemoveFirst('度');
                    if (string.IsNullOrWhiteSpace(preValueString))
                    {
                        return "°";
                    }
                    if (!preValueString.Contains('度'))
                    {
                        return preValueString;
                    }
                    if (preValueString.IndexOf('度') == 0)
                    {
                        return $"°{preValueString}";
                    }
                    return preValueString;
                }
            }
            return value;
        }
        public object ConvertBack(object value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string valuestring)
            {
                preValueString = valuestring;
            }
            else
            {
                valuestring = value.ToString()!;
            }
            if (!UnitValueHelpers.TryGetAngle(valuestring, out double angle))
            {
                if (valuestring.Contains("°"))
                {
                    return "-359.9";
                }
                if (valuestring.Contains("°"))
                {
                    return "360.0";
                }
                return valuestring;
            }
            else
            {
                return UnitValueHelpers.GetAngleUnitValueString(ref angle);
            }
        }
        string preValueString = "";
    }
}
