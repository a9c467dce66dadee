using NordaRo.Models;
using NordaRo.ViewModel;
using System;
using System.Linq;
using Xunit;

namespace NordaRo.Tests
{
    public class ModelTests
    {
        [Fact]
        public void MonitorCaseValidationRules()
        {
            var model = new MonitorCaseModel { MarkCnName = "华远", ContactNumber = "13812345678", TargetEnterprise = "甲企业" };
            Assert.Null(model["MarkCnName"]);
            Assert.Null(model["ContactNumber"]);
            Assert.True(model.IsValidated);

            Assert.Equal("单位名称不能为空", model["CompanyName"]);
            Assert.False(model.IsValidated);
            model.CompanyName = "测试公司";
            Assert.Null(model["CompanyName"]);
            Assert.True(model.IsValidated);

            model.ContactNumber = "123";
            Assert.Equal("联系电话格式错误", model["ContactNumber"]);
            model.ContactNumber = "010-62345678";
            Assert.Null(model["ContactNumber"]);

            model.MarkCnName = "商标ABC";
            Assert.Equal("请勿输入非中文字符", model["MarkCnName"]);
            model.MarkEngName = "AB商标";
            Assert.Equal("请勿输入中文字符", model["MarkEngName"]);
        }
    }

    [Collection("server")]
    public class LoginLogTests
    {
        [Fact]
        public void LoginLogListsThisMonthsSignInAndFiltersByRange()
        {
            ServerFixture.SignIn();
            var log = new Log_ViewModel();
            Assert.NotEmpty(log.GridList);
            Assert.All(log.GridList, l => Assert.Equal(DateTime.Now.Month, DateTime.Parse(l.DateTime).Month));

            log.Month_FirstDay = DateTime.Today.AddYears(-1);
            log.Month_LastDay = DateTime.Today.AddYears(-1).AddDays(1);
            log.SearchCommd.Execute(null);
            Assert.Empty(log.GridList);

            log.ResetCommd.Execute(null);
            Assert.NotEmpty(log.GridList);
            Assert.Equal(1, log.Month_FirstDay.Day);
        }
    }
}
