using System.Windows.Controls;

namespace NordaRo.Class
{
    class JudgeControClass
    {
        /// <summary>
        /// 判断ScrollViewer是否滚动到底部
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsVerticalScrollBarAtButtom(ScrollViewer s)
        {
            double verticalOffset = s.VerticalOffset;
            double viewportHeight = s.ViewportHeight;
            double extentHeight = s.ExtentHeight;
            bool bottom;
            if (verticalOffset != 0)
            {
                // Fractional layout values can miss the bottom by a tiny amount, so less than a
                // pixel short counts as the bottom.
                if (extentHeight - (verticalOffset + viewportHeight) < 1)
                {
                    bottom = true;
                }
                else
                {
                    bottom = false;
                }
            }
            else
            {
                bottom = false;
            }
            if (s.VerticalScrollBarVisibility ==
            System.Windows.Controls.ScrollBarVisibility.Disabled ||
            s.VerticalScrollBarVisibility ==
            System.Windows.Controls.ScrollBarVisibility.Hidden)
            {
                bottom = true;
            }
            return bottom;
        }
    }
}
