/*
 * Print and export dialog for the query results. It gathers either the records with ID up to 100
 * or the ticked ones, then prints them through a XAML template or exports them to Word. For both
 * actions the image checkbox is stored on the shared query view model as ExportWithImg, and for
 * printing it also picks the template. The Word path also stores whether All was chosen as
 * ToWordModel. An empty selection shows a message and leaves the dialog open.
 */
using NordaRo.Class;
using NordaRo.ExportWord;
using NordaRo.Models;
using System;
using System.Linq;
using System.Windows;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// PrintTips.xaml 的交互逻辑
    /// </summary>
    public partial class PrintTips : Panuon.UI.Silver.WindowX
    {
        public PrintTips()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Hides the dialog without printing or exporting.
            this.Hide();
        }

        private void ToPrint_Click(object sender, RoutedEventArgs e)
        {
            // "All" means only records with ID up to 100, not every record; "Checked" means ticked
            // records.
            var records = All.IsChecked.Value ? ViewModel.QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.ID <= 100) : ViewModel.QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsCheck);
            // records is a lazy query, so Count() enumerates the list here and the print call
            // enumerates it again.
            if (records.Count()>0)
            {
                this.Hide();
                NordaRo.ViewModel.QueryResult_ViewModel.Instance.ExportWithImg = ExportImg.IsChecked.Value;
                // With images the QueryResult_Table.xaml template is used, otherwise
                // QueryResultTableNonImg.xaml; both go through the same document renderer.
                Print.PrintFuction.ToPrint(ExportImg.IsChecked.Value? "Print/QueryResult_Table.xaml" : "Print/QueryResultTableNonImg.xaml", records, new Print.QueryResult_Table_DocumentRenderer());
            }
            else
            {
                this.IsMaskVisible = true;
                WPF_GF.Public_Class.MessageBoxShow("当前选中记录为空，请重新选择！", false);
                this.IsMaskVisible = false;
            }
        }

        private async void Exportword_btn_Click(object sender, RoutedEventArgs e)
        {
            var records = All.IsChecked.Value ? ViewModel.QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.ID <= 100) : ViewModel.QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsCheck);
            if (records.Count() > 0)
            {
                // Both flags are written to the shared view model before the export starts on
                // another thread.
                NordaRo.ViewModel.QueryResult_ViewModel.Instance.ToWordModel = All.IsChecked.Value;
                NordaRo.ViewModel.QueryResult_ViewModel.Instance.ExportWithImg = ExportImg.IsChecked.Value;
                this.IsMaskVisible = true;
            var handler = Panuon.UI.Silver.PendingBox.Show("正在导出数据...", "", false, Application.Current.MainWindow, new Panuon.UI.Silver.Core.PendingBoxConfigurations() {  Topmost=false});

                try
                {
                    // ExportToWord runs on a thread-pool thread so the pending box stays
                    // responsive while this dialog is masked.
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        ExportToWord.ToWord(Class.Enum.ToWordType.QueryResult);
                    });
                }
                finally
                {
                    // The finally block closes the pending box and lifts the mask even if the
                    // export throws; the dialog is hidden only after a successful export.
                    handler.Close();
                    this.IsMaskVisible = false;
                }
                this.Hide();
            }
            else
            {
                this.IsMaskVisible = true;
                WPF_GF.Public_Class.MessageBoxShow("当前选中记录为空，请重新选择！", false);
                this.IsMaskVisible = false;
            }
            
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }
    }
}
