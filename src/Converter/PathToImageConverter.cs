/*
 * Loads an image from an absolute path or URI string, decoded at a reduced width.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace NordaRo.Converter
{  
    /// <summary>
    ///将图片物理路径转换为图片文件
    /// </summary>
    //Uri转BitmapImage的转换器
    public sealed class PathToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)  // 用来解决数据绑定的时候的验证错误
                return null;

            string strUrl = (string)value;
            BitmapImage bm = new BitmapImage();
            bm.BeginInit();
            // OnLoad reads the whole file during EndInit, so the file is not held open.
            bm.CacheOption = BitmapCacheOption.OnLoad;
            // A relative path throws UriFormatException, because UriKind.Absolute is required.
            bm.UriSource = new Uri(strUrl, UriKind.Absolute);
            // The parameter sets the decode width in pixels, 100 by default; height scales to keep
            // the aspect ratio.
            bm.DecodePixelWidth = parameter != null ? int.Parse(parameter.ToString()) : 100;
            bm.EndInit();
            return bm;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
