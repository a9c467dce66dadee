/*
 * Code-behind for a window that hides itself to print a table layout and exports an SWLC Word
 * document.
 */
using System.ComponentModel;
using System.Windows;
using NordaRo.ExportWord;
using NordaRo.Print;
using Panuon.UI.Silver;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// SWLC
    /// </summary>
    public partial class SWLC : WindowX
    {
        public SWLC()
        {
            InitializeComponent();
        }

        private void WindowX_Closing(object sender, CancelEventArgs e)
        {
            Hide();
        }

        private void SCLC_Print_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            // No data object is passed; ToPrint gets only the layout path and the renderer.
            PrintFuction.ToPrint("Print/SWLC_Table.xaml", null, new SWLC_Table_DocumentRenderer());
            ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The export runs synchronously on the UI thread.
            ExportToWord.ToWord(NordaRo.Class.Enum.ToWordType.SWLC);
        }
    }
}
