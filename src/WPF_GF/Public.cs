/*
 * Shared helpers for the app. Crypt wraps GfCrypt and adds a default-key rule. Public_Class maps
 * server status codes to messages and shows modal Panuon message boxes. It also reads app
 * settings, writes text files, hashes strings, restarts the program, builds random strings, reads
 * enum descriptions and fetches network time. The dialog helpers toggle a mask on
 * MainWindow.Instance (MessageBoxShow and its Dispatcher variant only when showMask is true), so
 * they need the main window to exist and the UI thread. The status helpers can call
 * MessageBoxCloseWindow and then Restart, which starts a new process before shutting this one
 * down.
 */
using GF.Public;
using NordaRo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Panuon.UI.Silver;
using Panuon.UI.Silver.Core;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;

namespace WPF_GF
{
    /// <summary>
    /// Both methods return an empty string for a null or empty Value without calling GfCrypt. An
    /// empty Key is swapped for a built-in default, but a null Key is passed on unchanged.
    /// </summary>
    public static class Crypt
    {
        public static string GfEnCrypt(string Key, string Value)
        {
            if (Key == "")
                Key = "DEFAULT_CRYPT_KEY";
            if (!string.IsNullOrEmpty(Value))
            {
                // GfCrypt takes the value first and the key second, the reverse of this method's
                // parameter order.
                return GfCrypt.EnCrypt(Value, Key);
            }
            return "";
        }

        public static string GfDeCrypt(string Key, string Value)
        {
            if (Key == "")
                Key = "DEFAULT_CRYPT_KEY";
            if (!string.IsNullOrEmpty(Value))
            {
                return GfCrypt.DeCrypt(Value, Key);
            }
            return "";
        }
    }

    public class Public_Class
    {
        /// <summary>
        /// 授权状态
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string dataStatus(int status)
        {
            // Returns null for any code not listed. Code -2 also returns null: it shows a blocking
            // dialog instead and calls Restart when the answer is OK. Callers must therefore treat
            // null as nothing to display.
            string msg = null;
            switch (status)
            {
                case -1:
                    msg = "用户不存在";
                    break;
                case -2: //请先关闭软件重启再进行登录操作
                    MessageBoxResult messageResult = Public_Class.MessageBoxCloseWindow("电脑端的登录授权已被手机端重置，请关闭程序重新请求授权");
                    if (messageResult == MessageBoxResult.OK)
                    {
                        Public_Class.Restart();
                    }
                    break;
                case -3://"用户两次使用登录信息 ID 不匹配
                    msg = "用户 ID 与登录信息不匹配";
                    break;
                case -4:
                    msg = "登录已过期 ";
                    break;
                case -5:
                    msg = "验证码不正确";
                    break;
                case -6:
                    msg = "同一设备一分钟内验证次数超过 1 次";
                    break;
                case -7:
                    msg = "手机号码或电子邮箱验证次数超过当天限制";
                    break;
            }
            return msg;
        }

        public static string dataStatus_1(int status)
        {
            // Codes -1 to -5 and the -2 restart dialog match dataStatus, but -6 to -9 map to card
            // messages here. The same code therefore reads differently depending on which helper
            // the caller picks.
            string msg = null;
            switch (status)
            {
                case -1:
                    msg = "用户不存在";
                    break;
                case -2: //请先关闭软件重启再进行登录操作
                    MessageBoxResult messageResult = Public_Class.MessageBoxCloseWindow("电脑端的登录授权已被手机端重置，请关闭程序重新请求授权");
                    if (messageResult == MessageBoxResult.OK)
                    {
                        Public_Class.Restart();
                    }
                    break;
                case -3://"用户两次使用登录信息 ID 不匹配
                    msg = "用户 ID 与登录信息不匹配";
                    break;
                case -4:
                    msg = "登录已过期 ";
                    break;
                case -5:
                    msg = "验证码不正确";
                    break;
                case -6:
                    msg = "卡不存在";
                    break;
                case -7:
                    msg = "卡不属于已登录的用户";
                    break;
                case -8:
                    msg = "卡已启用";
                    break;
                case -9:
                    msg = "卡已购买但未支付成功";
                    break;
            }
            return msg;
        }

        public static string dataStatus_2(int status)
        {
            // Matches dataStatus for -1 to -5, adds 0 as a failure message and has no -6 or -7.
            // Example: status -6 returns null here, while dataStatus returns a verification-limit
            // message.
            string msg = null;
            switch (status)
            {
                case 0:
                    msg = "获取失败";
                    break;
                case -1:
                    msg = "用户不存在";
                    break;
                case -2: //请先关闭软件重启再进行登录操作
                    MessageBoxResult messageResult = Public_Class.MessageBoxCloseWindow("电脑端的登录授权已被手机端重置，请关闭程序重新请求授权");
                    if (messageResult == MessageBoxResult.OK)
                    {
                        Public_Class.Restart();
                    }
                    break;
                case -3://"用户两次使用登录信息 ID 不匹配
                    msg = "用户 ID 与登录信息不匹配";
                    break;
                case -4:
                    msg = "登录已过期 ";
                    break;
                case -5:
                    msg = "验证码不正确";
                    break;
            }
            return msg;
        }

        /// <summary>
        /// MessageBoxX消息框
        /// </summary>
        /// <returns></returns>
        public static void MessageBoxShow(string content, bool showMask)
        {
            // MessageBoxX.Show returns the user's answer, so it blocks until the box is dismissed,
            // and MaskClose runs only after that.
            if (showMask)
            {
                MaskOpen();
            }
            // The main window owns the box, and the button brush comes from a fixed ARGB hex
            // string.
            MessageBoxX.Show(content, "提示", System.Windows.Application.Current.MainWindow, MessageBoxButton.OK, new Panuon.UI.Silver.Core.MessageBoxXConfigurations
            {
                MessageBoxStyle = MessageBoxStyle.VS2012,
                MessageBoxIcon = MessageBoxIcon.Error,
                ButtonBrush = Extension.ToColor("#FF15472E").ToBrush(),
            });
            if (showMask)
            {
                MaskClose();
            }
        }

        /// <summary>
        /// MessageBoxX消息框
        /// </summary>
        /// <returns></returns>
        public static void MessageBoxShow_Dispatcher(string content, bool showMask)
        {
            // Dispatcher.Invoke runs the body synchronously on the UI thread, so a worker thread
            // can call this and waits until the user dismisses the box.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (showMask)
                {
                    MaskOpen();
                }
                MessageBoxX.Show(content, "提示", System.Windows.Application.Current.MainWindow, MessageBoxButton.OK, new Panuon.UI.Silver.Core.MessageBoxXConfigurations
                {
                    MessageBoxStyle = MessageBoxStyle.VS2012,
                    MessageBoxIcon = MessageBoxIcon.Error,
                    ButtonBrush = Extension.ToColor("#FF15472E").ToBrush(),
                });
                if (showMask)
                {
                    MaskClose();
                }
            });
        }

        /// <summary>
        /// MessageBoxX消息框OK\Cancel
        /// </summary>
        /// <returns></returns>
        public static MessageBoxResult MessageBoxShowOKCancel(string title,string content)
        {
            // The mask is always raised here, and the result is returned only after MaskClose, so
            // the mask is gone by the time callers act on the answer.
            MaskOpen();
            MessageBoxResult result = MessageBoxX.Show(content, title, System.Windows.Application.Current.MainWindow, MessageBoxButton.OKCancel, new Panuon.UI.Silver.Core.MessageBoxXConfigurations
            {
                OKButton = "确定",
                CancelButton = "取消",
                MessageBoxStyle = MessageBoxStyle.VS2012,
                MessageBoxIcon = MessageBoxIcon.Info,
                ButtonBrush = Extension.ToColor("#FF15472E").ToBrush(),
                ReverseButtonSequence = true,
                MaxContentHeight = 150
            });
            MaskClose();
            return result;
        }

        /// <summary>
        /// MessageBoxX消息框OK\Cancel
        /// </summary>
        /// <returns></returns>
        public static MessageBoxResult MessageBoxShowOKCancel(string content)
        {
            // Same as the titled overload, but with a fixed title, the error icon instead of the
            // info icon, and no content height limit.
            MaskOpen();
            MessageBoxResult result = MessageBoxX.Show(content, "提示", System.Windows.Application.Current.MainWindow, MessageBoxButton.OKCancel, new Panuon.UI.Silver.Core.MessageBoxXConfigurations
            {
                OKButton = "确定",
                CancelButton = "取消",
                MessageBoxStyle = MessageBoxStyle.VS2012,
                MessageBoxIcon = MessageBoxIcon.Error,
                ButtonBrush = Extension.ToColor("#FF15472E").ToBrush(),
                ReverseButtonSequence = true
            });
            MaskClose();
            return result;
        }

        /// <summary>
        /// MessageBoxX消息框关闭程序判断
        /// </summary>
        /// <returns></returns>
        public static MessageBoxResult MessageBoxCloseWindow(string content)
        {
            // The box has a single OK button relabelled for restarting, and the status helpers
            // call Restart only when this returns OK.
            MaskOpen();
            MessageBoxResult result = MessageBoxX.Show(content, "提示", System.Windows.Application.Current.MainWindow, MessageBoxButton.OK, new Panuon.UI.Silver.Core.MessageBoxXConfigurations
            {
                OKButton = "重启程序",
                MessageBoxStyle = MessageBoxStyle.VS2012,
                MessageBoxIcon = MessageBoxIcon.Error,
                ButtonBrush = Extension.ToColor("#FF15472E").ToBrush(),
            });
            MaskClose();
            return result;
        }

        public static void MaskOpen()
        {
            // MaskOpen and MaskClose do not nest: both set one boolean, so a single MaskClose
            // hides the mask even while another dialog is still open.
            MainWindow.Instance.IsMaskVisible = true;
        }
        public static void MaskClose()
        {
           MainWindow.Instance.IsMaskVisible = false;
        }

        /// <summary>
        ///  读取AppSettings
        /// </summary>
        /// <returns>获取的信息</returns>
        public static string GetAppConfig(string strKey)
        {
            // Compares keys with ==, so the match is exact and case-sensitive, and a missing key
            // returns null. Example: with only "Port" configured, GetAppConfig("port") returns
            // null.
            foreach (string key in ConfigurationManager.AppSettings)
            {
                if (key == strKey)
                {
                    return ConfigurationManager.AppSettings[strKey];
                }
            }
            return null;
        }

        public static void WriteTxt(Object content, string name)
        {
            // Writes to the application's base directory, not the current directory. Example: name
            // "abc" writes Log_abc.txt there, and FileMode.Create replaces any existing file, so
            // only the latest content is kept.
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory; //获取应用程序路径
            string txtName = "Log_" + name + ".txt";
            string fullName = System.IO.Path.Combine(baseDirectory, txtName);
            FileStream fs = new FileStream(fullName, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);

            // Write(object) writes the string form of content, and writes nothing for null.
            sw.Write(content);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String MD5(string s)
        {
            // Hashes the UTF-8 bytes of s; s must not be null, because Encoding.GetBytes rejects a
            // null string.
            System.Security.Cryptography.MD5 mD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            bytes = mD5.ComputeHash(bytes);
            mD5.Clear();
            string ret = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte becomes lowercase hex padded to two digits, e.g. 10 gives "0a" and 255
                // gives "ff".
                ret += Convert.ToString(bytes[i], 16).PadLeft(2, '0');
            }

            return ret.PadLeft(32, '0');
        }

        /// <summary>
        /// 保存后重启当前程序
        /// </summary>
        public static void Restart()
        {
            // Sleeps one second on the calling thread, which freezes the UI when called from it.
            // It then starts the executable in the base directory without the shell and shuts this
            // application down, so the new instance is launched before this one exits.
            Thread.Sleep(1000);//不阻塞的话弹窗会有小延时
            Process p = new Process();
            p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "NordaRo.exe";
            p.StartInfo.UseShellExecute = false;
            p.Start();
            Application.Current.Shutdown();
        }

        /// <summary>  
        /// 获取随机字符串  
        /// </summary>  
        /// <param name="length">字符串长度</param>  
        /// <param name="useNum">使用数字</param>  
        /// <param name="useLow">使用小写字符</param>  
        /// <param name="useUpp">使用大写字符</param>  
        /// <param name="useSpe">使用特殊字符</param>  
        /// <param name="custom">自定义字符串</param>  
        /// <returns>返回随机字符串</returns>  
        public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
        {
            byte[] b = new byte[4];
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            // The pool is custom followed by each enabled set, in the order digits, lowercase,
            // uppercase, special. s starts as null, so length 0 returns null rather than an empty
            // string.
            string s = null, str = custom;
            if (useNum == true) { str += "0123456789"; }
            if (useLow == true) { str += "abcdefghijklmnopqrstuvwxyz"; }
            if (useUpp == true) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
            if (useSpe == true) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
            for (int i = 0; i < length; i++)
            {
                rng.GetBytes(b);
                // Four random bytes form a uint, reduced modulo the pool length to pick an index.
                // Example: digits only give a pool of 10, so 1234567 picks index 7, the character
                // '7'. The pool must be non-empty whenever length is positive.
                s += str.Substring((int)(BitConverter.ToUInt32(b, 0) % (uint)str.Length), 1);
            }
            return s;
        }

        public static string GetEnumDescription(Enum enumValue)
        {
            //获取当前枚举的内容
            String str = enumValue.ToString();
            //根据枚举值内容获取枚举值
            System.Reflection.FieldInfo field = enumValue.GetType().GetField(str);
            // enumValue must be a single declared member, because GetField looks up the field by
            // its ToString text. Only the first DescriptionAttribute is read, and a fixed fallback
            // text is returned when there is none.
            object[] objs = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);    //获取描述属性
            if (objs == null || objs.Length == 0) return "新建文档";
            System.ComponentModel.DescriptionAttribute descriptionAttribute = (System.ComponentModel.DescriptionAttribute)objs[0];
            return descriptionAttribute.Description;
        }

        public static DateTime GetNetDateTime(bool GetLocal=false)
        {
            System.Net.WebRequest request = null;
            System.Net.WebResponse response = null;
            System.Net.WebHeaderCollection headerCollection = null;
            string datetime = string.Empty;
            try
            {
                // Requests a fixed public HTTPS site only to read its Date response header, which
                // gives a time independent of the local clock. The 5000 ms timeout bounds the
                // wait.
                request = System.Net.WebRequest.Create("https://www.baidu.com");
                request.Timeout = 5000;
                request.Credentials = System.Net.CredentialCache.DefaultCredentials;
                response = request.GetResponse();
                headerCollection = response.Headers;
                foreach (var h in headerCollection.AllKeys)
                {
                    if (h == "Date")
                    {
                        datetime = headerCollection[h];
                        // If DateTime.Parse fails on the header text, the exception lands in the
                        // catch and the fallback value is returned.
                        return DateTime.Parse(datetime);
                    }
                }
                // With no Date header, or after any exception, the result is DateTime.Now when
                // GetLocal is true and default(DateTime) otherwise.
                return GetLocal? DateTime.Now: new DateTime();
            }
            catch (Exception) //读取网站日期时间出错则读本地时间
            {
                return GetLocal ? DateTime.Now : new DateTime();
            }
            finally
            {
                // The finally block aborts the request and closes the response on every path,
                // including the early return inside the loop.
                if (request != null)
                {
                    request.Abort();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (headerCollection != null)
                {
                    headerCollection.Clear();
                }
            }
        }//GetNetDateTime
    }
}
