/*
 * An image-search page. The constructor loads three preview pictures from a host read from config.
 * The search button checks the user's membership card before letting them pick an image file,
 * which it opens in a ChooseImg dialog.
 */
using NordaRo.Class;
using NordaRo.PageUIForFunction;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Panuon.UI.Silver;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using WPF_GF;

namespace NordaRo.PageUIForMeun
{
    /// <summary>
    /// SBSB.xaml 的交互逻辑
    /// </summary>
    public partial class SBSB : UserControl
    {
        public static SBSB Instance { get; set; }
        /// <summary>
        /// Holds the most recently chosen file path. It is static, so all instances share it.
        /// </summary>
        static string path { get; set; }
        public SBSB()
        {
            InitializeComponent();
            Instance = this;
            // The host comes from the decrypted "UpdateUrl" config value. It must form an absolute
            // URI with the appended image paths, or the Uri constructor throws.
            var imgHost = Crypt.GfDeCrypt("CRYPT_KEY_PLACEHOLDER",Public_Class.GetAppConfig("UpdateUrl"));
            pic1.Source = new BitmapImage(new Uri(imgHost + "/img/1.jpg", UriKind.Absolute));
            pic2.Source = new BitmapImage(new Uri(imgHost + "/img/2.jpg", UriKind.Absolute));
            pic3.Source = new BitmapImage(new Uri(imgHost + "/img/3.jpg", UriKind.Absolute));
        }

        private void ImageSearch_Click(object sender, RoutedEventArgs e)
        {
            var userInfoRes = JObject.Parse(Interface.PostInterface("userInfo", null, true));
            var code = Convert.ToInt32(userInfoRes["status"].ToString());
            // A status of 1 goes on to the card check. A status of 0 shows the server's err text.
            // Any other status is turned into a message by dataStatus.
            if (code == 1)
            {
                // Access is refused when userCard is empty, or when endTime is set and its date is
                // before the network date. Only dates are compared, so an endTime of today gives
                // Compare 0 and is still allowed.
                if ((string.IsNullOrEmpty(userInfoRes["userInfo"]["userCard"].ToString()) || (!string.IsNullOrEmpty(userInfoRes["userInfo"]["userCard"]["endTime"].ToString()) && DateTime.Compare(DateTime.Parse(userInfoRes["userInfo"]["userCard"]["endTime"].ToString()).Date, Public_Class.GetNetDateTime(false).Date) < 0)))
                {
                    Public_Class.MessageBoxShow_Dispatcher("当前会员卡已过期，请购卡或激活卡再进行操作！", true);
                }
                else
                {
                    OpenFileDialog openFile = new OpenFileDialog() { Filter = "图像文件|*.jpg;*.png;*.jpeg;*.bmp;*.gif|所有文件|*.*" };
                    // Nothing happens if the file dialog is cancelled. On OK, the mask opens and
                    // the chosen file is shown in ChooseImg's Img before the modal dialog appears.
                    if (openFile.ShowDialog() == true)
                    {
                        path = openFile.FileName;
                        Public_Class.MaskOpen();
                        ChooseImg chooseImg = new ChooseImg(path);
                        chooseImg.Img.Source = new BitmapImage(new Uri(openFile.FileName, UriKind.Absolute));
                        chooseImg.ShowDialog();
                    }
                }
            }
            else if (code == 0)
            {
                Public_Class.MessageBoxShow_Dispatcher(userInfoRes["err"].ToString(), true);
            }
            else
            {
                Public_Class.MessageBoxShow_Dispatcher(Public_Class.dataStatus(Convert.ToInt32(userInfoRes["status"].ToString())), true);
            }

        }
    }
}
