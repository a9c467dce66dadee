/*
 * Shows trademark query results either as a table (DataGridList) or as a card list
 * (ItemsControlList), and opens modal edit dialogs for the currently selected record. Most state
 * is shared through static singletons: QueryResult_ViewModel.Instance holds the result list and
 * the selected MarkCodeInfo, and each edit dialog has its own view-model Instance that is reused
 * only while it matches the selected mark number and class. Every dialog is wrapped in MaskOpen
 * before ShowDialog and MaskClose after it returns, since ShowDialog blocks until the window
 * closes. Scrolling to the bottom of either list loads the next page on a background task.
 * Toggling the edit panel realigns the card list so the selected card sits at the top.
 */
using NordaRo.PageUIForQueryResultEdit;
using NordaRo.Print;
using NordaRo.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// QueryResult.xaml 的交互逻辑
    /// </summary>
    public partial class QueryResult : UserControl
    {
        /// <summary>
        /// Reassigned by every constructor call, so it refers to the most recently created control.
        /// </summary>
        public static QueryResult Instance { get; set; }
        private static String markno { get; set; }
        private static int markclass { get; set; }

        public QueryResult()
        {
            InitializeComponent();
            Instance = this;
        }


        /// <summary>
        /// 窗口加载事件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // For the trademark search type the card list starts visible and the table hidden;
            // every other search type starts in table view.
            if (Class.Parameter.SearchiType == Convert.ToInt32(Class.Enum.SearchType.SBSB))//查询类型为商标,初始状态表格，不显示集合
            {
                DataGridList.Visibility = Visibility.Collapsed;
                ItemsControlList.Visibility = Visibility.Visible;
            }
            else
            {
                DataGridList.Visibility = Visibility.Visible;
                ItemsControlList.Visibility = Visibility.Collapsed;
            }
           
        }

        #region 数据编辑

        /// <summary>
        /// 商标基础编辑
        /// </summary>
        private void Sbda_btn_Click(object sender, RoutedEventArgs e)
        {
            // ExistData shows a message and returns false when no record is selected, so no dialog
            // or mask is opened in that case.
            if(ExistData())
            {
                WPF_GF.Public_Class.MaskOpen();
                // The dialog gets the selected MarkCodeInfo object itself as its DataContext, not
                // a new view-model.
                SBDA sBDA = new SBDA() { DataContext= QueryResult_ViewModel.Instance.MarkCodeInfo  };
                sBDA.ShowDialog();
                WPF_GF.Public_Class.MaskClose();
            }
           
        }

        /// <summary>
        /// 商标公告编辑
        /// </summary>
        private void Sbgg_btn_Click(object sender, RoutedEventArgs e)
        {
            if (ExistData())
            {
                WPF_GF.Public_Class.MaskOpen();
                string markNo = QueryResult_ViewModel.Instance.MarkCodeInfo.MarkNo;
                string markclass = QueryResult_ViewModel.Instance.MarkCodeInfo.MarkClass;
                // The announcement view-model is rebuilt when it is missing or belongs to another
                // record; for example, if it was built for class 9 and the selected row is the
                // same mark in class 35, MarkClass differs and a new one is constructed. The new
                // object is not stored here; the following lines read SBGG_ViewModel.Instance
                // instead.
                if (SBGG_ViewModel.Instance == null || SBGG_ViewModel.Instance.MarkCodeGG == null || SBGG_ViewModel.Instance.MarkCodeGG.MarkNo != markNo
                    || SBGG_ViewModel.Instance.MarkCodeGG.MarkClass != markclass)//如果与当前数据不一致或未初始化，重新初始化
                {
                    new SBGG_ViewModel(markNo, markclass);
                }
                // A null selected announcement means the record has none; the message is shown, no
                // dialog opens, and the mask is still closed below.
                if (SBGG_ViewModel.Instance.IsSelectGG == null)
                {
                    WPF_GF.Public_Class.MessageBoxShow("未有公告！", true);
                }
                else
                {
                    // The mask flag starts true and is cleared only when the selected announcement
                    // carries an image.
                    SBGG sBGG = new SBGG() { DataContext = SBGG_ViewModel.Instance, IsMaskVisible = true };
                    if (SBGG_ViewModel.Instance.IsSelectGG.BulImage != null)
                        sBGG.IsMaskVisible = false;
                    sBGG.ShowDialog();
                }
                WPF_GF.Public_Class.MaskClose();
            }
           
        }

        /// <summary>
        /// 商标服务编辑
        /// </summary>
        private void Spfw_btn_Click(object sender, RoutedEventArgs e)
        {
            if (ExistData())
            {
                WPF_GF.Public_Class.MaskOpen();
                string markNo = QueryResult_ViewModel.Instance.MarkCodeInfo.MarkNo;
                string markclass = QueryResult_ViewModel.Instance.MarkCodeInfo.MarkClass;
                // Unlike the announcement check, this one compares the view-model's own MarkNo and
                // MarkClass rather than those of its MarkCodeSP.
                if (!(SPFW_ViewModel.Instance != null && SPFW_ViewModel.Instance.MarkCodeSP != null && SPFW_ViewModel.Instance.MarkNo == markNo
                    && SPFW_ViewModel.Instance.MarkClass == markclass))//如果与当前数据不一致或未初始化，重新初始化
                {
                    new SPFW_ViewModel(markNo, markclass);
                }
                SPFW sPFW = new SPFW() { DataContext = SPFW_ViewModel.Instance };
                sPFW.ShowDialog();
                WPF_GF.Public_Class.MaskClose();
            }
            
        }

        /// <summary>
        /// 商标案件流程编辑
        /// </summary>
        private void Swlc_btn_Click(object sender, RoutedEventArgs e)
        {
            if (ExistData())
            {
                WPF_GF.Public_Class.MaskOpen();
                string markNo = QueryResult_ViewModel.Instance.MarkCodeInfo.MarkNo;
                string markclass = QueryResult_ViewModel.Instance.MarkCodeInfo.MarkClass;
                // Same reuse rule as for goods and services: rebuild unless the existing flow
                // view-model has data and matches both mark number and class.
                if (!(SWLC_ViewModel.Instance != null && SWLC_ViewModel.Instance.MarkCodeSW != null && SWLC_ViewModel.Instance.MarkNo == markNo
                    && SWLC_ViewModel.Instance.MarkClass == markclass))//如果与当前数据不一致或未初始化，重新初始化
                {
                    new SWLC_ViewModel(markNo, markclass);
                }
                SWLC sWLC = new SWLC() { DataContext = SWLC_ViewModel.Instance };
                sWLC.ShowDialog();
                WPF_GF.Public_Class.MaskClose();
            }
            
        }

        /// <summary>
        /// 数据是否存在
        /// </summary>
        /// <returns></returns>
        private bool ExistData()
        {
            // Unchecking ShowEdit here also closes the edit panel if it was open, because setting
            // IsChecked to false raises the Unchecked handler.
            if (QueryResult_ViewModel.Instance.MarkCodeInfo == null)
            {
                WPF_GF.Public_Class.MessageBoxShow("请选中某一条数据进行查看！！！", true);
                ShowEdit.IsChecked = false;
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region Button Event
       
        /// <summary>
        /// 打印数据表
        /// </summary>
        private void PrintTable_btn_Click(object sender, RoutedEventArgs e)
        {
            WPF_GF.Public_Class.MaskOpen();
            PrintTips printTips = new PrintTips();
            printTips.ShowDialog();
            WPF_GF.Public_Class.MaskClose();
        }

        /// <summary>
        /// 列表显示方式事件(标志查询结果集合的显示
        /// </summary>
        private void Changeshow_btn_Click(object sender, RoutedEventArgs e)
        {
            // Switches only when exactly one of the two lists is visible; if both are visible or
            // both collapsed, nothing happens.
            if (DataGridList.Visibility == Visibility.Collapsed && ItemsControlList.Visibility == Visibility.Visible)//展示为卡片，切换为表格
            {
                ItemsControlList.Visibility = Visibility.Collapsed;
                DataGridList.Visibility = Visibility.Visible;
                // After switching to the table, the first selected result is scrolled into view so
                // the user keeps their place.
                if (QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsSelected).Count() > 0)
                {
                    var first = QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsSelected).First();
                    DataGridList.ScrollIntoView(first);
                }
            }
            else if (DataGridList.Visibility == Visibility.Visible && ItemsControlList.Visibility == Visibility.Collapsed)
            {
                DataGridList.Visibility = Visibility.Collapsed;
                ItemsControlList.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 申请日期排序
        /// </summary>
        private void Sortsetup_btn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the sort popup; Sort_Click closes it again.
            menuPop1.IsOpen = !menuPop1.IsOpen;
        }

        /// <summary>
        /// 申请日期排序事件
        /// </summary>
        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            // Closes the edit panel and the popup first. This handler itself does not reorder
            // anything; it only resets the current item and the card scroll position.
            ShowEdit.IsChecked = false;
            menuPop1.IsOpen = false;
            if (QueryResult_ViewModel.Instance.QueryResultList != null && QueryResult_ViewModel.Instance.QueryResultList.Count() > 0)
            {
                DataGridList.Items.MoveCurrentToFirst();
                // Looks up the ScrollViewer named "scrollViewer" inside the ItemsControl template;
                // it is null when the template has no such part.
                var itemCtlScroll = ItemsControlList.Template.FindName("scrollViewer", ItemsControlList) as ScrollViewer;
                if (itemCtlScroll != null)
                {
                    itemCtlScroll.ScrollToTop();
                }
            }
            else
            {
                WPF_GF.Public_Class.MessageBoxShow("数据为空！！！", true);
            }
        }


        /// <summary>
        /// 筛选按钮事件
        /// </summary>
        private void Filter_btn_Click(object sender, RoutedEventArgs e)
        {
            WPF_GF.Public_Class.MaskOpen();
            Filter filter = new Filter();
            // Assigns through Filter.Instance right after constructing filter, so it relies on
            // that static pointing at the new window.
            Filter.Instance.ResultRangeControl.ItemsSource = QueryResult_ViewModel.Instance.ResultRangeList;//结果范围
            Filter.Instance.StateRangeControl.ItemsSource = QueryResult_ViewModel.Instance.StateRangeList;//状态范围
            filter.ShowDialog();
        }

        /// <summary>
        /// 表格选中事件：以选中行查询详情
        /// </summary>
        private void DataGridList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as QueryResult_ViewModel)?.GetMarkCodeInfoCmd.Execute(DataGridList.SelectedItem as Models.QueryResult_Model);
        }

        /// <summary>
        /// 列表滚动事件
        /// </summary>
        private async void DataGridList_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // ScrollChanged bubbles up from inner scroll viewers, so the viewer that actually
            // scrolled is taken from OriginalSource.
            var scroll = e.OriginalSource as ScrollViewer;
            if (scroll != null && Class.JudgeControClass.IsVerticalScrollBarAtButtom(scroll))
            {
                //滚动至低时将执行的操作
                TipLbl.Content = "正在加载...";
                TipPanel.Visibility = Visibility.Visible;
                Loading.IsRunning = true;
                // The offset is saved because appending a page can move the viewport; it is
                // restored after layout.
                double offsetBefore = scroll.VerticalOffset;
                // NextPageFuc runs on the thread pool to keep the UI responsive, and the await
                // resumes on the UI thread for the updates below.
                await Task.Run(() => {
                    QueryResult_ViewModel.Instance.NextPageFuc();
                });
                // The same handler serves both lists, so the control is cast to whichever type
                // raised the event.
                var itemsControl = e.Source.GetType() == typeof(DataGrid) ? sender as DataGrid : sender as ItemsControl;
                // Forces layout with the newly added rows before the old offset is restored.
                itemsControl.UpdateLayout();
                scroll.ScrollToVerticalOffset(offsetBefore);
                Loading.IsRunning = false;
                TipLbl.Content = "加载完成";
                // Hidden keeps the tip panel's layout space, unlike Collapsed.
                TipPanel.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// 编辑界面Checked事件
        /// </summary>
        private async void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Opening needs either a mark number or a class in the detail fields; otherwise the
            // toggle is reset.
            if (!string.IsNullOrWhiteSpace(MarkNo.Text) || !string.IsNullOrWhiteSpace(MarkClass.Text))
            {
                (FindResource("OpenStoryboard") as Storyboard).Begin(this);

                // Waits one second off the UI thread before realigning the cards; ScrollChange
                // dispatches back to the UI thread itself.
                await Task.Run(() => {
                    System.Threading.Thread.Sleep(1000);
                    ScrollChange();
                });
            }
            else
            {
                WPF_GF.Public_Class.MessageBoxShow("请选中一条数据进行查看！！！", true);
                ShowEdit.IsChecked = false;
            }
        }
        /// <summary>
        /// 编辑界面Unchecked事件
        /// </summary>
        private async void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // On close, the card list is first scrolled to the top, then the close animation
            // starts, and after one second the selected card is realigned.
            var itemCtlScroll = ItemsControlList.Template.FindName("scrollViewer", ItemsControlList) as ScrollViewer;
            if (itemCtlScroll != null)
            {
                itemCtlScroll.ScrollToTop();
            }
            (FindResource("CloseStoryboard") as Storyboard).Begin(this);
            if (itemCtlScroll != null)
            {
                await Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(1000);
                    ScrollChange();
                });
            }
        }

        /// <summary>
        /// 滚动列表改变
        /// </summary>
        private void ScrollChange()
        {
            // Invoke is needed because ScrollChange is called from Task.Run threads.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var itemCtlScroll = ItemsControlList.Template.FindName("scrollViewer", ItemsControlList) as ScrollViewer;
                // Only the shown card list is positioned; in table view its containers are never laid out.
                if (itemCtlScroll != null && ItemsControlList.Visibility == Visibility.Visible && QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsSelected).Count() > 0)
                {
                    var first = QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsSelected).First();
                    // The container can be null when the item has no generated container, for
                    // example under virtualization; the method then leaves the scroll position as
                    // it is.
                    DependencyObject container = this.ItemsControlList.ItemContainerGenerator.ContainerFromItem(first);
                    if (container == null || VisualTreeHelper.GetChildrenCount(container) == 0) return;
                    var grid = VisualTreeHelper.GetChild(container, 0) as Grid;
                    // TransformToAncestor gives the card's top-left corner relative to the viewer.
                    // Adding its Y to the current offset puts the card at the top: offset 300 with
                    // the card at Y=120 gives a new offset of 420.
                    var transform = grid.TransformToAncestor(itemCtlScroll).Transform(new Point(0, 0));
                    itemCtlScroll.ScrollToVerticalOffset(itemCtlScroll.VerticalOffset + transform.Y);
                }
            }));
            
        }

        #endregion
        #region 按月导出报表
        private void MonReportBtn_Click(object sender, RoutedEventArgs e)
        {
            // Exports rows ticked with IsCheck, which is separate from the IsSelected flag used
            // for the detail view. The query is lazy, so it is enumerated by Count and again by
            // ToPrint.
            IEnumerable<Models.QueryResult_Model>  list= QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsCheck == true);
            if(list.Count()>0)
            {
                WPF_GF.Public_Class.MaskOpen();
                // Renders the ticked rows through the SBJC report template and its document
                // renderer.
                PrintFuction.ToPrint("Print/SBJC_Report_Table.xaml", list, new SBJC_Report_Table_DocumentRenderer());
                WPF_GF.Public_Class.MaskClose();
            }
            else
            {
                // Shown when no row is ticked; no mask is opened in this branch.
                WPF_GF.Public_Class.MessageBoxShow("当前选中记录为空！", true);
            }
           
        }
        #endregion




    }
}
