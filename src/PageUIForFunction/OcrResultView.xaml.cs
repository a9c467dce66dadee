/*
 * Shows OCR results in a window that hides when closed. Its list button loads the figurative
 * element code list on a pool thread, creating or resetting the shared ImageBasicCheck_ViewModel,
 * then opens ImageBasicCheck bound to it and closes this window.
 */
using NordaRo.ViewModel;
using Panuon.UI.Silver;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using WPF_GF;

namespace NordaRo.PageUIForFunction
{
    /// <summary>
    /// OcrResultView.xaml 的交互逻辑
    /// </summary>
    public partial class OcrResultView : WindowX
    {
        public OcrResultView()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            this.Hide();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The close handler only hides, so the button just hides the window.
            Window_Closing(null, null);
        }

        private async void ImageBaseList_Click(object sender, RoutedEventArgs e)
        {
            Public_Class.MaskOpen();
            var handler = PendingBox.Show("图形要素编码列表加载中...", "", false, Application.Current.MainWindow);
            await System.Threading.Tasks.Task.Run(() =>
            {
                if (ImageBasicCheck_ViewModel.Instance != null)
                {
                    ImageBasicCheck_ViewModel.Instance.ResInitValue(true, 0);
                }
                else
                {
                    // The new object isn't kept here; the dialog below binds to
                    // ImageBasicCheck_ViewModel.Instance instead.
                    new ImageBasicCheck_ViewModel(0);
                }
                Dispatcher.Invoke(() =>
                {
                    ImageBasicCheck imageBasicCheck = new ImageBasicCheck()
                    {
                        DataContext = ImageBasicCheck_ViewModel.Instance
                    };
                    handler.Close();
                    // Close raises Window_Closing, which hides but doesn't cancel, so this window
                    // really closes. ShowDialog then blocks the Invoke, and the awaited task,
                    // until the dialog is dismissed.
                    this.Close();
                    Public_Class.MaskClose();
                    imageBasicCheck.ShowDialog();
                });
            });
        }
    }
}
