/*
 * Code-behind for a window that prints a table bound to SPFW_ViewModel.Instance.MarkCodeSP and
 * exports an SPFW Word document.
 */
using System.ComponentModel;
using System.Windows;
using NordaRo.ExportWord;
using NordaRo.Print;
using NordaRo.ViewModel;
using Panuon.UI.Silver;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// SPFW
    /// </summary>
    public partial class SPFW : WindowX
    {
        public SPFW()
        {
            InitializeComponent();
        }

        private void WindowX_Closing(object sender, CancelEventArgs e)
        {
            Hide();
        }

        private void SPFW_Print_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            // The window is hidden during printing and shown again as a modal dialog once ToPrint
            // returns.
            PrintFuction.ToPrint("Print/SPFW_Table.xaml", SPFW_ViewModel.Instance.MarkCodeSP, new SPFW_Table_DocumentRenderer());
            ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // This runs on the UI thread, with no mask or pending box.
            ExportToWord.ToWord(NordaRo.Class.Enum.ToWordType.SPFW);
        }
    }
}
