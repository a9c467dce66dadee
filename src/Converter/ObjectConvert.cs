/*
 * Packs the values of a multi-binding into one object array and keeps the latest values in a
 * static field.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace NordaRo.Converter
{
    /// <summary>
    /// 多值绑定转换为对象数组
    /// </summary>
    public class ObjectConvert : IMultiValueConverter
    {
        /// <summary>
        /// Shared by all instances and overwritten on every conversion.
        /// </summary>
        public static object ConverterObject;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ConverterObject = values;
            // ToArray returns a new array, separate from the one stored above.
            return values.ToArray();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
