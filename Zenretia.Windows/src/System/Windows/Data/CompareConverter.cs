using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace System.Windows.Data
{
    /// <summary>
    /// プロパティ値の等値比較結果をbool値にするためのコンバーター
    /// </summary>
    public class CompareConverter : IMultiValueConverter
    {
        /// <summary>
        /// 比較したい2つの値を bool値に変換するメソッド
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 2)
            {
                return Binding.DoNothing;
            }
            return object.Equals(values[0], values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
