/*
 * Signs a user in with a phone number and an SMS code, then opens the main window. The send button
 * checks the number, starts a 60-second resend countdown, derives a device id and a check code
 * with MD5, and asks the server for a code through GetValidCode. The login button sends the same
 * user name, device id and check code along with the typed code. On success the reply is copied
 * into the static User, UserInfo and UserCard holders before MainWindow is shown. The send step
 * therefore has to run first, or the login request goes out with an empty user name and device id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using AutoUpgradeProgram.GeneralMethod;
using NordaRo.Class;
using Newtonsoft.Json.Linq;
using PanuonUI = Panuon.UI.Silver;
using WPF_GF;

namespace NordaRo.QRUI
{
    public partial class Login : PanuonUI.WindowX
    {
        /// <summary>
        /// Ticks once a second while the resend button is locked; it is created once in the
        /// constructor and restarted on each send.
        /// </summary>
        private DispatcherTimer countdownTimer;
        /// <summary>
        /// Seconds left before a code can be requested again; the tick handler counts it down and
        /// puts it back to 60 when it reaches zero.
        /// </summary>
        private int countdownSeconds = 60;
        private int platformType = 1;
        private int isWeb = 2;
        private string strIp = "";
        private string platformCheckCode = "YOUR_PLATFORM_CHECK_CODE";
        /// <summary>
        /// rand is hashed into checkCode and sent with both requests; checkCode, devID and userName
        /// are set by the send click and reused by the login click.
        /// </summary>
        public string rand = "";
        public string checkCode = "";
        public string devID = "";
        public string userName = "";
        public Login()
        {
            LogHelper.Init();
            InitializeComponent();
            InitializeTimer();
            strIp = GetIp();
            LogHelper.Init();
        }
        private void InitializeTimer()
        {
            countdownTimer = new DispatcherTimer();
            countdownTimer.Interval = TimeSpan.FromSeconds(1);
            countdownTimer.Tick += CountdownTimer_Tick;
        }
        /// <summary>
        /// Returns the last IPv4 address in the host's DNS entry, skipping IPv6 entries; it returns
        /// an empty string when there is no IPv4 address.
        /// </summary>
        private string GetIp()
        {
            string strIp = "";
            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress address in hostEntry.AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    strIp = address.ToString();
                }
            }
            return strIp;
        }
        /// <summary>
        /// Example: the first tick after a send takes 60 to 59 and shows 59. The tick that reaches
        /// 0 stops the timer, resets the counter and restores the button's colour and text, so the
        /// next send starts again from 60.
        /// </summary>
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            countdownSeconds--;
            if (countdownSeconds > 0)
            {
                SendCodeButton.Content = $"{countdownSeconds}秒后重发";
            }
            else
            {
                countdownTimer.Stop();
                countdownSeconds = 60;
                SendCodeButton.IsEnabled = true;
                SendCodeButton.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF15472E");
                SendCodeButton.Content = "发送验证码";
            }
        }
        private void SendCodeButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the length is checked, so any 11-character entry passes, digits or not.
            if (string.IsNullOrWhiteSpace(usernameTextBox.Text) || usernameTextBox.Text.Length != 11)
            {
                MessageBox.Show("请输入正确的手机号", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                // The button is locked and the countdown started before the request, so the button
                // stays locked even when the request fails.
                SendCodeButton.IsEnabled = false;
                SendCodeButton.Background = Brushes.Gray;
                countdownTimer.Start();
                userName = usernameTextBox.Text;
                // The device id is the MD5 of the phone number followed by the local IP, so the
                // same number on another address yields another id.
                devID = Public_Class.MD5(userName + strIp);
                // The check code hashes a fixed query-style text made of the platform code and
                // rand; it depends on neither the phone number nor the typed code.
                checkCode = Public_Class.MD5("platformCheckCode=" + platformCheckCode + "&rand=" + rand);
                var result = GetValidCode(0, platformType, isWeb, userName, devID, rand, checkCode, "");
                JObject reply = JObject.Parse(result);
                if (reply["status"].ToString() != "1")
                {
                    MessageBox.Show("获取验证码失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }
        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(verificationCodeBox.Text))
            {
                MessageBox.Show("请输入验证码", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            var validcode = verificationCodeBox.Text;
            // Uses the values stored by the last send click, so the code is checked against the
            // same user name, device id and check code it was issued for.
            var result = GetValidCode(1, platformType, isWeb, userName, devID, rand, checkCode, validcode);
            JObject JTamp = JObject.Parse(result);
            LogHelper.Info(JTamp.ToString());
            if (JTamp["status"].ToString() == "1")
            {
                try
                {
                    // These static holders are read by the rest of the application. A missing key
                    // or a value that does not convert throws here and is caught below, which
                    // leaves the login window open; fields set before the failure keep their new
                    // values.
                    User.platformType = platformType;
                    User.isWeb = isWeb;
                    User.userID = Convert.ToInt32(JTamp["userID"].ToString());
                    User.loginID = Convert.ToInt32(JTamp["loginID"].ToString());
                    User.rand = rand;
                    User.checkCode = checkCode;
                    User.devID = devID;
                    User.SrcImgID = "";
                    //存储登录用户信息
                    UserInfo.username = JTamp["userInfo"]["userName"].ToString();
                    UserInfo.name = JTamp["userInfo"]["name"].ToString();
                    UserInfo.mobile = JTamp["userInfo"]["mobile"].ToString();
                    UserInfo.email = JTamp["userInfo"]["email"].ToString();
                    UserInfo.checkMethod = Convert.ToInt32(JTamp["userInfo"]["checkMethod"]);
                    UserInfo.address = JTamp["userInfo"]["address"].ToString();
                    UserInfo.country = JTamp["userInfo"]["country"].ToString();
                    UserInfo.area = JTamp["userInfo"]["area"].ToString();
                    UserInfo.contact = JTamp["userInfo"]["contact"].ToString();
                    UserInfo.contactTel = JTamp["userInfo"]["contactTel"].ToString();
                    UserInfo.contactMobile = JTamp["userInfo"]["contactMobile"].ToString();
                    UserInfo.contactEmail = JTamp["userInfo"]["contactEmail"].ToString();
                    UserInfo.deviceRemark = JTamp["userInfo"]["deviceRemark"].ToString();
                    // An empty JSON object for userCard means there is no account card, and the
                    // UserCard values are then left as they were.
                    if (JTamp["userInfo"]["userCard"].ToString() != "{}")
                    {
                        //用户账户信息
                        UserCard.cardType = Convert.ToInt32(JTamp["userInfo"]["userCard"]["cardType"]);
                        UserCard.activeTime = JTamp["userInfo"]["userCard"]["activeTime"].ToString();
                        UserCard.endTime = JTamp["userInfo"]["userCard"]["endTime"].ToString();
                        UserCard.validMethod = Convert.ToInt32(JTamp["userInfo"]["userCard"]["validMethod"]);
                        UserCard.remainCount = Convert.ToInt32(JTamp["userInfo"]["userCard"]["remainCount"]);
                        UserCard.equipmentCount = Convert.ToInt32(JTamp["userInfo"]["userCard"]["equipmentCount"]);
                        UserCard.attachedCardCount = Convert.ToInt32(JTamp["userInfo"]["userCard"]["attachedCardCount"]);
                    }

                    //前台界面的展示
                    MainWindow mainWindow = new MainWindow();
                    mainWindow.Show();
                    this.Hide();
                }
                catch (Exception ex)
                {
                    Public_Class.MessageBoxShow(ex.Message, false);
                }
            }
            else
            {
                MessageBox.Show("登录失败，请检查验证码是否正确！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        /// <summary>
        /// Builds the parameters for one of two server calls and returns the raw reply text. An
        /// itype of 0 calls getValidCode to send a code, and any other value calls loginb.
        /// validCode is added only when itype is exactly 1, so for 0 the validCode argument is
        /// ignored.
        /// </summary>
        public static string GetValidCode(int itype, int platformType, int isWeb, string userName, string devID, string rand, string checkCode, string validCode)
        {
            //参数说明
            //platformType         合作平台类型 
            //isWeb                中文web登录
            //userName             用户名
            //device               客户端设备
            //validCode            验证码
            //rand                 随机数
            //checkCode            验证 
            string methodName = "";
            if (itype == 0)//获取验证码
            {
                methodName = "getValidCode";//手机接收验证码
            }
            else//手机登录
            {
                methodName = "loginb";//手机端验证码登录
            }
            Dictionary<string, string> par = new Dictionary<string, string>();
            par.Add("platformType", platformType.ToString());
            par.Add("isWeb", isWeb.ToString());
            par.Add("userName", userName.ToString());
            par.Add("device", devID.ToString());
            if (itype == 1)//手机登录
            {
                par.Add("validCode", validCode);
            }
            par.Add("rand", rand.ToString());
            par.Add("checkCode", checkCode.ToString());
            return Interface.GetInterface(methodName, par, false, false);
        }

        /// <summary>
        /// Closing the login window ends the whole application, including any windows hidden
        /// earlier.
        /// </summary>
        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
