/*
 * Code-behind for a window that shows one query result and offers three actions: an attached-page
 * dialog, printing a fixed layout, and export to Word. All data comes from the shared
 * QueryResult_ViewModel singleton, not from fields of this window.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using NordaRo.ExportWord;
using NordaRo.Print;
using NordaRo.ViewModel;
using Panuon.UI.Silver;
using Panuon.UI.Silver.Core;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// SBDA
    /// </summary>
    public partial class SBDA : WindowX
    {
        public SBDA()
        {
            InitializeComponent();
        }

        private void WindowX_Closing(object sender, CancelEventArgs e)
        {
            Hide();
        }

        private void AttachedPage_Click(object sender, RoutedEventArgs e)
        {
            // The child dialog takes the shared AttachedPageModel as its DataContext and blocks
            // this window until it closes.
            SBDA_AttachedPage attachedPage = new SBDA_AttachedPage
            {
                DataContext = QueryResult_ViewModel.Instance.AttachedPageModel
            };
            attachedPage.ShowDialog();
        }

        private void Print_Click(object sender, RoutedEventArgs e)
        {
            // The window is hidden while printing and reopened afterwards as a modal dialog.
            Hide();
            PrintFuction.ToPrint("Print/SBDA_Grid.xaml", QueryResult_ViewModel.Instance.MarkCodeInfo, null);
            ShowDialog();
        }

        private async void OutWord_Click(object sender, RoutedEventArgs e)
        {
            IsMaskVisible = true;
            IPendingHandler handler = PendingBox.Show("正在导出数据...", "", false, Application.Current.MainWindow);
            // A failed export still clears both, then goes on to the program's error box.
            try
            {
                // The export runs on a worker thread so the mask and pending box stay drawn while
                // it works.
                await Task.Run(() =>
                {
                    ExportToWord.ToWord(NordaRo.Class.Enum.ToWordType.SBDA);
                });
            }
            finally
            {
                handler.Close();
                IsMaskVisible = false;
            }
        }
    }
}
