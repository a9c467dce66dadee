using NordaRo.Class;
using System.Windows;
using System.Windows.Controls;

namespace NordaRo.PageUIForMeun
{
    /// <summary>
    /// SBJC_Report.xaml 的交互逻辑
    /// </summary>
    public partial class SBJC_Report : UserControl
    {
        public SBJC_Report()
        {
            InitializeComponent();
            TipPanel.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Same bottom-of-list handling as the case list: keep the scroll offset across a forced
        /// layout pass.
        /// </summary>
        private void ResultListDg_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer != null && JudgeControClass.IsVerticalScrollBarAtButtom(scrollViewer)) // 竖向的滚动条滑到了底部
            {
                LoadingCtl.IsRunning = true;
                double scrollTopY = scrollViewer.VerticalOffset;
                ItemsControl itemsCtl = e.Source.GetType() == typeof(DataGrid) ? sender as DataGrid : sender as ItemsControl;
                itemsCtl.UpdateLayout();
                scrollViewer.ScrollToVerticalOffset(scrollTopY);
                e.Handled = true;           
            }
        }
        private void DeleteData_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = WPF_GF.Public_Class.MessageBoxShowOKCancel("是否确认删除该案件？\r\n删除后将不可恢复！");
            if (result == MessageBoxResult.OK)
            {
                // The bound RelayCommand<bool?> runs on null (a boxed true fails its conversion) and refuses false.
                DeleteData.CommandParameter = null;
                // After confirming, the selection is cleared and the list scrolls back to the top.
                ResultListDg.SelectedIndex = -1;
                if (ResultListDg != null && ResultListDg.Items.Count > 0)
                {
                    ResultListDg.ScrollIntoView(ResultListDg.Items[0]);
                }

            }
            else
            {
                DeleteData.CommandParameter = false;
                // Reset to the same null once this click's command has been refused, so the button
                // does not stay disabled.
                Dispatcher.BeginInvoke(new System.Action(() => DeleteData.CommandParameter = null));
            }
        }
    }
}
