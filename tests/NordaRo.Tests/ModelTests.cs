/*
 * Unit tests for the monitoring-case model's per-property validation and the query-type code
 * table, plus login-log view model tests that need the server. The log tests join the "server"
 * collection, so ServerFixture has already started the in-process server and signed in before they
 * run, and they share its static User state.
 */
using NordaRo.Class;
using NordaRo.Models;
using NordaRo.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using WPF_GF;
using Xunit;

namespace NordaRo.Tests
{
    public class ModelTests
    {
        [Fact]
        public void MonitorCaseValidationRules()
        {
            // CompanyName is left unset on purpose. The indexer returns null for a valid property
            // and a message for an invalid one.
            var model = new MonitorCaseModel { MarkCnName = "华远", ContactNumber = "13812345678", TargetEnterprise = "甲企业" };
            Assert.Null(model["MarkCnName"]);
            Assert.Null(model["ContactNumber"]);
            Assert.True(model.IsValidated);

            // IsValidated was true just above and turns false only after the empty CompanyName has
            // been read through the indexer. The test therefore expects it to reflect only the
            // properties checked so far, and the order of these reads matters.
            Assert.Equal("单位名称不能为空", model["CompanyName"]);
            Assert.False(model.IsValidated);
            model.CompanyName = "测试公司";
            Assert.Null(model["CompanyName"]);
            Assert.True(model.IsValidated);

            // A three-digit number fails, while both an 11-digit mobile number and an area-code
            // landline with a dash pass.
            model.ContactNumber = "123";
            Assert.Equal("联系电话格式错误", model["ContactNumber"]);
            model.ContactNumber = "010-62345678";
            Assert.Null(model["ContactNumber"]);

            // Latin letters in the Chinese name and Chinese characters in the English name each
            // give their own message.
            model.MarkCnName = "商标ABC";
            Assert.Equal("请勿输入非中文字符", model["MarkCnName"]);
            model.MarkEngName = "AB商标";
            Assert.Equal("请勿输入中文字符", model["MarkEngName"]);
        }

        [Fact]
        public void EveryQueryTypeOfTheMenuHasItsOwnTypeCode()
        {
            // The menu's query types, mapped in order, must give exactly these codes. The gaps
            // (5–7, 9, 11) show that a code is not the entry's position.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 8, 10, 12 }, Parameter.QueryType_shuzu.Select(Parameter.ChangeTypeCode));
        }
    }

    [Collection("server")]
    public class LoginLogTests
    {
        [Fact]
        public void LoginLogListsThisMonthsSignInAndFiltersByRange()
        {
            // Signs in again so that this month's log holds at least one entry. Only the month is
            // compared, not the year.
            ServerFixture.SignIn();
            var log = new Log_ViewModel();
            Assert.NotEmpty(log.GridList);
            Assert.All(log.GridList, l => Assert.Equal(DateTime.Now.Month, DateTime.Parse(l.DateTime).Month));

            // A one-day range a year back, in which no sign-in is expected.
            log.Month_FirstDay = DateTime.Today.AddYears(-1);
            log.Month_LastDay = DateTime.Today.AddYears(-1).AddDays(1);
            log.SearchCommd.Execute(null);
            Assert.Empty(log.GridList);

            // Reset restores a range starting on the first of a month and reloads the list.
            log.ResetCommd.Execute(null);
            Assert.NotEmpty(log.GridList);
            Assert.Equal(1, log.Month_FirstDay.Day);
        }

        [Fact]
        public void LoginLogShowsTheDeviceAsSentAndStaysEmptyWhenRefused()
        {
            // Both GET forms of Interface send values such as a device name with &, =, + and # whole.
            var login = new Dictionary<string, string> { { "platformType", "2" }, { "isWeb", "2" }, { "userName", "u" }, { "password", "" }, { "rand", "" }, { "checkCode", "" } };
            // The two calls differ only by the extra false argument that picks the other GET form.
            // Each device ends in a or b, so the assertions show which form delivered its value
            // whole.
            Interface.GetInterface("login", new Dictionary<string, string>(login) { { "device", "PC&isWeb=1+2#a" } }, false);
            Interface.GetInterface("login", new Dictionary<string, string>(login) { { "device", "PC&isWeb=1+2#b" } }, false, false);
            ServerFixture.SignIn();
            var devices = new Log_ViewModel().GridList.Select(l => l.LgnDevice).ToList();
            Assert.Contains("PC&isWeb=1+2#a", devices);
            Assert.Contains("PC&isWeb=1+2#b", devices);

            // A refused list (another user's) leaves the log empty.
            int userID = User.userID;
            try
            {
                // userID 0 makes the list request for another user. The finally block restores the
                // static ID, because later tests sign requests with it.
                User.userID = 0;
                Assert.Empty(new Log_ViewModel().GridList);
            }
            finally
            {
                User.userID = userID;
            }
        }
    }
}
