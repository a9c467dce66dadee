// Stands in for the program's trademark server (the real one can't be had): sign-in, the user
// and the member card, the sign-in log, uploaded pictures and the monitoring cases with their
// results, all kept in memory.
using System.Buffers.Binary;
using System.Text.Json.Nodes;

namespace TrademarkServer
{
    /// <summary>A picture uploaded through uploadFile or uploadCardImg, served back at /upload/{Id}.</summary>
    internal sealed class Upload
    {
        public string Id, ContentType;
        public byte[] Bytes;
        public (int Width, int Height)? Size;
        public List<string> Cards = new List<string>();
    }

    public static partial class Store
    {
        sealed class SignIn
        {
            public string User, AddTime, Equipment, Describe;
        }

        sealed class MonitorCase
        {
            public int CaseID, UserCaseNumber;
            public short MonitoringType = 1;
            public bool MarkPinYin, ImgIsMarkNo;
            public string User, CaseNumber, MarkCnName = "", MarkEngName = "", MarkImgType = "", MarkClass = "", TargetEnterprise = "",
                CompanyName = "", ContactName = "", ContactNumber = "", ContactWeChat = "", ImgName = "";

            public MonitorCase Copy() => (MonitorCase)MemberwiseClone();
        }

        sealed class MonitorResult
        {
            public int ResultID;
            public string User, FinishTime, Issue;
            public bool IsRead;
            public MonitorCase Case;
        }

        const int MaxCases = 20;
        static JsonObject card;
        static List<SignIn> signIns;
        static Dictionary<string, Upload> uploads;
        static List<MonitorCase> cases;
        static List<MonitorResult> results;
        static int loginSeq, uploadSeq, caseSeq, resultSeq;

        static void ResetSession()
        {
            card = null;
            signIns = new List<SignIn>();
            uploads = new Dictionary<string, Upload>();
            cases = new List<MonitorCase>();
            results = new List<MonitorResult>();
            loginSeq = 0;
            uploadSeq = 1000;
            caseSeq = 0;
            resultSeq = 0;
        }

        /// <summary>Test-only: gives the user a member card ending at endTime, so the card check passes.</summary>
        public static void SetCardForTest(DateTime endTime, int validMethod = 1)
        {
            lock (Sync)
            {
                card = new JsonObject
                {
                    ["cardType"] = 1,
                    ["activeTime"] = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss"),
                    ["endTime"] = endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    ["validMethod"] = validMethod,
                    ["remainCount"] = 1000,
                    ["equipmentCount"] = 1,
                    ["attachedCardCount"] = 0,
                };
            }
        }

        /// <summary>Test-only: takes the card away again (the state a fresh store starts in).</summary>
        public static void ClearCardForTest()
        {
            lock (Sync) card = null;
        }

        static string UserID => data.User.UserID.ToString();

        static JsonObject Profile(JsonNode userCard)
        {
            var info = (JsonObject)data.User.Profile.DeepClone();
            info["userCard"] = userCard;
            return info;
        }

        static void RecordSignIn(string equipment, string describe)
        {
            signIns.Add(new SignIn { User = UserID, AddTime = Now(), Equipment = equipment, Describe = describe });
        }

        /// <summary>GetQrLoginInf(b): any signed code is taken as scanned and authorised ("-1" waits when none comes).</summary>
        internal static object QrLogin(Req r)
        {
            if (r["SignCode"].Trim() == "") return new { RetCode = "-1", RetMsg = "等待扫码确认" };
            RecordSignIn(data.User.DevID, "扫码授权");
            var loginInf = new
            {
                platformType = 2,
                userName = (string)data.User.Profile["userName"],
                platformCheckCode = data.User.PlatformCheckCode,
                devID = data.User.DevID,
                password = "",
            };
            return new { RetCode = "1", RetMsg = "授权成功", loginInf };
        }

        internal static object Login(Req r, string describe)
        {
            RecordSignIn(r["device"], describe);
            return new { status = 1, err = "", userID = data.User.UserID, loginID = ++loginSeq, userInfo = Profile(card == null ? new JsonObject() : card.DeepClone()) };
        }

        internal static object ValidCode(Req r) => Ok();

        /// <summary>The card check: userCard is "" (no card) unless a test gave one.</summary>
        internal static object UserInfo(Req r)
        {
            return new { status = 1, err = "", userInfo = Profile(card == null ? JsonValue.Create("") : card.DeepClone()) };
        }

        /// <summary>This user's sign-ins between from and to (whole days), newest first; refused for another userID.</summary>
        internal static object UserLogList(Req r)
        {
            if (r["userID"] != UserID) return Fail("用户未登录");
            var from = ParseDate(r["from"]);
            var to = ParseDate(r["to"]);
            var rows = signIns.Where(s => s.User == r["userID"]).Where(s =>
            {
                var d = DateTime.Parse(s.AddTime);
                return (from == null || d >= from.Value.Date) && (to == null || d < to.Value.Date.AddDays(1));
            }).Reverse().Select(s => (object)new { addTime = s.AddTime, equipmentCode = s.Equipment, describe = s.Describe }).ToList();
            return new { status = 1, err = "", data = Page(rows, r) };
        }

        static string UploadUrl(string b, string id) => b + "/upload/" + id;

        internal static Upload FindUpload(string id) => uploads.TryGetValue(id ?? "", out var u) ? u : null;

        static string TypeOf(byte[] b)
        {
            if (b.Length > 3 && b[0] == 0x89 && b[1] == 'P') return "image/png";
            if (b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8) return "image/jpeg";
            if (b.Length > 3 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F') return "image/gif";
            if (b.Length > 2 && b[0] == 'B' && b[1] == 'M') return "image/bmp";
            return "application/octet-stream";
        }

        /// <summary>The pixel size from a PNG's IHDR or a JPEG's SOF header; null for anything else.</summary>
        static (int Width, int Height)? PixelSize(byte[] b)
        {
            if (TypeOf(b) == "image/png" && b.Length >= 24) return (BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20)));
            if (TypeOf(b) != "image/jpeg") return null;
            for (int i = 2; i + 8 < b.Length;)
            {
                if (b[i] != 0xFF) return null;
                int marker = b[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8)) { i += 2; continue; }
                // SOF0..SOF15 (not DHT C4, JPG C8, DAC CC): length, precision, height, width.
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    return (b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
                i += 2 + (b[i + 2] << 8 | b[i + 3]);
            }
            return null;
        }

        /// <summary>The mark whose own picture has the upload's pixel size (the program uploads re-encodings with the same pixels).</summary>
        static Mark Recognise(Upload u) => u?.Size == null ? null : data.Marks.FirstOrDefault(m => MarkSize(m) == u.Size.Value);

        /// <summary>The marks in the confirmed cards: "auto:id" is a card of the split (the picture itself), else a card upload.</summary>
        static List<Mark> CardMarks(Upload u) => u.Cards.Select(c => Recognise(c.StartsWith("auto:") ? u : FindUpload(c))).Where(m => m != null).Distinct().ToList();

        /// <summary>uploadFile and uploadCardImg: keeps the file's bytes and answers a new SrcImgID.</summary>
        internal static object UploadFile(Req r)
        {
            if (r.File == null || r.File.Length == 0) return Fail("未收到上传的图片");
            var bytes = new MemoryStream();
            r.File.CopyTo(bytes);
            var u = new Upload
            {
                Id = "U" + (++uploadSeq),
                Bytes = bytes.ToArray(),
            };
            u.ContentType = TypeOf(u.Bytes);
            u.Size = PixelSize(u.Bytes);
            uploads[u.Id] = u;
            return new { status = 1, err = "", SrcImgID = u.Id };
        }

        /// <summary>
        /// Recognises only the store's own mark pictures, by pixel size. isAutoImgToWord 1 reads the
        /// whole picture (its mark's names), 0 the confirmed cards; isAutoImgToImgbasic 1 adds their
        /// marks' figurative codes. A picture of no mark gets no words and no codes; the card split
        /// is the picture itself.
        /// </summary>
        internal static object GraphTranslation(Req r)
        {
            var u = FindUpload(r["SrcImgID"]);
            if (u == null) return Fail("图片不存在，请重新上传");
            var mark = r.Bool("isAutoImgToWord") ? Recognise(u) : null;
            var found = r.Bool("isAutoImgToWord") ? new[] { mark }.Where(m => m != null).ToList() : CardMarks(u);
            var codes = r.Bool("isAutoImgToImgbasic") ? found.SelectMany(m => m.Codes).Distinct().ToList() : new List<string>();
            object imgData = codes.Count == 0 ? "" : codes.Select(code => new
            {
                imgType = code,
                imgTypeDes = CodeNode(data.ImageCodes, code)?.Name ?? "",
                markImgList = data.Marks.Where(m => m.Codes.Contains(code)).Select(m => MarkImage(r.Base, m)).ToList(),
            }).ToList();
            var cardImage = new[] { new { address = UploadUrl(r.Base, u.Id), id = "1" } };
            return new { status = 1, err = "", data = new { keyWordCn = mark?.Cn ?? "", keyWordEn = mark?.En ?? "", imgData, cardImage } };
        }

        internal static object ConfirmCard(Req r)
        {
            var u = FindUpload(r["ScrImgID"]);
            if (u == null) return Fail("图片不存在，请重新上传");
            u.Cards = Split(r["AutoCardIDs"]).Select(id => "auto:" + id).Concat(Split(r["CustomCardImgeNames"])).ToList();
            return Ok();
        }

        static string CaseImage(string b, MonitorCase c)
        {
            if (c.ImgName == "") return "";
            if (c.ImgIsMarkNo)
            {
                var m = Find(c.ImgName, null);
                return m == null ? "" : MarkImage(b, m);
            }
            return uploads.ContainsKey(c.ImgName) ? UploadUrl(b, c.ImgName) : "";
        }

        static string Content(MonitorCase c)
        {
            var parts = new List<string>();
            if (c.MarkCnName != "") parts.Add("中文：" + c.MarkCnName + (c.MarkPinYin ? "（含拼音）" : ""));
            if (c.MarkEngName != "") parts.Add("西文：" + c.MarkEngName);
            if (c.MarkImgType != "") parts.Add("图形要素：" + c.MarkImgType);
            if (c.ImgName != "") parts.Add(c.ImgIsMarkNo ? "图样：注册号" + c.ImgName : "图样：已上传");
            return string.Join("；", parts);
        }

        /// <summary>
        /// The marks a case watches: same or near names (or pinyin, or Western name, or figurative
        /// codes) in its classes, not the target enterprise's own. Type 1 published marks, 2 marks
        /// published and still open to opposition, 3 marks under examination.
        /// </summary>
        static List<Mark> Watched(MonitorCase c)
        {
            var names = Split(c.MarkCnName);
            var ens = Split(c.MarkEngName);
            var codes = Split(c.MarkImgType);
            var scope = Scope(c.MarkClass, "");
            return data.Marks.Where(m => scope(m)
                && m.Holder != c.TargetEnterprise
                && !(c.ImgIsMarkNo && m.No == c.ImgName)
                && (names.Any(n => Like(m.Cn, n, 4)) || (c.MarkPinYin && names.Any(n => m.PinYin != "" && m.PinYin == Pinyin(n)))
                    || ens.Any(e => Like(m.En, e, 4)) || HasCode(m, codes))
                && (c.MonitoringType == 3 ? m.Status == "申请中"
                    : c.MonitoringType == 2 ? m.PrelimIssue != "" && m.RegIssue == "" && m.Status == "申请中"
                    : m.PrelimIssue != "")).ToList();
        }

        static string LatestIssue() => data.Marks.SelectMany(m => m.Ann).Select(a => (int)a[0]).DefaultIfEmpty(0).Max().ToString();

        /// <summary>
        /// GetMonResult false: cases (list by BeginRow/EndRow, or one by UniqueID = CaseID with
        /// GetDetailByID). GetMonResult true: results (list, filterable by TargetEnterprise and
        /// FilterDate "begin;end"), or with GetDetailByID the marks of result UniqueID, which
        /// marks it read. An empty page past the first has no DataArray: the program stops paging.
        /// </summary>
        internal static object GetMonitorData(Req r)
        {
            var user = r["userID"];
            var begin = r.Int("BeginRow", 1);
            var end = r.Int("EndRow", begin + 14);
            if (!r.Bool("GetMonResult"))
            {
                var mine = cases.Where(c => c.User == user).ToList();
                if (r.Bool("GetDetailByID"))
                {
                    var c = mine.FirstOrDefault(x => x.CaseID == r.Int("UniqueID", -1));
                    if (c == null) return Fail("案件不存在");
                    var detail = new
                    {
                        c.CaseID, c.CaseNumber, UseID = int.TryParse(c.User, out var uid) ? uid : 0, c.UserCaseNumber, c.ImgIsMarkNo, c.ImgName,
                        MarkImagePath = CaseImage(r.Base, c), IsQueryImg = c.ImgName != "", c.MarkCnName, c.MarkPinYin, c.MarkEngName, c.MarkImgType,
                        c.MarkClass, c.MonitoringType, c.TargetEnterprise, c.CompanyName, c.ContactName, c.ContactNumber, c.ContactWeChat,
                    };
                    return new { status = 1, err = "", Data = detail };
                }
                var rows = Slice(mine, begin, end).Select((c, i) => new { AutoID = begin + i, c.CaseID, c.CaseNumber, MonitoringContent = Content(c), c.MarkClass }).ToList();
                if (rows.Count == 0 && begin > 1) return new { status = 1, err = "", iCount = mine.Count };
                return new { status = 1, err = "", iCount = mine.Count, DataArray = rows };
            }
            var all = results.Where(x => x.User == user).ToList();
            if (r.Bool("GetDetailByID"))
            {
                var res = all.FirstOrDefault(x => x.ResultID == r.Int("UniqueID", -1));
                if (res == null) return Fail("监测结果不存在");
                res.IsRead = true;
                return RowsReply(Filtered(Watched(res.Case), r), r, true);
            }
            var target = r["TargetEnterprise"].Trim();
            var dates = r["FilterDate"].Split(';');
            var from = ParseDate(dates[0]);
            var to = dates.Length > 1 ? ParseDate(dates[1]) : null;
            var found = all.Where(x => (target == "" || x.Case.TargetEnterprise.Contains(target))
                && (from == null || DateTime.Parse(x.FinishTime) >= from.Value.Date)
                && (to == null || DateTime.Parse(x.FinishTime) < to.Value.Date.AddDays(1))).Reverse().ToList();
            var list = Slice(found, begin, end).Select((x, i) => new
            {
                AutoID = begin + i, x.ResultID, x.Case.CaseNumber, MarkImagePath = CaseImage(r.Base, x.Case), x.IsRead, x.Case.TargetEnterprise,
                x.Case.CompanyName, x.Case.ContactName, x.Case.ContactNumber, x.Case.ContactWeChat, x.FinishTime, x.Issue,
            }).ToList();
            var unread = all.Count(x => !x.IsRead);
            if (list.Count == 0 && begin > 1) return new { status = 1, err = "", iCount = found.Count, UnReadCount = unread };
            return new { status = 1, err = "", iCount = found.Count, UnReadCount = unread, DataArray = list };
        }

        /// <summary>
        /// DeleteData with CaseID deletes a case and its results, with ResultID ("12;40") results. Otherwise
        /// UserCaseNumber 0 adds a case and a number above 0 edits that case; each save makes a
        /// new monitoring result for the case.
        /// </summary>
        internal static object MonitorDataEdit(Req r)
        {
            var user = r["userID"];
            if (r.Bool("DeleteData"))
            {
                if (r["ResultID"] != "")
                {
                    var ids = Split(r["ResultID"]).Select(s => int.TryParse(s, out var n) ? n : -1).ToList();
                    return results.RemoveAll(x => x.User == user && ids.Contains(x.ResultID)) > 0 ? Ok() : Fail("监测结果不存在");
                }
                var caseID = r.Int("CaseID", -1);
                if (cases.RemoveAll(x => x.User == user && x.CaseID == caseID) == 0) return Fail("案件不存在");
                results.RemoveAll(x => x.User == user && x.Case.CaseID == caseID);
                return Ok();
            }
            if (r["MarkCnName"].Trim() == "" && r["MarkEngName"].Trim() == "" && r["MarkImgType"].Trim() == "" && r["ImgName"].Trim() == "")
                return Fail("监测要素不能为空");
            if (r["TargetEnterprise"].Trim() == "") return Fail("目标企业不能为空");
            var mine = cases.Where(c => c.User == user).ToList();
            var number = r.Int("UserCaseNumber", 0);
            var cs = number > 0 ? mine.FirstOrDefault(c => c.UserCaseNumber == number) : null;
            if (number > 0 && cs == null) return Fail("案件不存在");
            if (cs == null)
            {
                if (mine.Count >= MaxCases) return Fail("超过可配置最大案件数（" + MaxCases + "件）");
                cs = new MonitorCase { CaseID = ++caseSeq, User = user, UserCaseNumber = mine.Select(c => c.UserCaseNumber).DefaultIfEmpty(0).Max() + 1 };
                cs.CaseNumber = "JC" + cs.CaseID.ToString("D6");
                cases.Add(cs);
            }
            cs.MarkCnName = r["MarkCnName"].Trim();
            cs.MarkPinYin = r.Bool("MarkPinYin");
            cs.MarkEngName = r["MarkEngName"].Trim();
            cs.MarkImgType = r["MarkImgType"].Trim();
            cs.MarkClass = r["MarkClass"].Trim();
            cs.MonitoringType = short.TryParse(r["MonitoringType"], out var type) && type >= 1 && type <= 3 ? type : (short)1;
            cs.TargetEnterprise = r["TargetEnterprise"].Trim();
            cs.CompanyName = r["CompanyName"];
            cs.ContactName = r["ContactName"];
            cs.ContactNumber = r["ContactNumber"];
            cs.ContactWeChat = r["ContactWeChat"];
            cs.ImgName = r["ImgName"].Trim();
            cs.ImgIsMarkNo = cs.ImgName != "" && r.Bool("ImgIsMarkNo");
            results.Add(new MonitorResult { ResultID = ++resultSeq, User = user, Case = cs.Copy(), FinishTime = Now(), Issue = "第" + LatestIssue() + "期" });
            return Ok();
        }
    }
}
