/*
 * Recognition result page for the image search: its buttons reopen the shared image dialog, open
 * dialogs for the text labels and the graphic elements, and run the search. Search_Click needs at
 * least one checked goods class. It builds the result view model off the UI thread behind a mask
 * and a pending box. Only when there are results does it replace any existing result tab and show
 * the searched image in the main window.
 */
using NordaRo.Class;
using NordaRo.PageUIForFunction;
using NordaRo.PageUIForQueryResultEdit;
using NordaRo.ViewModel;
using Panuon.UI.Silver;
using Panuon.UI.Silver.Core;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WPF_GF;
using static NordaRo.Class.Enum;

namespace NordaRo.PageUIForMeun
{
    /// <summary>
    /// SBSB_Edit.xaml 的交互逻辑：图片识别结果，修改文字和图形要素后以图查询
    /// </summary>
    public partial class SBSB_Edit : UserControl
    {
        public SBSB_Edit()
        {
            InitializeComponent();
        }

        // 重新识别：再次打开隐藏的图片窗口（图片、裁剪和分卡图保留）
        private void ChangeImg_Click(object sender, RoutedEventArgs e)
        {
            Public_Class.MaskOpen();
            ChooseImg.Instance.ShowDialog();
        }

        // 标注文字
        private void ChangeText_Click(object sender, RoutedEventArgs e)
        {
            ImgChangeText imgChangeText = new ImgChangeText { Owner = Application.Current.MainWindow };
            imgChangeText.cn.Text = SBSB_ViewModel.Instance.CnWord;
            imgChangeText.en.Text = SBSB_ViewModel.Instance.EnWord;
            imgChangeText.ShowDialog();
        }

        // 图形要素
        private void OcrResult_Click(object sender, RoutedEventArgs e)
        {
            // The dialog shares this page's DataContext, so it edits the same view model the page
            // shows.
            OcrResultView ocrResultView = new OcrResultView { Owner = Application.Current.MainWindow, DataContext = DataContext };
            ocrResultView.ShowDialog();
        }

        // 查询
        private async void Search_Click(object sender, RoutedEventArgs e)
        {
            if (!SBSB_ViewModel.Instance.MarkClassList.Any(v => v.IsChecked))
            {
                Public_Class.MessageBoxShow("请选择商品类别！", false);
                return;
            }
            int iType = Convert.ToInt32(SearchType.SBSB);
            Parameter.SearchiType = iType;
            string tabHeader = "查询结果";
            QueryResult_ViewModel queryResult_ViewModel = null;
            Public_Class.MaskOpen();
            IPendingHandler handler = PendingBox.Show("正在执行查询...", "", false, Application.Current.MainWindow);
            // The view model is constructed on a pool thread while the mask and pending box stay
            // up, so the UI thread waits here without blocking.
            await Task.Run(() => queryResult_ViewModel = new QueryResult_ViewModel(iType));
            // With no results the tabs are left alone and only the mask and pending box close, so
            // an old result tab stays as it was.
            if (queryResult_ViewModel.QueryResultList != null && queryResult_ViewModel.QueryResultList.Count() > 0)
            {
                // The old result tab is removed first, and break ends the loop before the changed
                // Items collection is enumerated again; RepeatList drops the header so that it can
                // be added again below.
                foreach (TabItem item in MainWindow.Instance.TabControl.Items)
                {
                    if (item.Header.ToString() == tabHeader)
                    {
                        MainWindow.Instance.TabControl.Items.Remove(item);
                        MainWindow.RepeatList.Remove(tabHeader);
                        break;
                    }
                }
                QueryResult QueryResultWin = new QueryResult();
                MainWindow.Instance.TabControl.Items.Add(new TabItem { Header = tabHeader, IsSelected = true, Content = QueryResultWin });
                QueryResultWin.DataContext = queryResult_ViewModel;
                MainWindow.RepeatList.Add(tabHeader);
                // 显示已选图片
                MainWindow.Instance.ShowTradeMarkImg.Source = SBSB_ViewModel.Instance.SearchImg;
                MainWindow.Instance.ShowImg.IsChecked = true;
                MainWindow.Instance.ShowImg.Visibility = Visibility.Visible;
                MainWindow.Instance.TradeMarkImg.Visibility = Visibility.Visible;
            }
            handler.Close();
            Public_Class.MaskClose();
        }
    }
}
