/*
 * Login log page; the constructor only loads its XAML and adds no logic.
 */
using System.Windows.Controls;

namespace NordaRo.PageUIForMeun
{
    /// <summary>
    /// Log.xaml 的交互逻辑：登录日志
    /// </summary>
    public partial class Log : UserControl
    {
        public Log()
        {
            InitializeComponent();
        }
    }
}
