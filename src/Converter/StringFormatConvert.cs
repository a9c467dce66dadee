using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NordaRo.Converter
{
    //格式化字符串，空格换行

    /// <summary>
    /// 格式化字符串，空格换行
    /// </summary>
    public class StringFormatConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only full-width spaces become CRLF line breaks; ordinary spaces stay. A null value
            // throws NullReferenceException.
            return value.ToString().Replace("　", "\r\n");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 电子书显示格式化
    /// </summary>
    public class FontToSizeConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int number;
            // Any value that parses as an int gives 28, for example "12". Anything else gives 20,
            // including null and "abc". The sizes are doubles, the type of a font size.
            return value != null && int.TryParse(value.ToString(), out number) ? 28.0 : 20.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
