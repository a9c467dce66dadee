// Stands in for the program's trademark server (the real one can't be had): the in-memory store
// loaded from data.json, the mark look-ups, the searches with their tasks, the goods
// classification, the figurative element codes and the algorithm lists.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TrademarkServer
{
    /// <summary>One trademark of data.json, with the fields the replies carry.</summary>
    public sealed class Mark
    {
        public string No { get; set; }
        public string Cls { get; set; }
        public string Cn { get; set; } = "";
        public string En { get; set; } = "";
        public string Holder { get; set; } = "";
        public string HolderEn { get; set; } = "";
        public string Addr { get; set; } = "";
        public string AddrEn { get; set; } = "";
        public string Agent { get; set; } = "";
        public string AppDate { get; set; } = "";
        public string Status { get; set; } = "";
        public string Type { get; set; } = "普通商标";
        public string Common { get; set; } = "否";
        public string[] Valid { get; set; } = Array.Empty<string>();
        public string[] Codes { get; set; } = Array.Empty<string>();
        public string[] Goods { get; set; } = Array.Empty<string>();
        public string[][] Process { get; set; } = Array.Empty<string[]>();
        public JsonArray Ann { get; set; } = new JsonArray();
        public JsonObject Madrid { get; set; }
        public JsonObject Priority { get; set; }

        // Worked out from the fields above when the data is loaded.
        public string Key => No + "_" + Cls;
        public string ShowName { get; set; }
        public string PinYin { get; set; }
        public string[] Groups { get; set; }
        public string PrelimIssue { get; set; } = "";
        public string PrelimDate { get; set; } = "";
        public string RegIssue { get; set; } = "";
        public string RegDate { get; set; } = "";
        public string StartDate => Valid.Length > 1 ? Valid[0] : "";
        public string EndDate => Valid.Length > 1 ? Valid[1] : "";
    }

    /// <summary>The in-memory store behind every interface; tests reach it in-process only.</summary>
    public static partial class Store
    {
        sealed class Data
        {
            public UserData User { get; set; }
            public List<Mark> Marks { get; set; }
            public List<GoodsGroup> Classes { get; set; }
            public List<ImageNode> ImageCodes { get; set; }
            public Dictionary<string, string> Pinyin { get; set; }
            public Dictionary<string, List<string[]>> Algorithms { get; set; }
            public Dictionary<string, string> AlgorDetails { get; set; }
        }

        sealed class UserData
        {
            public int UserID { get; set; }
            public string DevID { get; set; }
            public string PlatformCheckCode { get; set; }
            public JsonObject Profile { get; set; }
        }

        sealed class GoodsGroup
        {
            public string Type { get; set; }
            public string Group { get; set; }
            public string Name { get; set; }
            public string[] Goods { get; set; }
        }

        sealed class ImageNode
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public List<ImageNode> Children { get; set; } = new List<ImageNode>();
        }

        sealed class SearchTask
        {
            public string Id, User, Kind = "1", TaskType = "", QueryMode = "", MarkClass = "", MarkGroup = "", SrcImgID = "", FinishTime = "";
            public bool Done;
            public List<Mark> Rows = new List<Mark>();
        }

        static readonly object Sync = new object();
        static Data data;
        static Dictionary<string, SearchTask> tasks;
        static int taskSeq;

        static readonly Dictionary<int, string> TypeNames = new Dictionary<int, string>
        {
            [0] = "商标名称中文", [1] = "商标名称西文", [2] = "商标图形要素", [3] = "注册号", [4] = "注册人名称中文",
            [6] = "注册人地址中文", [8] = "代理机构中文", [10] = "商品服务中文", [15] = "拼音",
        };

        static Store()
        {
            Reset();
        }

        /// <summary>The marks of data.json (read-only use).</summary>
        public static IReadOnlyList<Mark> Marks
        {
            get { lock (Sync) return data.Marks; }
        }

        /// <summary>Reloads data.json and forgets tasks, uploads, cases, results, sign-ins and the card.</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                var text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"));
                data = JsonSerializer.Deserialize<Data>(text, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                foreach (var m in data.Marks) Prepare(m);
                tasks = new Dictionary<string, SearchTask>();
                taskSeq = 100000;
                ResetSession();
            }
        }

        internal static T Run<T>(Func<Req, T> handler, Req req)
        {
            lock (Sync) return handler(req);
        }

        static void Prepare(Mark m)
        {
            m.ShowName = string.Join(" ", new[] { m.Cn, m.En }.Where(s => s != ""));
            if (m.ShowName == "") m.ShowName = "图形";
            m.PinYin = Pinyin(m.Cn);
            m.Groups = m.Goods.Select(g => data.Classes.FirstOrDefault(c => SameClass(c.Type, m.Cls) && c.Goods.Contains(g))?.Group ?? "").ToArray();
            foreach (var a in m.Ann)
            {
                var type = (string)a[3];
                if (type.Contains("初步审定")) { m.PrelimIssue = a[0].ToString(); m.PrelimDate = (string)a[2]; }
                if (type.Contains("注册公告")) { m.RegIssue = a[0].ToString(); m.RegDate = (string)a[2]; }
            }
        }

        static object Fail(string err) => new { status = 0, err };

        static object Ok() => new { status = 1, err = "" };

        static bool SameClass(string a, string b) => int.TryParse(a, out var x) && int.TryParse(b, out var y) && x == y;

        static string[] Split(string s) => (s ?? "").Split(new[] { ';', '；', ',', '，' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        static DateTime? ParseDate(string s)
        {
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d)) return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return null;
        }

        /// <summary>Rows begin..end (1-based, inclusive).</summary>
        static List<T> Slice<T>(List<T> rows, int begin, int end)
        {
            begin = Math.Max(1, begin);
            return rows.Skip(begin - 1).Take(Math.Max(0, end - begin + 1)).ToList();
        }

        /// <summary>A page when pageSize and page are given, else everything.</summary>
        static List<T> Page<T>(List<T> rows, Req r)
        {
            int size = r.Int("pageSize", 0), page = r.Int("page", 0);
            return size > 0 && page > 0 ? rows.Skip((page - 1) * size).Take(size).ToList() : rows;
        }

        static string Pinyin(string s)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var ch in (s ?? "").ToLowerInvariant())
            {
                if (char.IsWhiteSpace(ch)) continue;
                sb.Append(data.Pinyin.TryGetValue(ch.ToString(), out var py) ? py : ch.ToString());
            }
            return sb.ToString();
        }

        /// <summary>mode 0 exact, 1 begins with, 2 ends with, 3 contains, 4 either contains the other.</summary>
        static bool Like(string field, string q, int mode)
        {
            q = (q ?? "").Trim();
            if (string.IsNullOrEmpty(field) || q == "") return false;
            var c = StringComparison.OrdinalIgnoreCase;
            switch (mode)
            {
                case 0: return field.Equals(q, c);
                case 1: return field.StartsWith(q, c);
                case 2: return field.EndsWith(q, c);
                case 4: return field.Contains(q, c) || q.Contains(field, c);
                default: return field.Contains(q, c);
            }
        }

        static bool HasCode(Mark m, IEnumerable<string> codes) => codes.Any(k => m.Codes.Any(x => x.StartsWith(k)));

        /// <summary>Classes ("09") and similar groups ("0901") from MarkClass/MarkGroup lists; "全类" or none means all.</summary>
        static Func<Mark, bool> Scope(string markClass, string markGroup)
        {
            var classes = new HashSet<int>();
            var groups = new HashSet<string>();
            foreach (var s in Split(markClass).Concat(Split(markGroup)))
            {
                if (s.Length <= 2 && int.TryParse(s, out var n)) { if (n > 0) classes.Add(n); }
                else if (s != "全类") groups.Add(s);
            }
            return m => (classes.Count == 0 || classes.Contains(int.Parse(m.Cls))) && (groups.Count == 0 || m.Groups.Any(groups.Contains));
        }

        /// <summary>DateType 1 application, 2 preliminary publication, 3 registration publication, 4 end of validity (renewal).</summary>
        static bool InDates(Mark m, Req r)
        {
            int type = r.Int("DateType", 0);
            if (type < 1 || type > 4) return true;
            var d = ParseDate(type == 1 ? m.AppDate : type == 2 ? m.PrelimDate : type == 3 ? m.RegDate : m.EndDate);
            var from = ParseDate(r["BeginDate"]);
            var to = ParseDate(r["EndDate"]);
            return d != null && (from == null || d >= from.Value.Date) && (to == null || d <= to.Value.Date);
        }

        static string MarkImage(string b, Mark m) => b + "/img/mark/" + m.Key + ".png";

        static object Row(Mark m, string b) => new
        {
            MarkNo = m.No,
            MarkClass = m.Cls,
            MarkNoClass = m.Key,
            MarkShowName = m.ShowName,
            MarkImagePath = MarkImage(b, m),
            HolderNameCn = m.Holder,
            ApplicationDate = m.AppDate,
            RegisterPublishDate = m.RegDate,
            IsValid = m.Status,
            DetailName = string.Join("；", m.Goods),
            DetailTypeNumber = string.Join(";", m.Groups.Distinct()),
        };

        /// <summary>SortType: 1 Chinese name, 2 Western name, 3 class, 4 holder, 5 number, 6 application, 7 preliminary, 8 registration date; 0 and 9 keep the found order.</summary>
        static List<Mark> Sorted(List<Mark> rows, int sortType)
        {
            switch (sortType)
            {
                case 1: return rows.OrderBy(m => m.Cn, StringComparer.Ordinal).ToList();
                case 2: return rows.OrderBy(m => m.En, StringComparer.OrdinalIgnoreCase).ToList();
                case 3: return rows.OrderBy(m => int.Parse(m.Cls)).ToList();
                case 4: return rows.OrderBy(m => m.Holder, StringComparer.Ordinal).ToList();
                case 5: return rows.OrderBy(m => m.No.Length).ThenBy(m => m.No, StringComparer.Ordinal).ToList();
                case 6: return rows.OrderBy(m => m.AppDate, StringComparer.Ordinal).ToList();
                case 7: return rows.OrderBy(m => m.PrelimDate, StringComparer.Ordinal).ToList();
                case 8: return rows.OrderBy(m => m.RegDate, StringComparer.Ordinal).ToList();
                default: return rows;
            }
        }

        /// <summary>State 0 valid, 1 invalid, 2 pending, else all; MarkKeyStr lists MarkNoClass keys (";").</summary>
        static List<Mark> Filtered(List<Mark> rows, Req r)
        {
            var state = r.Int("State", 3);
            var keys = Split(r["MarkKeyStr"]);
            var status = state == 0 ? "有效" : state == 1 ? "无效" : state == 2 ? "申请中" : null;
            return rows.Where(m => (status == null || m.Status == status) && (keys.Length == 0 || keys.Contains(m.Key))).ToList();
        }

        static object RowsReply(List<Mark> rows, Req r, bool withState)
        {
            var sorted = Sorted(rows, r.Int("SortType", 0));
            var begin = r.Int("BeginRow", 1);
            var page = Slice(sorted, begin, r.Int("EndRow", begin + 99)).Select(m => Row(m, r.Base)).ToList();
            if (withState) return new { status = 1, err = "", data = new { iCount = rows.Count, State = "完成", Result = page } };
            return new { status = 1, err = "", data = new { iCount = rows.Count, Result = page } };
        }

        static Mark Find(string no, string cls)
        {
            no = (no ?? "").Trim();
            return data.Marks.FirstOrDefault(m => m.No == no && (string.IsNullOrWhiteSpace(cls) || SameClass(m.Cls, cls)));
        }

        static SearchTask TaskOf(Req r) => tasks.TryGetValue(r["TaskID"], out var t) && t.User == r["userID"] ? t : null;

        internal static object GetTaskID(Req r)
        {
            var t = new SearchTask { Id = (++taskSeq).ToString(), User = r["userID"] };
            tasks[t.Id] = t;
            return new { status = 1, err = "", taskID = t.Id };
        }

        /// <summary>
        /// SearchType is a type code ("4") or parts joined by "+" ("0+1_15": Chinese name or pinyin);
        /// Content is the text, or "type_text" parts ("0_华远+15_", an empty part reuses the first
        /// text). The match mode comes in QueryMode (the program sends its Algorithm choice there).
        /// </summary>
        internal static object SearchText(Req r)
        {
            var t = TaskOf(r);
            if (t == null) return Fail("任务不存在，请重新查询");
            var texts = r["Content"].Split('+');
            var types = r["SearchType"].Split('+').Select(s => int.TryParse(s.Substring(s.LastIndexOf('_') + 1), out var n) ? n : -100).ToList();
            string TextOf(int type) => texts.Where(x => x.StartsWith(type + "_")).Select(x => x.Substring(type.ToString().Length + 1)).FirstOrDefault();
            var first = TextOf(types[0]) ?? texts[0];
            if (string.IsNullOrWhiteSpace(first)) return Fail("请输入查询内容");
            int mode = r.Int("QueryMode", r.Int("Algorithm", 1));
            var parts = types.Select(type => (type, text: string.IsNullOrEmpty(TextOf(type)) ? first : TextOf(type))).ToList();
            var scope = Scope(r["MarkClass"], r["MarkGroup"]);
            t.Rows = data.Marks.Where(m => scope(m) && InDates(m, r) && parts.Any(p => Matches(m, p.type, p.text, mode))).ToList();
            t.Kind = "1";
            t.TaskType = (r.Int("DateType", 0) == 4 ? "续展查询-" : "") + (TypeNames.TryGetValue(types[0], out var name) ? name : "") + "：" + first.Trim();
            t.QueryMode = ModeName(types[0], mode);
            return Finish(t, r);
        }

        static bool Matches(Mark m, int type, string q, int mode)
        {
            switch (type)
            {
                case 0: return Like(m.Cn, q, mode == 0 ? 0 : 4);
                case 1: return Like(m.En, q, mode == 0 ? 0 : 4);
                case 2: return HasCode(m, Split(q));
                case 3: return m.No == q.Trim();
                case 4: return Like(m.Holder, q, mode);
                case 6: return Like(m.Addr, q, mode);
                case 8: return Like(m.Agent, q, mode);
                case 10: return m.Goods.Any(g => Like(g, q, mode));
                case 15: return Like(m.PinYin, Pinyin(q), mode == 0 ? 0 : 3);
                default: return false;
            }
        }

        static string ModeName(int type, int mode)
        {
            if (type == 0 || type == 1) return mode == 0 ? "完全相同" : "自动";
            if (type == 15) return mode == 0 ? "完全相同" : "包含";
            if (type == 2 || type == 3) return "";
            return mode >= 0 && mode <= 3 ? new[] { "完全相同", "前包含", "后包含", "包含" }[mode] : "";
        }

        /// <summary>
        /// Matches the words (CnContent, EnContent, PingYin), the figurative codes (ImageCode) and the
        /// marks whose picture is the uploaded one (SrcImgID) or one of its confirmed cards.
        /// </summary>
        internal static object SearchImage(Req r)
        {
            var t = TaskOf(r);
            if (t == null) return Fail("任务不存在，请重新查询");
            var upload = FindUpload(r["SrcImgID"]);
            var pictures = upload == null ? new List<Mark>() : CardMarks(upload).Append(Recognise(upload)).Where(m => m != null).ToList();
            string cn = r["CnContent"].Trim(), en = r["EnContent"].Trim();
            var pinyins = new[] { r["isQueryPy"] == "1" && cn != "" ? Pinyin(cn) : "", Pinyin(r["PingYin"]) }.Where(p => p != "").ToList();
            var codes = Split(r["ImageCode"]);
            int cnMode = r["CnQueryMode"] == "0" ? 0 : 4, enMode = r["EnQueryMode"] == "0" ? 0 : 4;
            var scope = Scope(r["MarkClass"], r["MarkGroup"]);
            t.Rows = data.Marks.Where(m => scope(m) && InDates(m, r) && (Like(m.Cn, cn, cnMode) || Like(m.En, en, enMode)
                || pinyins.Any(p => Like(m.PinYin, p, 3)) || HasCode(m, codes) || pictures.Contains(m))).ToList();
            t.Kind = "2";
            t.TaskType = "图形识别";
            t.SrcImgID = r["SrcImgID"];
            return Finish(t, r);
        }

        static object Finish(SearchTask t, Req r)
        {
            t.Done = true;
            t.MarkClass = r["MarkClass"];
            t.MarkGroup = r["MarkGroup"];
            t.FinishTime = Now();
            var front = Slice(t.Rows, 1, r.Int("FrontCount", 100)).Select(m => Row(m, r.Base)).ToList();
            return new { status = 1, err = "", data = new { iCount = t.Rows.Count, Result = front } };
        }

        internal static object TaskRows(Req r)
        {
            var t = TaskOf(r);
            return t == null ? Fail("任务不存在，请重新查询") : RowsReply(t.Rows, r, false);
        }

        internal static object FilterRows(Req r)
        {
            var t = TaskOf(r);
            return t == null ? Fail("任务不存在，请重新查询") : RowsReply(Filtered(t.Rows, r), r, true);
        }

        /// <summary>This user's finished searches, newest first; status -6 when the page is empty.</summary>
        internal static object TaskList(Req r)
        {
            var mine = tasks.Values.Where(t => t.Done && t.User == r["userID"]).OrderByDescending(t => int.Parse(t.Id)).ToList();
            var page = Page(mine, r);
            if (page.Count == 0) return new { status = -6, err = "没有更多数据" };
            var list = page.Select(t => new
            {
                TaskID = t.Id,
                t.TaskType,
                t.MarkGroup,
                t.MarkClass,
                InputImgUrl = t.SrcImgID == "" ? "" : UploadUrl(r.Base, t.SrcImgID),
                t.FinishTime,
                t.QueryMode,
                iCount = t.Rows.Count,
                State = "完成",
                queryType = t.Kind,
            }).ToList();
            return new { status = 1, err = "", data = new { iCount = mine.Count, TaskList = list } };
        }

        internal static object MarkInfo(Req r)
        {
            var m = Find(r["MarkNo"], r["MarkClass"]);
            var info = new List<object>();
            if (m != null)
            {
                info.Add(new
                {
                    MarkShowName = m.ShowName,
                    MarkType = m.Type,
                    IsCommon = m.Common,
                    ApplicationDate = m.AppDate,
                    PriorityDate = (string)m.Priority?["prioritydate"] ?? "",
                    InternationalRegisterDate = (string)m.Madrid?["intregdate"] ?? "",
                    SubsequentDate = (string)m.Madrid?["subsequentdate"] ?? "",
                    PreliminaryPublishIssue = m.PrelimIssue,
                    RegisterPublishIssue = m.RegIssue,
                    PreliminaryPublishDate = m.PrelimDate,
                    RegisterPublishDate = m.RegDate,
                    HolderNameCn = m.Holder,
                    HolderAddrCn = m.Addr,
                    m.StartDate,
                    m.EndDate,
                    AgentName = m.Agent,
                    IsValid = m.Status,
                    LastPublishName = m.Ann.Count > 0 ? (string)m.Ann[m.Ann.Count - 1][3] : "",
                    LastProcessName = m.Process.Length > 0 ? m.Process[^1][2] : "",
                    MarkImagePath = MarkImage(r.Base, m),
                    MarkGroup = string.Join(";", m.Groups.Distinct()),
                    Goods = string.Join("；", m.Goods),
                });
            }
            return new { status = 1, err = m == null ? "未找到该商标" : "", data = new { MarkInfo = info } };
        }

        /// <summary>The attached page: Basic, AppPersonCommon, and Madeli / Priority where the mark has them.</summary>
        internal static object AttachInfo(Req r)
        {
            var m = Find(r["MarkNo"], r["MarkClass"]);
            if (m == null) return new { status = 1, err = "未找到该商标", data = new { Basic = new object[0], AppPersonCommon = new object[0], Madeli = new object[0], Priority = new object[0] } };
            // Field names as the program's models read them (Models/CountryBasisClass.cs).
            var basic = new
            {
                markno = m.No, markclass = m.Cls, isWellknown = "否", tm_description = m.ShowName, tmcolor_description = "",
                abandon_right = "", Is3D = "否", IsCommon = "是", tmForm = m.Type, Geographical = "否", color_identification = "否",
            };
            var person = new { appPersonCN = m.Holder, addrCN = m.Addr, appPersonEN = m.HolderEn, addrEN = m.AddrEn };
            object madeli = m.Madrid == null ? null : new
            {
                MDL_MarkNO = (string)m.Madrid["intregno"], RegistrationDate = (string)m.Madrid["intregdate"], noticeDate = m.PrelimIssue,
                AppLanguage = "", AppType = "马德里", PublicVolumn = "", PublicDate = "", LaterDate = (string)m.Madrid["subsequentdate"], BaseRegDate = "",
            };
            object priority = m.Priority == null ? null : new
            {
                PriorityID = (string)m.Priority["priorityno"], PriorityType = "", Priority_Date = (string)m.Priority["prioritydate"],
                PriorityCountry = (string)m.Priority["prioritycountry"], PriorityGoods = string.Join(";", m.Goods),
            };
            return new
            {
                status = 1,
                err = "",
                data = new
                {
                    Basic = new object[] { basic },
                    AppPersonCommon = new object[] { person },
                    Madeli = madeli == null ? new object[0] : new object[] { madeli },
                    Priority = priority == null ? new object[0] : new object[] { priority },
                },
            };
        }

        internal static object MarkGoods(Req r)
        {
            var m = Find(r["MarkNo"], r["MarkClass"]);
            var goods = m == null ? new List<object>() : m.Goods.Select((g, i) => (object)new { GoodsCn = g, MarkGroupTmios = m.Groups[i] }).ToList();
            return new { status = 1, err = "", data = new { Goods = goods } };
        }

        internal static object MarkProcess(Req r)
        {
            var m = Find(r["MarkNo"], r["MarkClass"]);
            var steps = m == null ? new List<object>() : m.Process.Select(p => (object)new { XiangMu = p[0], LiuchengDate = p[1], StepName = p[2], Inference = p[3] }).ToList();
            return new { status = 1, err = "", data = new { MarkProcess = steps } };
        }

        /// <summary>getTMInfo: by registration number alone; ExistMark false for an unknown number.</summary>
        internal static object MarkImgInfo(Req r)
        {
            var m = Find(r["MarkNo"], null);
            return new
            {
                status = 1,
                err = "",
                data = new
                {
                    ExistMark = m != null,
                    MarkCnName = m?.Cn ?? "",
                    MarkEngName = m?.En ?? "",
                    MarkImgType = m == null ? "" : string.Join(";", m.Codes),
                    MarkImagePath = m == null ? "" : MarkImage(r.Base, m),
                    MarkNoDec = m == null ? "" : "注册号" + m.No + " 第" + m.Cls + "类 " + m.ShowName,
                },
            };
        }

        internal static object Announcements(Req r)
        {
            var m = Find(r["regNo"], r["classNo"]);
            var list = m == null ? new List<object>() : m.Ann.Select(a => (object)new
            {
                ann_issue = (int)a[0],
                page = (int)a[1],
                ann_date = (string)a[2],
                ann_type = (string)a[3],
                ann_image_url = r.Base + "/img/ann/" + a[0] + "-" + a[1] + ".png",
            }).ToList();
            return new { status = 1, err = "", data = list };
        }

        /// <summary>
        /// The pictures the store knows of: /img/1.jpg..3.jpg and the announcement pages are the shared
        /// blank; each mark's own is a gray placeholder of its own pixel size. Null for any other path.
        /// </summary>
        internal static byte[] Image(string path)
        {
            if (path == "1.jpg" || path == "2.jpg" || path == "3.jpg") return Png.Blank;
            var mark = data.Marks.FirstOrDefault(m => "mark/" + m.Key + ".png" == path);
            if (mark != null) return Png.Make(MarkSize(mark).Width, MarkSize(mark).Height, 0xCC);
            if (path.StartsWith("ann/") && path.EndsWith(".png") && data.Marks.Any(m => m.Ann.Any(a => "ann/" + a[0] + "-" + a[1] + ".png" == path))) return Png.Blank;
            return null;
        }

        /// <summary>A mark's picture size: 200 plus its place in data.json, by 150 pixels (the shared blank is 160 by 120).</summary>
        static (int Width, int Height) MarkSize(Mark m) => (200 + data.Marks.IndexOf(m), 150);

        internal static object GroupList(Req r)
        {
            var rows = data.Classes.Where(c => (r["typeCode"] == "" || SameClass(c.Type, r["typeCode"])) && (r["groupCode"] == "" || c.Group == r["groupCode"]))
                .Select(c => (object)new { typeCode = c.Type, groupCode = c.Group, name = c.Name }).ToList();
            return new { status = 1, err = "", data = Page(rows, r) };
        }

        internal static object GoodsList(Req r)
        {
            var name = r["productName"].Trim();
            var rows = data.Classes.Where(c => (r["typeCode"] == "" || SameClass(c.Type, r["typeCode"])) && (r["groupCode"] == "" || c.Group == r["groupCode"]))
                .SelectMany(c => c.Goods.Where(g => name == "" || g.Contains(name)).Select(g => (object)new { ChineseName = g, typeCode = c.Type, groupCode = c.Group }))
                .ToList();
            return new { status = 1, err = "", data = Page(rows, r) };
        }

        /// <summary>The children of parentCode; empty, "0" or "root" give the top level.</summary>
        internal static object ImageBasicList(Req r)
        {
            var parent = r["parentCode"].Trim();
            List<ImageNode> level = data.ImageCodes;
            if (parent != "" && parent != "0" && !parent.Equals("root", StringComparison.OrdinalIgnoreCase))
                level = CodeNode(data.ImageCodes, parent)?.Children ?? new List<ImageNode>();
            var rows = level.Select(n => (object)new { imageCode = n.Code, imageName = n.Name }).ToList();
            return new { status = 1, err = "", data = Page(rows, r) };
        }

        static ImageNode CodeNode(List<ImageNode> nodes, string code) => nodes.Select(n => n.Code == code ? n : CodeNode(n.Children, code)).FirstOrDefault(n => n != null);

        internal static object Algorithms(Req r)
        {
            var list = data.Algorithms.TryGetValue(r["typeCode"], out var a) ? a : new List<string[]>();
            return new { status = 1, err = "", type = list.Select(x => new { name = x[1], code = x[0] }).ToList() };
        }

        /// <summary>The codes of one match type, an AlgorInfo entry for each ";" part of data.json's list.</summary>
        internal static object AlgorDetail(Req r)
        {
            var key = r["queryMethod"] + "_" + r["contentType"] + "_" + r["algorType"];
            var info = data.AlgorDetails.TryGetValue(key, out var list) ? list.Split(';').Select(x => (object)new { AlgorithmList = x }).ToList() : new List<object>();
            return new { status = 1, err = "", data = new { AlgorInfo = info } };
        }
    }
}
