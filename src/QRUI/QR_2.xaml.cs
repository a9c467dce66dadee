/*
 * Shows a login QR code that encodes a random token and polls the server every 500 ms to learn
 * whether that token was scanned. A new token and code replace the old ones every 30 minutes. A
 * reply with RetCode 1 carries login details that drive a call to the login interface. A
 * successful login fills the static User, UserInfo and UserCard stores, opens the main window and
 * hides this one. RetCode -1 keeps polling, and any other code shows the server message for three
 * seconds and shuts the application down. The current token lives in myguid, which the refresh
 * timer and the poll share.
 */
using AutoUpgradeProgram.GeneralMethod;
using GF.Public;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WPF_GF;

namespace NordaRo.QRUI
{
    /// <summary>
    /// QR_2.xaml 的交互逻辑
    /// </summary>
    public partial class QR_2 : Panuon.UI.Silver.WindowX
    {
        public QR_2()
        {
            InitializeComponent();

            LogHelper.Init();

            // The token is the prefix plus a GUID without dashes, 5 + 32 = 37 characters, and it
            // is new on every start.
            myguid = "GFTM_" + Guid.NewGuid().ToString().Replace("-", "");

            using Bitmap bmp = Create_ImgCode(myguid);

            // The System.Drawing bitmap is written as BMP into memory and reloaded as a WPF
            // BitmapImage, because only the latter can be assigned to the Image's Source.
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Bmp);
            byte[] bmpBytes = ms.GetBuffer();
            ms.Close();
            var qrImage = new BitmapImage();
            qrImage.BeginInit();
            qrImage.StreamSource = new System.IO.MemoryStream(bmpBytes);
            qrImage.EndInit();
            this.QR_Image.Source = qrImage;

            LogHelper.Info("生成二维码！！！");

            refreshTimer = new DispatcherTimer();
            // 1000 * 30 * 60 ms = 1,800,000 ms, so the code and its token are replaced every 30
            // minutes even if nobody scans.
            refreshTimer.Interval = TimeSpan.FromMilliseconds(1000 * 30 * 60);
            refreshTimer.Tick += RefreshTimer_Tick;
            refreshTimer.Start();

            pollTimer = new DispatcherTimer();
            // The current token is checked twice a second; like every DispatcherTimer tick, this
            // runs on the UI thread.
            pollTimer.Interval = TimeSpan.FromMilliseconds(500);
            pollTimer.Tick += PollTimer_Tick;
            pollTimer.Start();


        }

        /// <summary>
        /// Repeats the constructor's steps. Replacing myguid before redrawing means the next poll
        /// asks about the new code only.
        /// </summary>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            myguid = "GFTM_" + Guid.NewGuid().ToString().Replace("-", "");

            using Bitmap bmp = Create_ImgCode(myguid);

            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Bmp);
            byte[] bmpBytes = ms.GetBuffer();
            ms.Close();
            var qrImage = new BitmapImage();
            qrImage.BeginInit();
            qrImage.StreamSource = new System.IO.MemoryStream(bmpBytes);
            qrImage.EndInit();
            this.QR_Image.Source = qrImage;
        }
        /// <summary>
        /// Token encoded in the QR image currently on screen, read by each poll.
        /// </summary>
        public string myguid = "";
        public string enmyguid = "";
        private void PollTimer_Tick(object sender, EventArgs e)
        {
            // An empty or null reply means no answer this time; the tick returns and the next tick
            // tries again.
            string result = CheckAuthorize(myguid);
            if (string.IsNullOrEmpty(result))
                return;
            JObject jb = JObject.Parse(result);
            LogHelper.Info("RetCode: " + jb["RetCode"]);

            if (jb["RetCode"].ToString() == "1")
            {
                // The scanned code is used up: a new one is shown at once, so the next ticks wait
                // for a new scan instead of logging in again after a failed login.
                RefreshTimer_Tick(sender, e);
                JObject loginInf = JObject.Parse(jb["loginInf"].ToString());
                int platformType = (int)loginInf["platformType"];
                // isWeb is always 2 on this path, and the same value is stored in User below.
                int isWeb = 2;
                string userName = loginInf["userName"].ToString();
                string platformCheckCode = loginInf["platformCheckCode"].ToString();
                // rand is a new 10-character string for each login. checkCode is the MD5 of
                // "platformCheckCode=<code>&rand=<rand>", so it changes with every rand.
                string rand = Public_Class.GetRandomString(10, true, true, true, false, "");
                string checkCode = Public_Class.MD5("platformCheckCode=" + platformCheckCode + "&rand=" + rand);
                string devID = loginInf["devID"].ToString();

                string ret = "";
                // Platform type 1 goes to loginb with an empty validCode and platformCheckCode
                // itself in the checkCode slot. Every other type goes to login with the password
                // and the MD5 checkCode.
                if (platformType == 1)
                {
                    string validCode = "";
                    string password = loginInf["platformCheckCode"].ToString();
                    ret = Login(1, platformType, isWeb, userName, devID, validCode, "", rand, password);
                }
                else
                {
                    var password = loginInf["password"].ToString();
                    ret = Login(2, platformType, isWeb, userName, devID, "", password, rand, checkCode);
                }
                if (string.IsNullOrEmpty(ret))
                    return;

                JObject objresult = JObject.Parse(ret);
                LogHelper.Info(objresult.ToString());
                // Only status "1" logs the user in. Any other status leaves the window open, and
                // polling continues with the code already refreshed above.
                if (objresult["status"].ToString() == "1")
                {
                    // A missing or non-numeric field throws inside this block and is shown in a
                    // message box. Values set before the failure stay set, and no main window
                    // opens.
                    try
                    {
                        User.platformType = platformType;
                        User.isWeb = isWeb;
                        User.userID = Convert.ToInt32(objresult["userID"].ToString());
                        User.loginID = Convert.ToInt32(objresult["loginID"].ToString());
                        User.rand = rand;
                        User.checkCode = checkCode;
                        User.devID = loginInf["devID"].ToString();
                        User.SrcImgID = "";
                        UserInfo.username = objresult["userInfo"]["userName"].ToString();
                        UserInfo.name = objresult["userInfo"]["name"].ToString();
                        UserInfo.mobile = objresult["userInfo"]["mobile"].ToString();
                        UserInfo.email = objresult["userInfo"]["email"].ToString();
                        UserInfo.checkMethod = Convert.ToInt32(objresult["userInfo"]["checkMethod"]);
                        UserInfo.address = objresult["userInfo"]["address"].ToString();
                        UserInfo.country = objresult["userInfo"]["country"].ToString();
                        UserInfo.area = objresult["userInfo"]["area"].ToString();
                        UserInfo.contact = objresult["userInfo"]["contact"].ToString();
                        UserInfo.contactTel = objresult["userInfo"]["contactTel"].ToString();
                        UserInfo.contactMobile = objresult["userInfo"]["contactMobile"].ToString();
                        UserInfo.contactEmail = objresult["userInfo"]["contactEmail"].ToString();
                        UserInfo.deviceRemark = objresult["userInfo"]["deviceRemark"].ToString();
                        // An empty userCard object prints as "{}"; in that case the UserCard
                        // values are left as they were.
                        if (objresult["userInfo"]["userCard"].ToString() != "{}")
                        {
                            UserCard.cardType = Convert.ToInt32(objresult["userInfo"]["userCard"]["cardType"]);
                            UserCard.activeTime = objresult["userInfo"]["userCard"]["activeTime"].ToString();
                            UserCard.endTime = objresult["userInfo"]["userCard"]["endTime"].ToString();
                            UserCard.validMethod = Convert.ToInt32(objresult["userInfo"]["userCard"]["validMethod"]);
                            UserCard.remainCount = Convert.ToInt32(objresult["userInfo"]["userCard"]["remainCount"]);
                            UserCard.equipmentCount = Convert.ToInt32(objresult["userInfo"]["userCard"]["equipmentCount"]);
                            UserCard.attachedCardCount = Convert.ToInt32(objresult["userInfo"]["userCard"]["attachedCardCount"]);
                        }

                        MainWindow mainWindow = new MainWindow();
                        mainWindow.Show();
                        // Polling stops so no further login runs. Hide rather than Close keeps
                        // WindowX_Closing from shutting the application down.
                        pollTimer.Stop();
                        this.Hide();
                    }
                    catch (Exception ex)
                    {
                        Public_Class.MessageBoxShow(ex.Message, false);
                    }

                }
            }
            else if (jb["RetCode"].ToString() != "-1")
            {
                this.IsMaskVisible = true;
                // The call waits until the box is dismissed or 3000 ms pass, with the mask
                // covering the window meanwhile. Shutdown follows either way.
                MessageBoxTimeoutA(IntPtr.Zero, jb["RetMsg"].ToString() + "\r\n\r\n3秒后将自动关闭程序！", "提示", 0, 0, 3000);
                this.IsMaskVisible = false;
                Application.Current.Shutdown();
            }
        }
        private DispatcherTimer refreshTimer;
        private DispatcherTimer pollTimer;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MessageBoxTimeoutA")]
        public static extern int MessageBoxTimeoutA(IntPtr hWnd, String msg, String Caps, int type, Int32 Id, Int32 time);

        /// <summary>
        /// Encodes the text in byte mode at 11 pixels per module with medium (M) error correction.
        /// The returned bitmap is disposed by the callers' using declarations.
        /// </summary>
        public Bitmap Create_ImgCode(string codeNumber)
        {
            MessagingToolkit.QRCode.Codec.QRCodeEncoder qrCodeEncoder = new MessagingToolkit.QRCode.Codec.QRCodeEncoder();
            qrCodeEncoder.QRCodeEncodeMode = MessagingToolkit.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE;
            qrCodeEncoder.QRCodeScale = 11;
            qrCodeEncoder.QRCodeVersion = 0;
            qrCodeEncoder.QRCodeErrorCorrect = MessagingToolkit.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.M;
            return qrCodeEncoder.Encode(codeNumber);
        }

        public static string CheckAuthorize(string QrCode)
        {
            // Seconds from 1989-12-31 to the network time, truncated by the int cast. At
            // 1990-01-01 00:00:10 this is 86410, giving "<token>|86410" before encryption.
            System.TimeSpan ts = Convert.ToDateTime(Public_Class.GetNetDateTime(true)) - Convert.ToDateTime("1989-12-31");
            int seconds = (int)ts.TotalSeconds;
            string SignCode = QrCode + "|" + seconds.ToString();
            SignCode = GF.Public.GfCrypt.EnCrypt(SignCode, "YOUR_SIGN_KEY");
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("SignCode", SignCode);
            // Returns the raw reply text; the poll parses it as JSON with RetCode, RetMsg and, on
            // success, loginInf.
            return Class.Interface.GetInterface("GetQrLoginInf", dict, false, false);
        }
        /// <summary>
        /// type 1 selects loginb and sends validCode; any other value selects login and sends
        /// password, and the unused credential argument is dropped. Both requests also carry
        /// platformType, isWeb, userName, device, rand and checkCode.
        /// </summary>
        public static string Login(int type, int platformType, int isWeb, string userName, string devID, string validCode, string password, string rand, string checkCode)
        {
            string interfaceName = "";
            if(type == 1)
            {
                interfaceName = "loginb";
            }
            else
            {
                interfaceName = "login";
            }

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("platformType", platformType.ToString());
            dict.Add("isWeb", isWeb.ToString());
            dict.Add("userName", userName.ToString());
            dict.Add("device", devID.ToString());
            if (type == 1)
            {
                dict.Add("validCode", validCode.ToString());
            }
            else
            {
                dict.Add("password", password.ToString());

            }
            dict.Add("rand", rand.ToString());
            dict.Add("checkCode", checkCode.ToString());
            return Class.Interface.GetInterface(interfaceName, dict, false, false);
        }

        /// <summary>
        /// Closing this window ends the whole application, which is why a successful login hides it
        /// instead.
        /// </summary>
        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown(); //全部窗口关闭,整个程序即结束
        }
    }
}
