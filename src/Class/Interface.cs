/*
 * Builds requests to handler endpoints on a server base address and returns the response body as a
 * string. GetInterface sends the fields as a GET query string and PostInterface sends them as a
 * url-encoded form body; with isUse set, both put the login fields from Parameter.CommonList ahead
 * of the caller's fields. These three catch any failure, log it, show a busy message through
 * Public_Class and return "", so callers must treat an empty result as failure. PostJson and
 * GetQuery take a full URL instead, have no catch, and let exceptions reach the caller.
 */
using AutoUpgradeProgram.GeneralMethod;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows;
using WPF_GF;

namespace NordaRo.Class
{
    /// <summary>
    /// The base address web_url is set once, when the class is first used: the text of Test.txt in
    /// the working directory if that file exists, otherwise the App.config "Url" value passed
    /// through WPF_GF.Crypt.GfDeCrypt. Changing either source afterwards has no effect until the
    /// process restarts.
    /// </summary>
    public class Interface
    {
        /// <summary>
        /// 读取App.config里的服务器地址
        /// </summary>
        private static string web_url = File.Exists("Test.txt") ? File.ReadAllText("Test.txt") : WPF_GF.Crypt.GfDeCrypt("CRYPT_KEY_PLACEHOLDER", WPF_GF.Public_Class.GetAppConfig("Url"));
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="InterfaceName">接口名称</param>
        /// <param name="dic">传递参数</param>
        /// <param name="isUse">是否使用默认参数</param>
        /// <returns></returns>
        public static string GetInterface(string InterfaceName, Dictionary<string, string> dic, bool isUse = false)
        {
            string str = "";
            try
            {
                string url;
                string keyandvalue = "";
                if (isUse)
                {
                    // CommonList builds a fresh dictionary on every call, so it is built twice
                    // here, and a key present in both it and dic appears twice in the query.
                    if (Parameter.CommonList().Count > 0)
                        Parameter.CommonList().ToList().ForEach(delegate (KeyValuePair<string, string> x)
                        {
                            keyandvalue = keyandvalue + x.Key + "=" + System.Net.WebUtility.UrlEncode(x.Value) + "&";
                        });
                }
                // Keys go in unencoded and values go through WebUtility.UrlEncode, with each pair
                // followed by "&". With no common fields and dic {name: "a b", page: "1"}, this
                // builds "name=a+b&page=1&", and the trim below leaves "name=a+b&page=1". A null
                // dic throws here, and the catch turns that into an empty result.
                dic.ToList().ForEach(delegate (KeyValuePair<string, string> item)
                {
                    keyandvalue = keyandvalue + item.Key + "=" + System.Net.WebUtility.UrlEncode(item.Value) + "&";
                });
                keyandvalue = keyandvalue.TrimEnd('&');
                // With no fields at all, the URL still ends in "?".
                url = web_url + "/handler/" + InterfaceName + ".ashx?" + keyandvalue;
                using (HttpClient httpClient = new HttpClient())
                {

                    // .Result blocks the calling thread until the reply arrives. GetStringAsync
                    // fails on a non-success status, so an error page is never returned as data on
                    // this path.
                    str = httpClient.GetStringAsync(url).Result;
                }
            }
            catch (Exception ex)
            {
                // Because .Result wraps failures in an AggregateException, the logged text is
                // usually that wrapper's message rather than the inner HTTP error.
                LogHelper.Error(ex.Message);
                Public_Class.MessageBoxShow_Dispatcher("当前服务器繁忙，请稍后重试！！！", true);
            }
            return str;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="InterfaceName">接口名称</param>
        /// <param name="dic">传递参数</param>
        /// <param name="isUse">是否使用默认参数</param>
        /// <returns></returns>
        public static string GetInterface(string InterfaceName, Dictionary<string, string> dic, bool isUse = false, bool isShowMask = false)
        {
            // Works like the overload above, except that the message text differs and the mask
            // flag comes from isShowMask instead of being fixed to true.
            string str = "";
            try
            {
                string url;
                string keyandvalue = "";
                if (isUse)
                {
                    if (Parameter.CommonList().Count > 0)
                        Parameter.CommonList().ToList().ForEach(delegate (KeyValuePair<string, string> x)
                        {
                            keyandvalue = keyandvalue + x.Key + "=" + System.Net.WebUtility.UrlEncode(x.Value) + "&";
                        });
                }
                dic.ToList().ForEach(delegate (KeyValuePair<string, string> item)
                {
                    keyandvalue = keyandvalue + item.Key + "=" + System.Net.WebUtility.UrlEncode(item.Value) + "&";
                });
                keyandvalue = keyandvalue.TrimEnd('&');
                url = web_url + "/handler/" + InterfaceName + ".ashx?" + keyandvalue;
                using (HttpClient httpClient = new HttpClient())
                {

                    str = httpClient.GetStringAsync(url).Result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
                Public_Class.MessageBoxShow_Dispatcher("当前服务器繁忙，请稍后重试！！", isShowMask);
            }
            return str;
        }
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="InterfaceName">接口名称</param>
        /// <param name="dic">传递参数</param>
        /// <param name="isUse">是否使用默认参数</param>
        /// <returns></returns>
        public static string PostInterface(string InterfaceName, Dictionary<string, string> dic, bool isUse = false)
        {
            string str = "";
            try
            {
                string url;
                url = web_url + "/handler/" + InterfaceName + ".ashx";
                using (HttpClient httpClient = new HttpClient())
                {
                    // This five-minute limit applies only to posts; the GET path keeps
                    // HttpClient's default of 100 seconds.
                    httpClient.Timeout = TimeSpan.FromMinutes(5);
                    // A list rather than a dictionary keeps every pair, so a key in both the
                    // common fields and dic is posted twice, with the common one first.
                    var values = new List<KeyValuePair<string, string>>();
                    if (isUse)
                    {
                        if (Parameter.CommonList().Count > 0)

                            Parameter.CommonList().ToList().ForEach(item => values.Add
                                (new KeyValuePair<string, string>(
                                 item.Key.ToString(), string.IsNullOrEmpty(item.Value) ? "" : item.Value.ToString()
                              )));
                    }
                    // Unlike GetInterface, this accepts a null or empty dic and then sends only
                    // the common fields, or nothing. Null or empty common values and null or
                    // whitespace dic values are sent as "".
                    if (dic != null && dic.Count() > 0)
                    {
                        dic.ToList().ForEach(item => values.Add
                                (new KeyValuePair<string, string>(
                                 item.Key.ToString(), string.IsNullOrWhiteSpace(item.Value) ? "" : item.Value.ToString()
                              )));
                    }

                    // FormUrlEncodedContent encodes both keys and values and sets the
                    // application/x-www-form-urlencoded content type.
                    var content = new FormUrlEncodedContent(values);
                    // PostAsync does not fail on an error status, so a server error page comes
                    // back as the result string.
                    var responseMsg = httpClient.PostAsync(url, content).Result;
                    str = responseMsg.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
                Public_Class.MessageBoxShow_Dispatcher("当前服务器繁忙，请稍后重试！！！", true);
            }
            return str;
        }
        /// <summary>
        /// Posts jsonData as UTF-8 to apiUrl exactly as given, not under web_url. On a non-success
        /// status, GetResponse throws a WebException that is not caught here.
        /// </summary>
        public static string PostJson(string apiUrl, string jsonData)
        {
            // The direct cast throws InvalidCastException if apiUrl is not an HTTP or HTTPS
            // address.
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(apiUrl);
            request.Method = "POST";
            request.ContentType = "application/json";
            byte[] dataBytes = Encoding.UTF8.GetBytes(jsonData);
            request.ContentLength = dataBytes.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(dataBytes, 0, dataBytes.Length);
            }
            using (var response = (System.Net.HttpWebResponse)request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
        /// <summary>
        /// The caller must put any parameters into urlWithParams already encoded. The body is read
        /// as UTF-8 whatever charset the response declares.
        /// </summary>
        public static string GetQuery(string urlWithParams)
        {
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(urlWithParams);
            request.Method = "GET";
            request.ContentType = "application/json";

            using (var response = (System.Net.HttpWebResponse)request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
