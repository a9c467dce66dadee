using GF.Public;
using Microsoft.AspNetCore.Builder;
using NordaRo.Class;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using TrademarkServer;
using WPF_GF;
using Xunit;

namespace NordaRo.Tests
{
    /// <summary>
    /// Hosts the server stand-in in-process on a free loopback port, points the program at it through its
    /// own settings (Test.txt for Interface, the Url setting for uploads) and signs in as QR_2 does.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public WebApplication App { get; }
        public string Url { get; }

        public ServerFixture()
        {
            App = ServerHost.Build("http://127.0.0.1:0");
            App.StartAsync().GetAwaiter().GetResult();
            Url = ServerHost.Address(App);
            File.WriteAllText("Test.txt", Url);
            string config = Path.Combine(AppContext.BaseDirectory, "ServerTests.config");
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings><add key=\"Url\" value=\""
                + Crypt.GfEnCrypt("CRYPT_KEY_PLACEHOLDER", Url) + "\" /></appSettings></configuration>");
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", config);
            // LogHelper.Init reads log4net.config from the working directory, joined as on Windows.
            string logConfig = Directory.GetCurrentDirectory() + "\\log4net.config";
            if (!File.Exists(logConfig)) File.Copy(Path.Combine(AppContext.BaseDirectory, "log4net.config"), logConfig);
            AutoUpgradeProgram.GeneralMethod.LogHelper.Init();
            SignIn();
        }

        /// <summary>The QR sign-in of QR_2: GetQrLoginInf with the signed code, then login with the check code.</summary>
        public static JObject SignIn()
        {
            string signCode = GfCrypt.EnCrypt("GFTM_test|" + (int)(DateTime.Now - new DateTime(1989, 12, 31)).TotalSeconds, "YOUR_SIGN_KEY");
            JObject loginInf = (JObject)JObject.Parse(Interface.GetInterface("GetQrLoginInf", new Dictionary<string, string> { { "SignCode", signCode } }, false))["loginInf"];
            string rand = Public_Class.GetRandomString(10, true, true, true, false, "");
            string checkCode = Public_Class.MD5("platformCheckCode=" + loginInf["platformCheckCode"] + "&rand=" + rand);
            JObject login = JObject.Parse(Interface.GetInterface("login", new Dictionary<string, string>
            {
                { "platformType", loginInf["platformType"].ToString() }, { "isWeb", "2" }, { "userName", loginInf["userName"].ToString() },
                { "device", loginInf["devID"].ToString() }, { "password", "" }, { "rand", rand }, { "checkCode", checkCode },
            }, false));
            User.platformType = (int)loginInf["platformType"];
            User.isWeb = 2;
            User.userID = (int)login["userID"];
            User.loginID = (int)login["loginID"];
            User.rand = rand;
            User.checkCode = checkCode;
            return login;
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            File.Delete("Test.txt");
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
