/*
 * Code-behind for a window whose image can be zoomed with the wheel and panned by dragging, and
 * that prints or exports its data. Zoom and pan change the scale and tlt transforms. Panning
 * relies on isDrag and startPoint, which are set on mouse down and cleared on mouse up or leave.
 * Printing and export read the SBGG_ViewModel singleton.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using NordaRo.ExportWord;
using NordaRo.Print;
using NordaRo.ViewModel;
using Panuon.UI.Silver;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// SBGG
    /// </summary>
    public partial class SBGG : WindowX
    {
        /// <summary>
        /// Refers to the most recently constructed window and is set in the constructor.
        /// </summary>
        public static SBGG Instance { get; set; }

        private bool isDrag = false;

        private Point startPoint = new Point(0, 0);

        public SBGG()
        {
            InitializeComponent();
            Instance = this;
        }

        private void WindowX_Closing(object sender, CancelEventArgs e)
        {
            Hide();
        }

        private void GGImg_Print_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            IsMaskVisible = true;
            // When checked, this prints the image layout bound to the whole view model; otherwise
            // it prints the table layout bound to MarkCodeGG with its own renderer.
            if (CurrentPage.IsChecked.Value)
            {
                PrintFuction.ToPrint("Print/GGImg.xaml", SBGG_ViewModel.Instance, null);
            }
            else
            {
                PrintFuction.ToPrint("Print/SBGG_Table.xaml", SBGG_ViewModel.Instance.MarkCodeGG, new SBGG_Table_DocumentRenderer());
            }
            IsMaskVisible = false;
            ShowDialog();
        }

        private void GGData_Save_Click(object sender, RoutedEventArgs e)
        {
            ExportToWord.ToWord(NordaRo.Class.Enum.ToWordType.SBGG);
        }

        private void GGImg_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A wheel notch of 120 gives a step of 0.12.
            double delta = e.Delta / 1000d;
            if (scale.ScaleX < 0.3 && scale.ScaleY < 0.3 && e.Delta < 0)
            {
                return;
            }
            // This path never lets zoom fall below 1: at 1.05, a notch down gives 0.93, so both
            // scales snap back to 1.
            if (scale.ScaleX + delta < 1)
            {
                scale.ScaleX = scale.ScaleY = 1;
            }
            else
            {
                scale.ScaleX += delta;
                scale.ScaleY += delta;
            }
        }

        private void GGImg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            isDrag = true;
            startPoint = e.GetPosition(GGImg);
        }

        private void GGImg_MouseUp(object sender, MouseButtonEventArgs e)
        {
            isDrag = false;
        }

        private void GGImg_MouseLeave(object sender, MouseEventArgs e)
        {
            isDrag = false;
        }

        private void GGImg_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDrag)
            {
                // The pointer's offset from the press point, in GGImg coordinates, is added to the
                // translation on every move.
                Point position = e.GetPosition(GGImg);
                tlt.X += position.X - startPoint.X;
                tlt.Y += position.Y - startPoint.Y;
            }
        }
    }
}
