/*
 * A cropping window that loads an image from a file path or from a given ImageSource and sends the
 * cropped result to one of three targets chosen by the constructor's type. The source bitmap and
 * the target are static, so the most recently constructed window sets them for every instance.
 * Instance points at that window.
 */
using NordaRo.Class;
using NordaRo.ViewModel;
using Panuon.UI.Silver;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPF_GF;

namespace NordaRo.PageUIForFunction
{
    /// <summary> 剪切图片 <para></para>
    /// CutPic.xaml 的交互逻辑
    /// </summary>
    public partial class CutPic : WindowX
    {
        public static CutPic Instance { get; set; }
        /// <summary>
        /// A value of 1 replaces the ChooseImg main image, 2 appends to its image list and 3 sets
        /// the SBJC_ViewModel mark image. Any other value makes confirm just hide the window.
        /// </summary>
        private static int CropTarget { get; set; }
        private static BitmapSource OriBmpSource { get; set; }

        public CutPic(int type, string _path = null, System.Windows.Media.ImageSource OriImgSource = null)
        {
            InitializeComponent();
            Instance = this;
            CropTarget = type;
            // A null, empty or whitespace path makes the image come from OriImgSource instead.
            if (string.IsNullOrWhiteSpace(_path))
            {
                OriBmpSource = ChangePic.BitmapToBitmapImage(ChangePic.ImageSourceToBitmap(OriImgSource));
            }
            else
            {
                // The copy is taken before the file is released.
                using (var file = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(_path))
                    OriBmpSource = ChangePic.BitmapToBitmapImage(file);
            }
            Img_Cut.ImageSource = OriBmpSource as BitmapImage;

            ResetCut.Visibility = type != 1 ? Visibility.Collapsed : Visibility.Visible;
        }

        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the window object alive, so Instance stays usable and the
            // window can be shown again.
            e.Cancel = true;
            this.Hide();
        }

        private void BtResetCut_Click(object sender, RoutedEventArgs e)
        {
            if (Img_Cut.ImageSource == null)
            {
                Public_Class.MessageBoxShow("请上传图片！！！", false);
                return;
            }
            // Reset restores the bitmap captured at construction and discards crops made since.
            Img_Cut.ImageSource = OriBmpSource as BitmapImage;
        }

        private void BtSureCut_Click(object sender, RoutedEventArgs e)
        {
            if (Img_Cut.ImageSource == null)
            {
                Public_Class.MessageBoxShow("请上传图片！！！", false);
                return;
            }
            if (CropTarget == 1)
            {
                ChooseImg.ImgChange = true;
                ChooseImg.Instance.Img.Source = Img_Cut.GetCutImage();
            }
            else if (CropTarget == 2)
            {
                // The list holds at most four images. A fifth crop is dropped without a message,
                // and the window still hides.
                if (ChooseImg.Instance.ImgListPanel.Children.Count < 4)
                    ChooseImg.AutoAddControl(null, Img_Cut.GetCutImage(), "");
            }
            else if (CropTarget == 3)
            {
                SBJC_ViewModel.Instance.MarkImage = Img_Cut.GetCutImage();
                // The flag is cleared and the image name emptied, so the case no longer refers to
                // an earlier named image. The auto-monitoring elements then become visible.
                SBJC_ViewModel.Instance.MonitorCaseData.ImgIsMarkNo = false;
                SBJC_ViewModel.Instance.MonitorCaseData.ImgName = string.Empty;
                SBJC_ViewModel.Instance.AutoMonElementVisibility = Visibility.Visible;
            }
            this.Hide();
        }
    }
}
