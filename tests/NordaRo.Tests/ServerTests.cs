/*
 * Integration tests run the program's request helpers (QueryAPI, Interface) and several view
 * models against the in-process server hosted by ServerFixture, and compare the answers with the
 * server's own Store data. Most checks follow one mark, Huayuan, whose number, class, names, goods
 * and process lists give the expected values. Several tests chain calls: an upload id feeds
 * recognition and card calls, a task id feeds searches, and an added case's id feeds detail and
 * delete. Tests that change shared state (the member card, Interface's server address, User)
 * restore it in finally blocks, which relies on the collection running its tests one at a time.
 */
using NordaRo.Class;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TrademarkServer;
using Xunit;

namespace NordaRo.Tests
{
    /// <summary>The program's request code (QueryAPI, Interface) against the server stand-in.</summary>
    [Collection("server")]
    public class ServerTests
    {
        /// <summary>
        /// Evaluated once for the class. If no stored mark has a Madrid entry, First throws and
        /// every test here fails.
        /// </summary>
        static readonly Mark Huayuan = Store.Marks.First(m => m.Madrid != null);

        [Fact]
        public void TrademarkLookupByNumberAndClass()
        {
            // getTmInfbyMarkNo answers with a MarkInfo array; its first row is compared with the
            // stored mark.
            JObject info = JObject.Parse(QueryAPI.GetMarkNoDataPost(Huayuan.No, Huayuan.Cls, "getTmInfbyMarkNo"));
            Assert.Equal(Huayuan.ShowName, (string)info["data"]["MarkInfo"][0]["MarkShowName"]);
            Assert.Equal(Huayuan.Holder, (string)info["data"]["MarkInfo"][0]["HolderNameCn"]);

            // GetTMInfo takes the number alone and reports ExistMark. "99999999" is expected to
            // match no stored mark.
            JObject known = JObject.Parse(QueryAPI.GetTMInfo(Huayuan.No));
            Assert.True((bool)known["data"]["ExistMark"]);
            Assert.Equal(Huayuan.Cn, (string)known["data"]["MarkCnName"]);
            JObject unknown = JObject.Parse(QueryAPI.GetTMInfo("99999999"));
            Assert.False((bool)unknown["data"]["ExistMark"]);

            // GetAttachTmInfo answers with Basic and AppPersonCommon arrays; the first row of each
            // is checked.
            JObject attached = JObject.Parse(QueryAPI.GetMarkNoDataPost(Huayuan.No, Huayuan.Cls, "GetAttachTmInfo"));
            Assert.Equal(Huayuan.No, (string)attached["data"]["Basic"][0]["markno"]);
            Assert.Equal(Huayuan.Holder, (string)attached["data"]["AppPersonCommon"][0]["appPersonCN"]);
        }

        [Fact]
        public void GoodsAndProcessListsOfAMark()
        {
            // SetWord (the Word export of these lists) also loads QueryResult_ViewModel, whose Visibility field needs
            // WPF, so on this machine the export stops there; the lists it writes are checked here.
            var goods = new ViewModel.SPFW_ViewModel(Huayuan.No, Huayuan.Cls);
            // Goods come back in Store order with IDs numbered from 1. For example, three goods
            // give 1, 2, 3.
            Assert.Equal(Huayuan.Goods, goods.MarkCodeSP.Select(g => g.GoodsName));
            Assert.Equal(Huayuan.Groups, goods.MarkCodeSP.Select(g => g.MarkGroup));
            Assert.Equal(Enumerable.Range(1, Huayuan.Goods.Length), goods.MarkCodeSP.Select(g => g.ID));

            var process = new ViewModel.SWLC_ViewModel(Huayuan.No, Huayuan.Cls);
            // Each stored process entry is an array: index 2 holds the step name and index 1 the
            // date.
            Assert.Equal(Huayuan.Process.Select(p => p[2]), process.MarkCodeSW.Select(p => p.StepName));
            Assert.Equal(Huayuan.Process.Select(p => p[1]), process.MarkCodeSW.Select(p => p.LiuchengDate));
        }

        [Fact]
        public async System.Threading.Tasks.Task UploadRecogniseAndConfirmCards()
        {
            // The stand-in knows its own mark pictures by pixel size: a saved one is recognised, another picture is not.
            string path = Path.Combine(Path.GetTempPath(), "nordaro-upload.png");
            // The picture address comes from the server, so the downloaded bytes are one of its
            // own mark pictures and should be recognised.
            string picture = (string)JObject.Parse(QueryAPI.GetTMInfo(Huayuan.No))["data"]["MarkImagePath"];
            File.WriteAllBytes(path, await new System.Net.Http.HttpClient().GetByteArrayAsync(picture));
            // The "uploadFile" upload returns the SrcImgID that every later image call in this
            // test uses.
            string id = (string)JObject.Parse(QueryAPI.ImgUpLoadForm("uploadFile", path, "temp.jpg"))["SrcImgID"];

            // With flags 1, 1 the whole picture is recognised. The answer has the mark's names,
            // exactly one imgData entry carrying the first code and a description, and a picture
            // list that contains the source address.
            JObject whole = JObject.Parse(QueryAPI.Img_GetContent(id, 1, 1, ""));
            Assert.Equal(Huayuan.Cn, (string)whole["data"]["keyWordCn"]);
            Assert.Equal(Huayuan.En, (string)whole["data"]["keyWordEn"]);
            JToken code = Assert.Single(whole["data"]["imgData"]);
            Assert.Equal(Huayuan.Codes[0], (string)code["imgType"]);
            Assert.False(string.IsNullOrEmpty((string)code["imgTypeDes"]));
            Assert.Contains(picture, code["markImgList"].Select(u => (string)u));

            string other = Path.Combine(Path.GetTempPath(), "nordaro-other.png");
            // A picture the server does not know gives an empty keyWordCn, and imgData serialises
            // to an empty string rather than an array.
            File.WriteAllBytes(other, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            JObject none = JObject.Parse(QueryAPI.Img_GetContent((string)JObject.Parse(QueryAPI.ImgUpLoadForm("uploadFile", other, "temp.jpg"))["SrcImgID"], 1, 1, ""));
            Assert.Equal("", (string)none["data"]["keyWordCn"]);
            Assert.Equal("", none["data"]["imgData"].ToString());

            // Cards, as ChooseImg sends them: the split's card id and the id of a hand-cut card's upload.
            JObject split = JObject.Parse(QueryAPI.Img_GetContent(id, 1, 0, ""));
            // With flags 1, 0 the server splits the picture into cards. The first card's address
            // serves back exactly the uploaded bytes.
            Assert.Equal(File.ReadAllBytes(path), await new System.Net.Http.HttpClient().GetByteArrayAsync((string)split["data"]["cardImage"][0]["address"]));
            // "uploadCardImg" takes the source id and 1 and uploads a hand-cut card. Its id,
            // together with the first split card's id, goes to ImgCard_Confirm, which must answer
            // status 1.
            string cardId = (string)JObject.Parse(QueryAPI.ImgUpLoadForm("uploadCardImg", other, "temp.jpg", id, 1))["SrcImgID"];
            Assert.Equal(1, (int)JObject.Parse(QueryAPI.ImgCard_Confirm(id, (string)split["data"]["cardImage"][0]["id"], cardId))["status"]);
            // After confirming, flags 0, 1 list every code of the mark in stored order.
            JObject cards = JObject.Parse(QueryAPI.Img_GetContent(id, 0, 1, ""));
            Assert.Equal(Huayuan.Codes, cards["data"]["imgData"].Select(c => (string)c["imgType"]));

            // A search by the picture alone finds its mark.
            string taskId = (string)JObject.Parse(Interface.PostInterface("getTaskID", null, true))["taskID"];
            // A search needs a fresh task id from getTaskID. Only the class and SrcImgID narrow
            // this search, and exactly one result must come back.
            JObject found = JObject.Parse(Interface.PostInterface("searchByImg", new Dictionary<string, string>
            {
                { "TaskID", taskId }, { "FrontCount", "100" }, { "QueryMode", "" }, { "MarkClass", Huayuan.Cls }, { "MarkGroup", "" }, { "SrcImgID", id },
                { "ImgIDs", "" }, { "selectImg", "1" }, { "isQueryPy", "0" }, { "PingYin", "" }, { "CnContent", "" }, { "CnQueryMode", "3" },
                { "EnContent", "" }, { "EnQueryMode", "3" }, { "ImageCode", "" }, { "State", "0" }, { "DateType", "" },
            }, true));
            Assert.Equal(Huayuan.Key, (string)Assert.Single(found["data"]["Result"])["MarkNoClass"]);
        }

        [Fact]
        public void GoodsClassificationLists()
        {
            // Every group listed for class 09 carries typeCode 09, and 0901 is among them.
            JArray groups = (JArray)JObject.Parse(QueryAPI.LsqListAPI("09", "", "100", "1"))["data"];
            Assert.Contains(groups, g => (string)g["groupCode"] == "0901");
            Assert.All(groups, g => Assert.Equal("09", (string)g["typeCode"]));

            // The keyword alone finds exactly one good, in group 0901. Restricting the search to
            // group 0907 finds none, which shows the group filter is applied.
            JArray goods = (JArray)JObject.Parse(QueryAPI.GoodsListAPI("", "", "鼠标", "100", "1"))["data"];
            JToken mouse = Assert.Single(goods);
            Assert.Equal("0901", (string)mouse["groupCode"]);
            Assert.Empty((JArray)JObject.Parse(QueryAPI.GoodsListAPI("09", "0907", "鼠标", "100", "1"))["data"]);
        }

        [Fact]
        public void FigurativeCodeTreeByParent()
        {
            // An empty parent lists the top level. "01.01" lists exactly its two children, in
            // order.
            JArray top = (JArray)JObject.Parse(QueryAPI.ImageBasicListAPI("", "100", "1"))["data"];
            Assert.Contains(top, c => (string)c["imageCode"] == "01");
            JArray leaves = (JArray)JObject.Parse(QueryAPI.ImageBasicListAPI("01.01", "100", "1"))["data"];
            Assert.Equal(new[] { "01.01.01", "01.01.02" }, leaves.Select(c => (string)c["imageCode"]));
        }

        /// <summary>
        /// Builds a MonitorDataEdit post for a case. Name, class and target enterprise vary; the
        /// other fields are fixed, and CompanyName is checked again in the results test.
        /// </summary>
        static Dictionary<string, string> Case(string name, string cls, string enterprise) => new Dictionary<string, string>
        {
            { "UserCaseNumber", "0" }, { "MarkCnName", name }, { "MarkPinYin", "False" }, { "MarkEngName", "" }, { "MarkImgType", "" },
            { "MarkClass", cls }, { "MonitoringType", "1" }, { "TargetEnterprise", enterprise }, { "CompanyName", "测试公司" },
            { "ContactName", "张三" }, { "ContactNumber", "13812345678" }, { "ContactWeChat", "zs" },
        };

        /// <summary>
        /// The GetMonResult and GetDetailByID flags in the post choose between the case list, case
        /// detail, result list and result rows.
        /// </summary>
        static JObject Monitor(Dictionary<string, string> post) => JObject.Parse(QueryAPI.GetMonitorData(post, "GetMonitorData"));

        [Fact]
        public void MonitoringCasesAddListDetailDelete()
        {
            // Adding a full case answers status 1. A case with an empty name and enterprise is
            // refused with status 0.
            Assert.Equal(1, (int)JObject.Parse(QueryAPI.GetMonitorData(Case(Huayuan.Cn, Huayuan.Cls, "甲企业"), "MonitorDataEdit"))["status"]);
            JObject missing = JObject.Parse(QueryAPI.GetMonitorData(Case("", "09", ""), "MonitorDataEdit"));
            Assert.Equal(0, (int)missing["status"]);

            // The last row of the first 15 is taken as the case just added, and its CaseID drives
            // the detail and delete calls.
            JObject list = Monitor(new Dictionary<string, string> { { "GetMonResult", "False" }, { "GetDetailByID", "False" }, { "BeginRow", "1" }, { "EndRow", "15" } });
            JToken row = list["DataArray"].Last;
            Assert.Equal(Huayuan.Cls, (string)row["MarkClass"]);
            string caseId = (string)row["CaseID"];

            JObject detail = Monitor(new Dictionary<string, string> { { "GetMonResult", "False" }, { "GetDetailByID", "True" }, { "UniqueID", caseId } });
            Assert.Equal("甲企业", (string)detail["Data"]["TargetEnterprise"]);

            // After deletion the detail is no longer status 1, and results for the case's
            // enterprise are gone too. The "?." lets DataArray be absent.
            Assert.Equal(1, (int)JObject.Parse(QueryAPI.GetMonitorData(new Dictionary<string, string> { { "DeleteData", "True" }, { "CaseID", caseId } }, "MonitorDataEdit"))["status"]);
            JObject after = Monitor(new Dictionary<string, string> { { "GetMonResult", "False" }, { "GetDetailByID", "True" }, { "UniqueID", caseId } });
            Assert.NotEqual(1, (int)after["status"]);
            // 本案及本案相关数据: the case's results go with it.
            JObject results = Monitor(new Dictionary<string, string> { { "GetMonResult", "True" }, { "GetDetailByID", "False" }, { "TargetEnterprise", "甲企业" }, { "BeginRow", "1" }, { "EndRow", "15" } });
            Assert.Null(results["DataArray"]?.FirstOrDefault());
        }

        [Fact]
        public void MonitoringResultsListFilterAndRows()
        {
            // The added case's status is not checked. The case is found again through its result,
            // matched by enterprise.
            QueryAPI.GetMonitorData(Case(Huayuan.Cn, Huayuan.Cls, "乙企业"), "MonitorDataEdit");
            var listPost = new Dictionary<string, string> { { "GetMonResult", "True" }, { "GetDetailByID", "False" }, { "BeginRow", "1" }, { "EndRow", "15" } };
            JToken result = Monitor(listPost)["DataArray"].First(r => (string)r["TargetEnterprise"] == "乙企业");
            Assert.Equal("测试公司", (string)result["CompanyName"]);

            // Filtering by enterprise returns only matching rows; an enterprise with no cases
            // returns none.
            listPost["TargetEnterprise"] = "乙企业";
            Assert.All(Monitor(listPost)["DataArray"], r => Assert.Equal("乙企业", (string)r["TargetEnterprise"]));
            listPost["TargetEnterprise"] = "不存在的企业";
            Assert.Null(Monitor(listPost)["DataArray"]?.FirstOrDefault());

            // A result's rows are fetched by its ResultID and must include the mark's number.
            JObject rows = Monitor(new Dictionary<string, string> { { "GetMonResult", "True" }, { "GetDetailByID", "True" }, { "UniqueID", (string)result["ResultID"] },
                { "IsRead", "False" }, { "SortType", "0" }, { "State", "" }, { "MarkKeyStr", "" }, { "MarkGroup", "" }, { "BeginRow", "1" }, { "EndRow", "100" } });
            Assert.Contains(rows["data"]["Result"], r => (string)r["MarkNo"] == Huayuan.No);
        }

        [Fact]
        public void MemberCardCheckAnswersNoCardUntilATestGivesOne()
        {
            // Without a card, userInfo still answers status 1 with userCard as an empty string.
            JObject none = JObject.Parse(Interface.PostInterface("userInfo", null, true));
            Assert.Equal(1, (int)none["status"]);
            Assert.Equal("", none["userInfo"]["userCard"].ToString());
            try
            {
                // A card ending 30 days from now must report an end time after today. The finally
                // block clears the card so other tests again see none.
                Store.SetCardForTest(DateTime.Today.AddDays(30));
                JObject card = JObject.Parse(Interface.PostInterface("userInfo", null, true));
                Assert.True(DateTime.Parse((string)card["userInfo"]["userCard"]["endTime"]) > DateTime.Today);
            }
            finally
            {
                Store.ClearCardForTest();
            }
        }

        [Fact]
        public void ServerDownGoesToTheErrorPath()
        {
            // web_url is a private static field read through reflection. Because every later
            // request uses it, the finally block puts the old address back.
            var field = typeof(Interface).GetField("web_url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            string url = (string)field.GetValue(null);
            try
            {
                // A loopback port the test expects to refuse the connection, so the request fails.
                field.SetValue(null, "http://127.0.0.1:9");
                // The request fails and the program turns to its "server busy" box, which returns "" on Windows;
                // here the box itself can't load WPF, so the test sees that load failure coming from the box.
                var ex = Assert.ThrowsAny<FileNotFoundException>(() => Interface.PostInterface("userInfo", null, true));
                // The missing assembly's name and the stack trace show that the failure came from
                // the error box path, not from the request.
                Assert.StartsWith("PresentationFramework", ex.FileName);
                Assert.Contains("MessageBoxShow_Dispatcher", ex.StackTrace);
            }
            finally
            {
                field.SetValue(null, url);
            }
        }

        [Fact]
        public void CustomAlgorithmTicksEveryCodeOfTheChosenMatchType()
        {
            // The stand-in sends the codes of 近似 Chinese-name matching as two AlgorInfo entries, a1..a3 and a4..g4.
            var custom = new ViewModel.CustomAlgorithm_ViewModel { CustomAlgorithmList = new System.Collections.ObjectModel.ObservableCollection<Models.Algorithm>(
                new[] { "a1", "a3", "a4", "g4" }.Select(c => new Models.Algorithm { Code = c })) };
            // The Similar command must tick every code in the list. The assertion message is the
            // code, so a failure names the unticked one.
            custom.Similar.Execute(null);
            Assert.All(custom.CustomAlgorithmList, a => Assert.True(a.IsChecked, a.Code));
        }

        [Fact]
        public void LogLinesReachTheConfiguredLogFile()
        {
            // A Guid makes the line unique, so text left by an earlier run cannot satisfy the
            // check.
            string line = "log check " + Guid.NewGuid();
            AutoUpgradeProgram.GeneralMethod.LogHelper.Info(line);
            string path = Path.Combine(Directory.GetCurrentDirectory(), "Logs", "log.txt");
            // FileShare.ReadWrite lets the test read the file while the logger still holds it open
            // for writing.
            using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Assert.Contains(line, reader.ReadToEnd());
        }

        [Fact]
        public void QueryHistoryListsASearchTask()
        {
            // A search by mark number; its first result must be that mark.
            string taskId = (string)JObject.Parse(Interface.PostInterface("getTaskID", null, true))["taskID"];
            JObject found = JObject.Parse(Interface.PostInterface("searchTradeMarkInfo", new Dictionary<string, string>
            {
                { "TaskID", taskId }, { "FrontCount", "100" }, { "SearchMode", "2" }, { "SearchType", "3" }, { "Content", Huayuan.No },
                { "MarkClass", "" }, { "MarkGroup", "" }, { "QueryMode", "1" }, { "Algorithm", "" }, { "State", "" }, { "DateType", "0" },
                { "BeginDate", "" }, { "EndDate", "" }, { "isGwQuery", "0" },
            }, true));
            Assert.Equal(Huayuan.No, (string)found["data"]["Result"][0]["MarkNo"]);

            // The task list must contain the same task, with the same iCount as the search answer.
            JObject history = JObject.Parse(QueryAPI.GetDataList(20, 1, "getTaskList"));
            JToken task = history["data"]["TaskList"].First(t => (string)t["TaskID"] == taskId);
            Assert.Equal((int)found["data"]["iCount"], (int)task["iCount"]);
        }
    }
}
