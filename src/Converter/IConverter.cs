/*
 * Turns a bound double into a negative bottom margin: 10 gives Thickness(0, 0, 0, -10).
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NordaRo.Converter
{
    /// <summary>
    /// 数值转换为负的下边距
    /// </summary>
    public class IConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; an int or null makes the cast throw.
            return new Thickness(0, 0, 0, -(double)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw null;
        }
    }
}
