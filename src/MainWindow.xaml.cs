/*
 * Main window of the app: menu radio buttons open pages as tabs in TabControl, reusing any tab
 * whose header matches, and two menu tags run an update check or a restart instead. The window
 * exposes itself through the static Instance so other pages can reach its TabControl and picture
 * controls, and the static RepeatList records the headers of opened tabs. Closing it shuts down
 * the whole application.
 */
using NordaRo.PageUIForMeun;
using Panuon.UI.Silver;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPF_GF;

namespace NordaRo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑：左侧菜单，右侧以选项卡打开各页面
    /// </summary>
    public partial class MainWindow : WindowX
    {
        public static MainWindow Instance { get; set; }
        /// <summary>
        /// 已打开选项卡的标题
        /// </summary>
        public static List<string> RepeatList { get; set; } = new List<string>();

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;
            // Also registered as the application's main window, which the pages use as the owner
            // of their dialogs.
            Application.Current.MainWindow = this;
            DataContext = new ViewModel.MainWindow_ViewModel();
        }

        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            RadioButton menu = (RadioButton)sender;
            // The Tag picks the action and the button's Content becomes the tab header, so two
            // items with the same text would share one tab.
            switch (menu.Tag.ToString())
            {
                case "SBSB": OpenPage(menu.Content.ToString(), () => new SBSB()); break;
                case "SBCX": OpenPage(menu.Content.ToString(), () => new SBCX()); break;
                case "SBJC": OpenPage(menu.Content.ToString(), () => new SBJC()); break;
                case "SBJC_Report": OpenPage(menu.Content.ToString(), () => new SBJC_Report()); break;
                case "CXLS": OpenPage(menu.Content.ToString(), () => new CXLS()); break;
                case "Log": OpenPage(menu.Content.ToString(), () => new Log()); break;
                case "CheckUpdate":
                    menu.IsChecked = false;
                    QRUI.QR_1.CheckUpdate();
                    break;
                case "LogOut":
                    Public_Class.Restart();
                    break;
            }
        }

        /// <summary>
        /// 打开页面：已打开的选项卡再次选中，否则新建一个
        /// </summary>
        public void OpenPage(string header, System.Func<UIElement> page)
        {
            // Clicking an open page again finds its tab by header and only selects it; page() runs
            // only when no tab matches, so no second instance is built.
            TabItem open = TabControl.Items.OfType<TabItem>().FirstOrDefault(v => v.Header.ToString() == header);
            if (open == null)
            {
                open = new TabItem { Header = header, Content = page() };
                TabControl.Items.Add(open);
                if (!RepeatList.Contains(header))
                    RepeatList.Add(header);
            }
            open.IsSelected = true;
        }

        private void ShowImg_Changed(object sender, RoutedEventArgs e)
        {
            TradeMarkImg.Visibility = ShowImg.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
