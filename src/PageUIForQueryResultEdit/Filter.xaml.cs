/*
 * Filter dialog that checks the chosen result range, then runs the query view model's filter
 * command off the UI thread and refreshes the query result page afterwards. The constructor
 * publishes the window through the static Instance. Closing hides it and clears the mask.
 */
using GalaSoft.MvvmLight.Messaging;
using NordaRo.Models;
using NordaRo.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// Filter.xaml 的交互逻辑
    /// </summary>
    public partial class Filter : Panuon.UI.Silver.WindowX
    {

        /// <summary>
        /// Set by each constructor call, so it refers to the most recently created Filter.
        /// </summary>
        public static Filter Instance { get; set; }
        public Filter()
        {
            Instance = this;
            InitializeComponent();
        }

        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            WPF_GF.Public_Class.MaskClose();
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            
            // Blocks only the case where the selected range has ID 1 and no result row is ticked;
            // any other range goes ahead whatever is ticked.
            if (QueryResult_ViewModel.Instance.ResultRangeList.First(v => v.IsChecked).ID == 1 && QueryResult_ViewModel.Instance.QueryResultList.Count(v => v.IsCheck)==0)
            {
                // The mask dims this dialog while the message box is shown and is lifted
                // afterwards.
                this.IsMaskVisible = true;
                WPF_GF.Public_Class.MessageBoxShow("不存在勾选的记录，请重新选择！", false);
                this.IsMaskVisible = false;
                return;
            }
            this.Hide();
            // Moves the grid's current item to the first row and scrolls the list to the top
            // before the filter runs.
            QueryResult.Instance.DataGridList.Items.MoveCurrentToFirst();
            (QueryResult.Instance.ItemsControlList.Template.FindName("scrollViewer", QueryResult.Instance.ItemsControlList) as ScrollViewer)?.ScrollToTop();
            var handler = Panuon.UI.Silver.PendingBox.Show("正在过滤数据...", "", false, Application.Current.MainWindow);

            // The command runs on a thread-pool thread so the pending box keeps rendering; the
            // code after the await resumes on the UI thread.
            await Task.Run(() =>
            {
                QueryResult_ViewModel.Instance.FilterCommand.Execute(null);
            });
            // A FilterCount of "-1" collapses the filter text box; any other value shows it.
            QueryResult.Instance.FilterTbx.Visibility = QueryResult_ViewModel.Instance.FilterCount == "-1" ? Visibility.Collapsed : Visibility.Visible;
            handler.Close();
            WPF_GF.Public_Class.MaskClose();
        }
        
    }

}
