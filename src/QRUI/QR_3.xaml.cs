/*
 * Manual form of the QR login, where the user types a code and presses the button instead of
 * scanning. The code is signed with the network time and sent to GetQrLoginInfb. A reply with
 * RetCode 1 carries login details that drive the same login call and static user setup as the
 * scanning window. On success the main window opens and this one hides. RetCode -1 shows an error
 * and clears the text box, and any other code is ignored, so the user can simply try again.
 */
using AutoUpgradeProgram.GeneralMethod;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GF.Public;
using WPF_GF;

namespace NordaRo.QRUI
{
    /// <summary>
    /// QR_3.xaml 的交互逻辑
    /// </summary>
    public partial class QR_3 : Panuon.UI.Silver.WindowX
    {
        public QR_3()
        {
            InitializeComponent();
            LogHelper.Init();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Surrounding whitespace is trimmed before signing; type 1 selects the GetQrLoginInfb
            // interface.
            string result = GetQrLoginInf(textbox.Text.Trim(),1);
            // An empty reply does nothing, and the user can press the button again.
            if (string.IsNullOrEmpty(result))
                return;
            JObject jb = JObject.Parse(result);
            LogHelper.Info("RetCode: " + jb["RetCode"]);
            
            if (jb["RetCode"].ToString() == "1")
            {
                JObject loginInf = JObject.Parse(jb["loginInf"].ToString());
                int platformType = (int)loginInf["platformType"];
                int isWeb = 2;
                string userName = loginInf["userName"].ToString();
                string platformCheckCode = loginInf["platformCheckCode"].ToString();
                string rand = Public_Class.GetRandomString(10, true, true, true, false, "");
                // checkCode is the MD5 of "platformCheckCode=<code>&rand=<rand>", using a new
                // 10-character rand on each press.
                string checkCode = Public_Class.MD5("platformCheckCode=" + platformCheckCode + "&rand=" + rand);
                string devID = loginInf["devID"].ToString();

                string ret = "";
                // Platform type 1 calls loginb with platformCheckCode itself as the checkCode
                // argument; other types call login with the password and the MD5 checkCode.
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
                // Only status "1" logs in; any other status leaves the window open for another
                // attempt.
                if (objresult["status"].ToString() == "1")
                {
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
                        // An empty userCard object prints as "{}", and then the UserCard values
                        // are left untouched.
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
                        // Hidden, not closed, because WindowX_Closing would end the application.
                        this.Hide();
                    }
                    catch (Exception ex)
                    {
                        Public_Class.MessageBoxShow(ex.Message, false);
                    }
                    
                }
            }
            else if (jb["RetCode"].ToString() == "-1")
            {
                Public_Class.MessageBoxShow("验证码输入错误，请重新输入！！！", false);
                textbox.Text = "";
                return;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Builds the login request. type 1 sends validCode to loginb, any other value sends
        /// password to login, and rand and checkCode go with both.
        /// </summary>
        public static string Login(int type, int platformType, int isWeb, string userName, string devID, string validCode, string password, string rand, string checkCode)
        {
            string interfaceName = "";
            if (type == 1)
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
        /// type 1 selects GetQrLoginInfb, and any other value selects GetQrLoginInf.
        /// </summary>
        public static string GetQrLoginInf(string CheckCode, int type)
        {
            string interfaceName = "";
            if (type == 1)
            {
                interfaceName = "GetQrLoginInfb";
            }
            else
            {
                interfaceName = "GetQrLoginInf";
            }

            System.TimeSpan ts = Convert.ToDateTime(Public_Class.GetNetDateTime(true)) - Convert.ToDateTime("1989-12-31");
            // Convert.ToInt32 rounds to the nearest second, so 86410.6 s becomes 86411 where an
            // int cast would give 86410.
            int seconds = Convert.ToInt32(ts.TotalSeconds);
            string SignCode = CheckCode + "|" + seconds.ToString();
            SignCode = GF.Public.GfCrypt.EnCrypt(SignCode, "YOUR_SIGN_KEY");
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("SignCode", SignCode);
            return Class.Interface.GetInterface(interfaceName, dict, true, false);
        }

        /// <summary>
        /// Closing this window shuts the application down; a successful login hides it instead.
        /// </summary>
        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown(); //全部窗口关闭,整个程序即结束
        }
    }
}
