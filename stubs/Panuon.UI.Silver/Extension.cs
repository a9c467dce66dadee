// Stand-in for Panuon.UI.Silver's Extension class (package not served here): only the members NordaRo uses.
using System.Windows.Media;

namespace Panuon.UI.Silver
{
    public static class Extension
    {
        /// <summary>Parses "#AARRGGBB" or "#RRGGBB".</summary>
        public static Color ToColor(this string hex)
        {
            return (Color)ColorConverter.ConvertFromString(hex);
        }

        public static SolidColorBrush ToBrush(this Color color)
        {
            return new SolidColorBrush(color);
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
