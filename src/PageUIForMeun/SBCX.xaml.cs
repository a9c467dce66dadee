/*
 * A search panel. Changing the query type reshapes the input row. Two buttons prepare a view model
 * on a worker thread and then open a modal picker dialog. The search button checks its inputs,
 * builds the query result on a worker thread and shows it in a tab on the main window. Each long
 * action follows the same order: open the mask and a pending box, do the work in Task.Run, then
 * use the dispatcher to build the window, and close the pending box and mask before any blocking
 * ShowDialog.
 */
using NordaRo.PageUIForFunction;
using NordaRo.ViewModel;
using Panuon.UI.Silver;
using Panuon.UI.Silver.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using WPF_GF;
using System.Linq;
using System.Threading.Tasks;
using NordaRo.PageUIForQueryResultEdit;
using NordaRo.Class;
using static NordaRo.Class.Enum;
using NordaRo.Models;

namespace NordaRo.PageUIForMeun
{
    /// <summary>
    /// SBCX.xaml 的交互逻辑
    /// </summary>
    public partial class SBCX : UserControl
    {
        /// <summary>
        /// Each constructor call overwrites this, so it points to the most recently created panel.
        /// </summary>
        public static SBCX Instance { get; set; }
        public SBCX()
        {
            InitializeComponent();
            Instance = this;
        }
        private void QueryType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection change resets Row_XZ to Auto height, so the row sizes to its content
            // again.
            if (Row_XZ.Height != GridLength.Auto)
            {
                Row_XZ.Height = GridLength.Auto;
            }
            if (QueryType.SelectedValue != null)
            {
                // The search text is cleared only when a non-null value is selected; a null
                // selection leaves every control unchanged.
                Content.Text = "";
                if (QueryType.SelectedValue.ToString() == "0")
                {
                    PinYinCbx.Visibility = Visibility.Visible;

                }
                else
                {
                    PinYinCbx.Visibility = Visibility.Collapsed;
                }
                // Value "2" narrows Content to 210, shows the image-base button and hides
                // QueryAlgorithm. Every other value widens Content to 310 and hides the image-base
                // button. QueryAlgorithm is then hidden only for "3".
                if (QueryType.SelectedValue.ToString() == "2")
                {

                    if (Content.Width != 210)
                    {
                        Content.Width = 210;
                    }
                    Check_ImageBase.Visibility = Visibility.Visible;
                    QueryAlgorithm.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (QueryType.SelectedValue.ToString() == "3")
                    {
                        QueryAlgorithm.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        QueryAlgorithm.Visibility = Visibility.Visible;
                    }

                    if (Content.Width != 310)
                    {
                        Content.Width = 310;
                    }
                    // QueryType itself shrinks to 115 only for "-1" and is 310 for every other
                    // value.
                    QueryType.Width = QueryType.SelectedValue.ToString() == "-1" ? 115 : 310;
                    Check_ImageBase.Visibility = Visibility.Collapsed;
                }
            }
        }

        private async void Check_ImageBase_Click(object sender, RoutedEventArgs e)
        {
            WPF_GF.Public_Class.MaskOpen();
            IPendingHandler handler = PendingBox.Show("图形要素编码列表加载中...", "", false, System.Windows.Application.Current.MainWindow);
            await Task.Run(() =>
            {

                // An existing view model is reset with ResInitValue(true, 1); otherwise a new one
                // is constructed with 1. The dialog then reads Instance in both cases.
                if (ViewModel.ImageBasicCheck_ViewModel.Instance != null)
                {
                    ViewModel.ImageBasicCheck_ViewModel.Instance.ResInitValue(true, 1);
                }
                else
                {
                    new ViewModel.ImageBasicCheck_ViewModel(1);
                }
                // The dialog is a WPF element, so it must be created on the UI thread. The pending
                // box and mask are closed before ShowDialog because ShowDialog blocks until the
                // dialog closes.
                this.Dispatcher.Invoke(() =>
                {
                    ImageBasicCheck imageBasicCheck = new ImageBasicCheck
                    {
                        DataContext = ViewModel.ImageBasicCheck_ViewModel.Instance
                    };
                    handler.Close();
                    WPF_GF.Public_Class.MaskClose();
                    imageBasicCheck.ShowDialog();
                });
            });
        }

        private async void Button_Click_1(object sender, RoutedEventArgs e)
        {
            WPF_GF.Public_Class.MaskOpen();
            IPendingHandler handler = PendingBox.Show("商品分类表加载中...", "", false, System.Windows.Application.Current.MainWindow);
            await Task.Run(() =>
            {
                // The same pattern as the image-base button. An existing instance is restored with
                // RestoreInit(1) instead of being rebuilt.
                if (CommodityClassificationTable_ViewModel.Instance == null)
                {
                    new CommodityClassificationTable_ViewModel(1);
                }
                else
                {
                    CommodityClassificationTable_ViewModel.Instance.RestoreInit(1);
                }
                this.Dispatcher.Invoke(() =>
                {
                    CommodityClassificationTable CommodityClassificationTableWin = new CommodityClassificationTable
                    {
                        DataContext = CommodityClassificationTable_ViewModel.Instance
                    };
                    handler.Close();
                    WPF_GF.Public_Class.MaskClose();
                    CommodityClassificationTableWin.ShowDialog();
                });
            });
        }

        private async void Search_btn_Click(object sender, RoutedEventArgs e)
        {
            // Empty search text stops here. An empty RangeClass is allowed only when the query
            // type text matches the given value. In that case the class-check command runs first
            // and the search continues. Otherwise a message is shown and the search stops.
            if (Content.Text.IsNullOrEmpty())
            {
                WPF_GF.Public_Class.MessageBoxShow("请输入查询内容！！！", true);
                return;
            }
            if (RangeClass.Text.IsNullOrEmpty())
            {
                if (QueryType.Text == "注册号")
                {
                    SBCX_ViewModel.Instance.ChangeMarkClassCheckCommand.Execute(null);
                }
                else
                {
                    WPF_GF.Public_Class.MessageBoxShow("请选择商品类别或类似群！", false);
                    return;
                }
            }
            int iType = Convert.ToInt32(SearchType.SBCX);
            // The search type is stored in Parameter before QueryResult_ViewModel is built with
            // the same iType value.
            Parameter.SearchiType = iType;
            string tabHeader = "查询结果";
            bool isHaveContent = false;
            QueryResult_ViewModel queryResult_ViewModel = null;
            WPF_GF.Public_Class.MaskOpen();
            IPendingHandler handler = PendingBox.Show("正在执行查询...", "", false, System.Windows.Application.Current.MainWindow);
            await Task.Run(() =>
            {
                queryResult_ViewModel = new QueryResult_ViewModel(iType);
                // This is true only when the result list is non-null and holds at least one item.
                isHaveContent = queryResult_ViewModel.QueryResultList != null && queryResult_ViewModel.QueryResultList.Count() > 0;
            }).ContinueWith(task =>
            {
                // ContinueWith runs whether or not the query threw. After a failure, isHaveContent
                // normally stays false, so only the message appears and no tab is added.
                if (task.Exception != null)
                    WPF_GF.Public_Class.MessageBoxShow_Dispatcher("操作失败！请稍后重试！", false);
                if (isHaveContent)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        QueryResult QueryResultWin = new QueryResult();
                        // Any tab with the same header is removed, together with its RepeatList
                        // entry, before a new one is added. This keeps a single results tab. The
                        // break stops enumerating Items right after the collection is modified.
                        foreach (TabItem item in MainWindow.Instance.TabControl.Items)
                        {
                            if (item.Header.ToString() == tabHeader)
                            {
                                MainWindow.Instance.TabControl.Items.Remove(item);
                                MainWindow.RepeatList.Remove(tabHeader);
                                break;
                            }
                        }

                        MainWindow.Instance.TabControl.Items.Add(new TabItem
                        {
                            Header = tabHeader,
                            IsSelected = true,
                            Content = QueryResultWin
                        });

                        QueryResultWin.DataContext = queryResult_ViewModel;
                        MainWindow.RepeatList.Add(tabHeader);
                    });
                }
            });
            // This runs after the continuation finishes, whether or not results were found. It
            // clears and hides the main window's trademark image preview.
            MainWindow.Instance.ShowTradeMarkImg.Source = null;
            MainWindow.Instance.ShowImg.IsChecked = false;
            MainWindow.Instance.ShowImg.Visibility = Visibility.Hidden;
            MainWindow.Instance.TradeMarkImg.Visibility = Visibility.Hidden;
            handler.Close();
            WPF_GF.Public_Class.MaskClose();
        }
    }
}
