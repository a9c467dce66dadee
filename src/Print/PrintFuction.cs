/*
 * Opens the XpsPrint window as a modal dialog owned by the main window, so the caller waits until
 * the window is closed.
 */
using System.Windows;

namespace NordaRo.Print
{
    public class PrintFuction
    {
        public static void ToPrint(string strTmplName, object data, IDocumentRenderer renderer = null)
        {
            var win = new XpsPrint(strTmplName, data, renderer);
            win.Owner = Application.Current.MainWindow;
            win.ShowInTaskbar = true;
            win.ShowDialog();
        }
    }
}
