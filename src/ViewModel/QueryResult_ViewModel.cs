/*
 * Backs a trademark result list: it runs a first search for one of two query screens, or loads a
 * first page of stored results, and then appends further pages of 100 rows on request. It also
 * re-sorts, filters, and loads the details of a selected row. The constructor picks the starting
 * path. Init_SBSB and Init_SBCX save the server's task ID in User.TaskID, and later pages, sorts
 * and filters reuse it through NextPageFuc, which calls TurnPageAll or TurnPageFilter depending on
 * DataAll. CurrentPageNum, totalCount, filterCount and RecordLoaded are shared paging state; sort
 * and filter set the page to 0 before calling NextPageFuc, so it becomes 1 and the list is
 * rebuilt. Most replies are JSON with a status field, where 1 is success, 0 carries an err text,
 * and other values are turned into text by Public_Class.dataStatus.
 */
using AutoUpgradeProgram.GeneralMethod;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.Class;
using NordaRo.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Panuon.UI.Silver;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WPF_GF;
using static NordaRo.Class.Enum;

namespace NordaRo.ViewModel
{
    /// <summary>
    /// 查询结果Vm
    /// </summary>
    public class QueryResult_ViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by the constructor to the instance being built, so a later construction replaces the
        /// one other code reaches through this property.
        /// </summary>
        public static QueryResult_ViewModel Instance { get; set; }
        #region 字段

        /// <summary>
        /// 加载数据量 或 每页数量
        /// </summary>
        readonly int PerPageCount = 100;
        /// <summary>
        /// 最大查询数
        /// </summary>
        readonly int MaxTotalCount = 5000;

        /// <summary>
        /// 总记录数
        /// </summary>
        int totalCount = 0;

        /// <summary>
        /// 被筛选后数量
        /// </summary>
        int filterCount = -1;

        /// <summary>
        /// 当前记录数
        /// </summary>
        int recordLoaded = 0;

        /// <summary>
        /// 当前页码
        /// </summary>
        private int CurrentPageNum { set; get; } = 1;

        /// <summary>
        /// 生成模式（Word、HTML）=> 目前确定使用Word需求。
        /// </summary>
        bool toWordModel = true;

        /// <summary>
        /// 生成Word 是否嵌入图片
        /// </summary>
        bool exportWithImg = false;

        /// <summary>
        ///  true => 获取全部 ； false => 筛选后
        /// </summary>
        bool DataAll = true;

        /// <summary>
        /// 排序列表
        /// </summary>
        public List<SortSetUp_Model> SortGridList { get; } = new List<SortSetUp_Model>() {
                new SortSetUp_Model { ID=0,TestCaseInfo=TestCaseInfoEnum.商标图像,IsChecked=true },
                new SortSetUp_Model { ID=1,TestCaseInfo=TestCaseInfoEnum.中文名称 },
                new SortSetUp_Model { ID=2,TestCaseInfo=TestCaseInfoEnum.西文名称 },
                new SortSetUp_Model { ID=3,TestCaseInfo=TestCaseInfoEnum.商品服务类别 },
                new SortSetUp_Model { ID=4,TestCaseInfo=TestCaseInfoEnum.注册人名称 },
                new SortSetUp_Model { ID=5,TestCaseInfo=TestCaseInfoEnum.注册号或申请号 },
                new SortSetUp_Model { ID=6,TestCaseInfo=TestCaseInfoEnum.申请日期 },
                new SortSetUp_Model { ID=7,TestCaseInfo=TestCaseInfoEnum.初审日期 },
                new SortSetUp_Model { ID=8,TestCaseInfo=TestCaseInfoEnum.注册日期 },
                new SortSetUp_Model { ID=9,TestCaseInfo=TestCaseInfoEnum.序列号 },
            };
        /// <summary>
        /// 过滤结果范围
        /// </summary>
        public List<Filter_Model> ResultRangeList { get; } = new List<Filter_Model>()
        {
            new Filter_Model {ID=0,IsChecked=true,TestCaseInfo="全部"},
            new Filter_Model {ID=1,IsChecked=false,TestCaseInfo="已勾选"}
        };
        /// <summary>
        /// 过滤状态范围
        /// </summary>
        public List<Filter_Model> StateRangeList { get; } = new List<Filter_Model>()
        {
            new Filter_Model {ID=3,IsChecked=true,TestCaseInfo="全部"},
            new Filter_Model {ID=0,IsChecked=false,TestCaseInfo="有效"},
            new Filter_Model {ID=1,IsChecked=false,TestCaseInfo="无效"},
            new Filter_Model {ID=2,IsChecked=false,TestCaseInfo="申请中"}
        };
        #endregion

        #region Constructor
        /// <param name="type">
        /// 0 商标申报，1 商标查询
        /// </param>
        public QueryResult_ViewModel(int type)
        {
            // Assigned first, before any loading starts.
            Instance = this;
            // Sort type 0 is the ID of the first SortGridList entry, the one checked by default,
            // so every new result view starts with that sort and sends it as SortType on later
            // paging requests.
            User.SortType = 0;
            // With 5000 and 100 this is ceil(50.0) = 50. TurnPageAll and TurnPageFilter stop
            // loading beyond page 50, which caps the list at 5000 rows.
            MaxPageNum = (int)Math.Ceiling((Single)MaxTotalCount / (Single)PerPageCount);
            #region 初始化
            // Both search paths load the first 100 rows themselves and leave CurrentPageNum at 1,
            // so the next NextPageFuc call asks for page 2, which is rows 101 to 200.
            if (type == Convert.ToInt32(SearchType.SBSB))
            {
                Init_SBSB();
            }
            else if (type == Convert.ToInt32(SearchType.SBCX))
            {
                Init_SBCX();
            }
            else
            {
                // Any other type runs no search here and loads page 1 of results that already
                // exist for User.TaskID. The endpoint depends on Parameter.SearchiType, not on
                // type.
                TurnPageAll();
            }
            // The report button is shown only for the SBJC type and stays collapsed for both
            // search screens.
            ReportBtn = type == Convert.ToInt32(SearchType.SBJC) ? Visibility.Visible : Visibility.Collapsed;
            // The command passes the clicked row, and GetMarkCodeInfoFuc ignores a null row.
            GetMarkCodeInfoCmd = new RelayCommand<QueryResult_Model>((t) => GetMarkCodeInfoFuc(t));
            SortSetUpCommand = new RelayCommand(SortSetUpCommandFuc);
            FilterCommand = new RelayCommand(FilterCommandFuc);
            #endregion
        }
        #endregion

        #region 属性绑定通知
        /// <summary>
        /// Only the constructor assigns this, to 50 with the current constants.
        /// </summary>
        private int MaxPageNum { set; get; }
        /// <summary>
        /// 总记录数
        /// </summary>
        public string TotalCount
        {
            set
            {
                // The server's iCount text is parsed with int.Parse, so a non-numeric value throws
                // FormatException here.
                totalCount = int.Parse(value);
                RaisePropertyChanged("TotalCount");
            }
            // The display is capped: 6200 shows as 大于5000, while exactly 5000 shows as 5000
            // because the test is strictly greater than.
            get => totalCount > MaxTotalCount ? "大于" + MaxTotalCount : totalCount.ToString();
        }

        /// <summary> 
        /// 被筛选后的数量
        /// </summary>
        public string FilterCount
        {
            set
            {
                // The same int.Parse rule as TotalCount applies to the filtered count text.
                filterCount = int.Parse(value);
                RaisePropertyChanged("FilterCount");
            }
            // filterCount starts at -1 and goes back to -1 when no filter applies, so until a
            // filtered first page arrives this reads "-1".
            get => filterCount > MaxTotalCount ? "大于" + MaxTotalCount : filterCount.ToString();
        }

        /// <summary>
        /// 当前记录数
        /// </summary>
        public int RecordLoaded
        {
            set
            {
                // Callers set this to the largest row ID after each load. That equals the row
                // count because IDs run 1, 2, 3 and so on without gaps.
                recordLoaded = value;
                RaisePropertyChanged("RecordLoaded");
            }
            get => recordLoaded;
        }

        /// <summary>
        /// 生成模式
        /// </summary>
        public bool ToWordModel
        {
            // This wrapper and ExportWithImg raise no change notification, so the view is not told
            // when code changes them.
            set { toWordModel = value; }
            get { return toWordModel; }
        }

        /// <summary>
        /// 生成Word 是否嵌入图片
        /// </summary>
        public bool ExportWithImg
        {
            set { exportWithImg = value; }
            get { return exportWithImg; }
        }
        /// <summary>
        /// 报表按钮 => 商标查询 的生成报表按钮 显示、隐藏。
        /// </summary>
        private Visibility reportBtn;
        public Visibility ReportBtn
        {
            set
            {
                reportBtn = value;
                // Notifies the view, unlike the two export flags above.
                RaisePropertyChanged("ReportBtn");
            }
            get => reportBtn;
        }

        /// <summary>
        /// 查询结果
        /// </summary>
        private ObservableCollection<QueryResult_Model> queryResultList;
        public ObservableCollection<QueryResult_Model> QueryResultList
        {
            set
            {
                // Replacing the list drops the selected row's details. The MarkCodeInfo setter
                // also clears the cached attached page, and AttachedPageModel is set to null so
                // its getter reloads on the next read.
                MarkCodeInfo = null;
                AttachedPageModel = null;
                queryResultList = value;
                RaisePropertyChanged("QueryResultList");
            }
            get => queryResultList;
        }
        /// <summary>
        /// 查询结果中的 => 单条 MarkInfo 数据
        /// </summary>
        private TrademarkModel markCodeInfo;
        public TrademarkModel MarkCodeInfo
        {
            set
            {
                // Changing the mark clears the cached attached page through the field, without
                // notification, so AttachedPageModel fetches fresh data on its next read.
                markCodeInfo = value;
                attachedPageModel = null;
                RaisePropertyChanged("MarkCodeInfo");
            }
            get => markCodeInfo;
        }

        /// <summary>
        /// 查询结果中的 => 单条 AttachedPage 数据
        /// </summary>
        private AttachedPage attachedPageModel;
        public AttachedPage AttachedPageModel
        {
            get
            {
                // This is a lazy load: the first read after the cache is cleared makes a blocking
                // server call through GetAttachedPage on the reading thread. GetAttachedPage reads
                // markCodeInfo, so MarkCodeInfo must be set before this property is read.
                if (attachedPageModel == null)
                {
                    GetAttachedPage();
                }
                return attachedPageModel;
            }
            // Stores the value without raising PropertyChanged.
            set => attachedPageModel = value;
        }
        #endregion

        /// <summary>
        /// 获取结果篇中的数据【过滤所需要】
        /// </summary>
        string MarkKeyStr { set; get; }
        /// <summary>
        /// Holds the ID of the checked StateRangeList entry: 3 for all, and 0, 1 or 2 for one
        /// state. FilterAPI and GetMonitorData send it together with MarkKeyStr.
        /// </summary>
        int State { set; get; }

        /// <summary>
        /// 单条查询 => 包括 MarkInfo[]、AttachedPage[]
        /// </summary>
        public RelayCommand<QueryResult_Model> GetMarkCodeInfoCmd { set; get; }
        async void GetMarkCodeInfoFuc(QueryResult_Model model)
        {
            // The 200 ms delay runs before the argument is checked, so a null row ends the method
            // only after the delay and before the mask opens.
            await Task.Delay(200);
            //selecteItem 为空，监听到的也为 null
            if (model == null) return;

            // The mask and pending box are opened here and closed at the end, after the detail
            // fetch and the edit-toggle step.
            Public_Class.MaskOpen();
            var msgBox = PendingBox.Show("正在获取结果...", "", false, Application.Current.MainWindow);
            // The fetch is skipped when the same number and class are already shown, so clicking
            // the current row again only reopens the edit panel. Class is compared as text, so "5"
            // and "05" count as different.
            if (MarkCodeInfo == null || MarkCodeInfo.MarkNo != model.MarkNo || MarkCodeInfo.MarkClass.ToString() != model.MarkClass)
            {
                // The new model replaces the old one before the request. Through the setter this
                // also drops the cached attached page.
                MarkCodeInfo = new TrademarkModel();
                //当为空时，使用最开始选中项，避免未查询界面使用时，右侧啥也查不到。
                if (!string.IsNullOrWhiteSpace(model.MarkNo) && int.TryParse(model.MarkClass, out int tempClass) && tempClass > 0 && tempClass <= 45)
                {
                    // Number and class are copied only when the number is not blank and the class
                    // parses to 1..45. For example, "9" passes, while "0", "46" or "abc" leave
                    // both unset.
                    MarkCodeInfo.MarkNo = model.MarkNo;
                    MarkCodeInfo.MarkClass = model.MarkClass;
                }
                // The request and JSON parsing run on a thread-pool thread. The await resumes on
                // the caller's context for the toggle and closing steps below.
                await Task.Run(() =>
                {
                    // The request uses the row's number and class even when they were not copied
                    // into the model above.
                    var str = QueryAPI.GetMarkNoDataPost(model.MarkNo, model.MarkClass.ToString(), "getTmInfbyMarkNo");
                    var jsonRoot = JObject.Parse(str);

                    LogHelper.Info(jsonRoot.ToString());
                    // A blank MarkInfo leaves the new model holding only the number and class, if
                    // they were copied. Otherwise only the first array element is read.
                    if (!(string.IsNullOrWhiteSpace(jsonRoot["data"]["MarkInfo"].ToString())))
                    {
                        var MarkInfo = JArray.Parse(jsonRoot["data"]["MarkInfo"].ToString());
                        if (MarkInfo != null && MarkInfo.Count() > 0)
                        {
                            // Each absent key falls back to an empty string through the ??
                            // operator before the cast, so missing fields become "" rather than
                            // null.
                            MarkCodeInfo.MarkShowName = (String)(MarkInfo[0]["MarkShowName"] ?? "");
                            MarkCodeInfo.MarkType = (String)(MarkInfo[0]["MarkType"] ?? "");
                            MarkCodeInfo.IsCommon = (String)(MarkInfo[0]["IsCommon"] ?? "");
                            MarkCodeInfo.ApplicationDate = (String)(MarkInfo[0]["ApplicationDate"] ?? "");
                            MarkCodeInfo.PriorityDate = (String)(MarkInfo[0]["PriorityDate"] ?? "");
                            MarkCodeInfo.InternationalRegisterDate = (String)(MarkInfo[0]["InternationalRegisterDate"] ?? "");
                            MarkCodeInfo.SubsequentDate = (String)(MarkInfo[0]["SubsequentDate"] ?? "");
                            MarkCodeInfo.PreliminaryPublishIssue = (String)(MarkInfo[0]["PreliminaryPublishIssue"] ?? "");
                            MarkCodeInfo.RegisterPublishIssue = (String)(MarkInfo[0]["RegisterPublishIssue"] ?? "");
                            MarkCodeInfo.PreliminaryPublishDate = (String)(MarkInfo[0]["PreliminaryPublishDate"] ?? "");
                            MarkCodeInfo.RegisterPublishDate = (String)(MarkInfo[0]["RegisterPublishDate"] ?? "");
                            MarkCodeInfo.HolderNameCn = (String)(MarkInfo[0]["HolderNameCn"] ?? "");
                            MarkCodeInfo.HolderAddrCn = (String)(MarkInfo[0]["HolderAddrCn"] ?? "");
                            // The term text is built only when both StartDate and EndDate exist
                            // and are non-empty, as "start 至 end " with a trailing space.
                            // Otherwise it is an empty string.
                            MarkCodeInfo.StartEndDate = MarkInfo[0]["StartDate"]!=null && !MarkInfo[0]["StartDate"].ToString().IsNullOrEmpty()
                                                        && MarkInfo[0]["EndDate"] != null &&  !MarkInfo[0]["EndDate"].ToString().IsNullOrEmpty()
                                ? string.Format("{0} 至 {1} ", MarkInfo[0]["StartDate"], MarkInfo[0]["EndDate"])
                                : "";
                            MarkCodeInfo.AgentName = (String)(MarkInfo[0]["AgentName"] ?? "");
                            MarkCodeInfo.IsValid = (String)(MarkInfo[0]["IsValid"] ?? "");
                            MarkCodeInfo.LastPublishName = (String)(MarkInfo[0]["LastPublishName"] ?? "");
                            MarkCodeInfo.LastProcessName = (String)(MarkInfo[0]["LastProcessName"] ?? "");
                            MarkCodeInfo.MarkImagePath = (String)(MarkInfo[0]["MarkImagePath"] ?? "");
                            MarkCodeInfo.MarkGroup = (String)(MarkInfo[0]["MarkGroup"] ?? "");
                            MarkCodeInfo.Goods = (String)(MarkInfo[0]["Goods"] ?? "");
                        }
                    }
                    // Every loaded row receives the selected number and class. The loop runs over
                    // a ToList copy of the collection.
                    QueryResultList.ToList().ForEach(v => v.Set(model.MarkNo, model.MarkClass));
                });
            }
            // Makes sure the QueryResult page's edit toggle is on after every selection, whether
            // or not a fetch was needed.
            if (!PageUIForQueryResultEdit.QueryResult.Instance.ShowEdit.IsChecked.Value)
            {
                PageUIForQueryResultEdit.QueryResult.Instance.ShowEdit.IsChecked = true;
            }
            msgBox.Close();
            Public_Class.MaskClose();
        }
        /// <summary>
        /// 排序
        /// </summary>
        public RelayCommand SortSetUpCommand { set; get; }
        async void SortSetUpCommandFuc()
        {

            // There is nothing to re-sort when no rows are loaded.
            if (QueryResultList == null || QueryResultList.Count() == 0) return;
            Public_Class.MaskOpen();
            var msgBox = PendingBox.Show("正在执行查询...", "", false, Application.Current.MainWindow);

            // The reload runs on a thread-pool thread. TurnPageAll and TurnPageFilter add rows
            // through the dispatcher for that reason.
            await Task.Run(() =>
            {
                // Sorting acts only when some entry is checked. With none checked, the pending box
                // just opens and closes.
                if (SortGridList.Count(v => v.IsChecked) > 0)
                {
                    // The first checked entry's ID becomes the sort sent as SortType. For example,
                    // checking ID 4 sends "4" on every later page request.
                    User.SortType = SortGridList.First(v => v.IsChecked).ID;
                    // All entries are unchecked once the choice is taken, so the next sort needs a
                    // fresh selection.
                    SortGridList.ForEach(v => v.IsChecked = false);
                    // Page 0 plus NextPageFuc's increment gives page 1, which rebuilds the list
                    // with the new sort. The list comes through the plain path or the filter path,
                    // according to DataAll.
                    CurrentPageNum = 0;
                    RecordLoaded = 0;
                    NextPageFuc();
                }
            });
            msgBox.Close();
            Public_Class.MaskClose();
        }

        /// <summary>
        /// 过滤
        /// </summary>
        public RelayCommand FilterCommand { set; get; }
        void FilterCommandFuc()
        {
            // First throws InvalidOperationException if no entry is checked, so one entry in each
            // range list must stay checked.
            if (ResultRangeList.First(v => v.IsChecked).ID == 0)
            {
                // An empty key string places no restriction on which rows are returned.
                MarkKeyStr = "";
            }
            else
            {
                // Filtering to checked rows needs at least one checked row. Otherwise the user is
                // told and no filter state changes.
                if (QueryResultList.Count(v => v.IsCheck) == 0)
                {
                    Public_Class.MessageBoxShow_Dispatcher("不存在勾选的记录，请重新选择！", true);
                    return;
                }
                // The checked rows' MarkNoClass values are joined with ';', so two checked rows
                // holding A and B give "A;B".
                MarkKeyStr = string.Join(";", QueryResultList.Where(v => v.IsCheck).Select(x => x.MarkNoClass));
            }
            // ID 3 is the 全部 entry, and IDs 0, 1 and 2 each select one state.
            State = StateRangeList.First(v => v.IsChecked).ID;

            #region 过滤所需参数
            //只有 状态区间为【全部】且 结果区间为【全部】 除外走过滤方法其余状况均走过滤。
            DataAll = State == 3 && ResultRangeList.First(v => v.IsChecked).ID == 0;
            // When both lists are on 全部, the plain paged path is used again and the filter count
            // field is reset to -1 without notifying the view.
            if (DataAll) filterCount = -1;
            #endregion

            // Page 0 makes NextPageFuc load page 1 and replace the whole list.
            CurrentPageNum = 0;
            RecordLoaded = 0;
            NextPageFuc();
        }

        #region 私有方法
        /// <summary>
        /// 获取附加页信息
        /// 当【市场监测】没有这些数据的情况下，需要查询获取，避免各种情况的出现
        /// </summary>
        private void GetAttachedPage()
        {
            // Reads the backing field, so markCodeInfo must not be null when this runs.
            string MarkNo = markCodeInfo.MarkNo;
            string MarkClass = markCodeInfo.MarkClass;
            // Downloads when no page is cached or when the cached Basic section belongs to another
            // mark. Called from the AttachedPageModel getter, the cache is null at this point.
            if (attachedPageModel == null || attachedPageModel.Basic.markno != MarkNo || attachedPageModel.Basic.markclass != MarkClass)
            {
                // An empty page is stored before the request, so a reply whose status is not 1
                // still leaves the getter returning an empty object.
                attachedPageModel = new AttachedPage();
                string jsonStr = QueryAPI.GetMarkNoDataPost(MarkNo, MarkClass.ToString(), "GetAttachTmInfo");
                JObject jsonRoot = JObject.Parse(jsonStr);
                LogHelper.Info("[GetAttachedPage]\r\n" + jsonRoot.ToString());
                // Status 1 means success. Any other status is shown to the user, and the empty
                // page is kept.
                if (Convert.ToInt32(jsonRoot["status"].ToString()) == 1)
                {
                    // Each of the four sections (Basic, AppPersonCommon, Madeli, Priority) is
                    // filled from the first element of its array, and only when that array is
                    // non-empty. A missing or empty section is left as AttachedPage creates it.
                    if (!string.IsNullOrWhiteSpace(jsonRoot["data"].ToString()))
                    {
                        //0
                        if (!string.IsNullOrWhiteSpace(jsonRoot["data"]["Basic"].ToString())
                            && JArray.Parse(jsonRoot["data"]["Basic"].ToString()).Count() > 0)
                            attachedPageModel.Basic = JsonConvert.DeserializeObject<BasicData>(JArray.Parse(jsonRoot["data"]["Basic"].ToString())[0].ToString());

                        //1
                        if (!string.IsNullOrWhiteSpace(jsonRoot["data"]["AppPersonCommon"].ToString())
                            && JArray.Parse(jsonRoot["data"]["AppPersonCommon"].ToString()).Count() > 0)
                            attachedPageModel.AppPerson = JsonConvert.DeserializeObject<AppPersonData>(JArray.Parse(jsonRoot["data"]["AppPersonCommon"].ToString())[0].ToString());

                        //2
                        if (!string.IsNullOrWhiteSpace(jsonRoot["data"]["Madeli"].ToString())
                            && JArray.Parse(jsonRoot["data"]["Madeli"].ToString()).Count() > 0)
                            attachedPageModel.Madeli = JsonConvert.DeserializeObject<MadeliData>(JArray.Parse(jsonRoot["data"]["Madeli"].ToString())[0].ToString());

                        //3
                        if (!string.IsNullOrWhiteSpace(jsonRoot["data"]["Priority"].ToString())
                            && JArray.Parse(jsonRoot["data"]["Priority"].ToString()).Count() > 0)
                            attachedPageModel.Priority = JsonConvert.DeserializeObject<PriorityData>(JArray.Parse(jsonRoot["data"]["Priority"].ToString())[0].ToString());
                    }

                }
                else
                {
                    // Status 0 shows the server's err text, and any other status is mapped to a
                    // message by dataStatus.
                    Public_Class.MessageBoxShow(Convert.ToInt32(jsonRoot["status"].ToString()) == 0 ? jsonRoot["err"].ToString()
                    : Public_Class.dataStatus(Convert.ToInt32(jsonRoot["status"].ToString())), true);
                }
            }
        }

        /// <summary>
        /// 实现初始化逻辑
        /// </summary>
        private void Init_SBSB()
        {
            // An empty list is installed first, so the view has a list even when a later step
            // returns early.
            QueryResultList = new ObservableCollection<QueryResult_Model>();

            String MarkGroup = "";
            // Three calls run in order, each gated on status 1: task ID, then user info, then the
            // search itself.
            JObject taskIDJson = JObject.Parse(QueryResult_GetTaskID());
            LogHelper.Info(taskIDJson.ToString());
            if (Convert.ToInt32(taskIDJson["status"].ToString()) == 1)
            {
                string taskId = taskIDJson["taskID"].ToString();
                // The task ID is stored globally before the emptiness check. Later paging,
                // filtering and monitoring requests read it from User.TaskID.
                User.TaskID = taskId;
                if (taskId.IsNullOrEmpty())
                {
                    Public_Class.MessageBoxShow_Dispatcher("获取TaskID出错！", true);
                    return;
                }
                JObject userInfo = JObject.Parse(QueryResult_GetUserInfo());
                LogHelper.Info(userInfo.ToString());
                if (Convert.ToInt32(userInfo["status"].ToString()) == 1)
                {
                    // Stops when the account has no card, or when the card's end date is before
                    // the network date. Only dates are compared, so a card ending today still
                    // passes.
                    if (string.IsNullOrEmpty(userInfo["userInfo"]["userCard"].ToString()) || (!string.IsNullOrEmpty(userInfo["userInfo"]["userCard"]["endTime"].ToString()) && DateTime.Compare(DateTime.Parse(userInfo["userInfo"]["userCard"]["endTime"].ToString()).Date, Public_Class.GetNetDateTime(false).Date) < 0))
                    {
                        Public_Class.MessageBoxShow_Dispatcher("当前恒远卡已过期，请购卡或激活卡再进行操作！", true);
                        return;
                    }

                    MarkGroup = userInfo["userInfo"]["userCard"]["validMethod"].ToString();
                    // FrontCount "100" equals PerPageCount, so this search delivers page 1 and
                    // paging resumes at page 2.
                    string FrontCount = "100";
                    string QueryMode = string.Empty;
                    // The search inputs come from the SBSB screen's view model, which must already
                    // exist. The first checked class entry supplies MarkClass, and First throws if
                    // none is checked.
                    string Cn = SBSB_ViewModel.Instance.CnWord ?? "";
                    string En = SBSB_ViewModel.Instance.EnWord ?? "";
                    string isQueryPy = SBSB_ViewModel.Instance.IsQueryPy ? "1" : "0";
                    string MarkClass = SBSB_ViewModel.Instance.MarkClassList.First(v => v.IsChecked).TestCaseInfo ?? "0";
                    string ImgBasic = SBSB_ViewModel.Instance.ImgBasic ?? "";
                    string CodeQm = "3";
                    string CodeAL = "";

                    string ImgQm = "3";
                    string ImgAL = "";
                    string State = "0";
                    string DateType = ""; string BeginDate = ""; string EndDate = "";
                    string ImgIDs = ""; string selectImg = "1";
                    string PingYin = "";
                    // MarkGroup is sent empty, and SrcImgID comes from User. Each argument maps
                    // onto the key of the same name in QueryResult_API_SBSB.
                    string str = QueryResult_API_SBSB(taskId, FrontCount, QueryMode, MarkClass, string.Empty, User.SrcImgID, isQueryPy, Cn, "3", "", En, "3", "", ImgBasic, CodeQm, CodeAL, ImgQm, ImgAL, State, DateType, BeginDate, EndDate, ImgIDs, selectImg, PingYin);
                    // An empty reply ends initialisation silently and leaves the empty list.
                    if (str.IsNullOrEmpty())
                        return;
                    JObject jsonRoot = JObject.Parse(str);
                    LogHelper.Info(jsonRoot.ToString());
                    if (Convert.ToInt32(jsonRoot["status"].ToString()) == 1)
                    {
                        // Result counts as empty when its text is blank after every "[]" is
                        // removed, which covers an empty JSON array.
                        if (jsonRoot["data"]["Result"].ToString().Replace("[]", "").IsNullOrEmpty())
                        {
                            Public_Class.MessageBoxShow_Dispatcher("没有查询结果！", true);
                            return;
                        }
                        JArray results = JArray.Parse(jsonRoot["data"]["Result"].ToString());
                        // iCount is the server's total. It can exceed the 100 rows received here,
                        // and it sets the page bound that TurnPageAll checks.
                        TotalCount = jsonRoot["data"]["iCount"].ToString();

                        // IDs start at 1 because the list was just replaced. Later pages continue
                        // from the largest ID.
                        int temp_ID = 1;
                        foreach (var t in results)
                        {
                            QueryResultList.Add(new QueryResult_Model
                            {
                                ID = temp_ID,
                                MarkNo = (String)(t["MarkNo"] ?? ""),
                                MarkClass = (String)(t["MarkClass"] ?? ""),
                                MarkNoClass = (String)(t["MarkNoClass"] ?? ""),
                                MarkShowName = (String)(t["MarkShowName"] ?? ""),
                                HolderNameCn = (String)(t["HolderNameCn"] ?? ""),
                                ApplicationDate = (String)(t["ApplicationDate"] ?? ""),
                                RegisterPublishDate = (String)(t["RegisterPublishDate"] ?? ""),
                                IsValid = (String)(t["IsValid"] ?? ""),
                                MarkImagePath = (String)(t["MarkImagePath"] ?? ""),
                                DetailName = (String)(t["DetailName"] ?? ""),
                                DetailTypeNumber = (String)(t["DetailTypeNumber"] ?? ""),
                            });
                            temp_ID += 1;
                        }
                        // After the loop temp_ID is one past the last ID, so 100 rows give
                        // RecordLoaded = 100.
                        RecordLoaded = temp_ID - 1;
                    }
                    else
                    {
                        // Status 0 shows the server's err text, and other statuses go through
                        // dataStatus.
                        Public_Class.MessageBoxShow_Dispatcher(Convert.ToInt32(jsonRoot["status"].ToString()) == 0 ? jsonRoot["err"].ToString()
                   : Public_Class.dataStatus(Convert.ToInt32(jsonRoot["status"].ToString())), true);
                    }
                }
                else
                    Public_Class.MessageBoxShow_Dispatcher(Convert.ToInt32(userInfo["status"].ToString()) == 0 ? userInfo["err"].ToString()
                    : Public_Class.dataStatus(Convert.ToInt32(userInfo["status"].ToString())), true);
            }
            else
                Public_Class.MessageBoxShow_Dispatcher(Convert.ToInt32(taskIDJson["status"].ToString()) == 0 ? taskIDJson["err"].ToString()
                : Public_Class.dataStatus(Convert.ToInt32(taskIDJson["status"].ToString())), true);
        }
        /// <summary>
        /// 实现初始化逻辑
        /// </summary>
        private void Init_SBCX()
        {
            // Follows the same order as Init_SBSB: empty list, task ID, card check, search, and
            // then the rows with IDs from 1.
            QueryResultList = new ObservableCollection<QueryResult_Model>();
            String MarkGroup = "";
            JObject taskIDJson = JObject.Parse(QueryResult_GetTaskID());
            LogHelper.Info(taskIDJson.ToString());
            if (Convert.ToInt32(taskIDJson["status"].ToString()) == 1)
            {
                string taskId = taskIDJson["taskID"].ToString();
                User.TaskID = taskId;
                if (taskId.IsNullOrEmpty())
                {
                    Public_Class.MessageBoxShow_Dispatcher("获取TaskID出错！", true);
                    return;
                }
                JObject userInfo = JObject.Parse(QueryResult_GetUserInfo());
                LogHelper.Info(userInfo.ToString());
                if (Convert.ToInt32(userInfo["status"].ToString()) == 1)
                {
                    // Same card test as in Init_SBSB: no card, or an end date before the network
                    // date by date only, stops the search.
                    if (string.IsNullOrEmpty(userInfo["userInfo"]["userCard"].ToString()) || (!string.IsNullOrEmpty(userInfo["userInfo"]["userCard"]["endTime"].ToString()) && DateTime.Compare(DateTime.Parse(userInfo["userInfo"]["userCard"]["endTime"].ToString()).Date, Public_Class.GetNetDateTime(false).Date) < 0))
                    {
                        Public_Class.MessageBoxShow_Dispatcher("当前恒远卡已过期，请购卡或激活卡再进行操作！", true);
                        return;
                    }

                    MarkGroup = userInfo["userInfo"]["userCard"]["validMethod"].ToString();
                    string SearchMode = "2";
                    string SearchType;
                    string Content;
                    string MarkClass;
                    string GroupCodes;
                    string State = "";
                    int DateType = 0;
                    string BeginDate = "";
                    string EndDate = "";
                    string MatchMode;
                    //部分条件特意处理
                    if (SBCX_ViewModel.Instance.AlgorithmList == null || !SBCX_ViewModel.Instance.AlgorithmList.Any(v=>v.IsChecked)) MatchMode = "1"; 
                    else MatchMode = SBCX_ViewModel.Instance.AlgorithmList.First(v => v.IsChecked).Id.ToString();
                    // SearchTypeID picks how SearchType and Content are built. Dates are sent only
                    // for -1.
                    switch (SBCX_ViewModel.Instance.SearchTypeID)
                    {
                        case -1:
                            // Case -1 takes the type from SearchTypeID_XZ, sets DateType 4, and
                            // sends both dates in year-month-day form with dashes.
                            SearchType = SBCX_ViewModel.Instance.SearchTypeID_XZ.ToString();
                            // Full-width spaces and '_' become plain spaces, and '+' becomes a
                            // full-width space. This keeps '_' and '+' out of the user text, since
                            // case 0 uses them as separators.
                            Content = SBCX_ViewModel.Instance.Content.Replace("　", " ").Replace("_", " ").Replace("+", "　");
                            DateType = 4;
                            BeginDate = SBCX_ViewModel.Instance.BeginDateXZ.ToString("yyyy-MM-dd");
                            EndDate = SBCX_ViewModel.Instance.EndDateXZ.ToString("yyyy-MM-dd");
                            break;
                        case 0:
                            SearchType = "0";
                            // Case 0 prefixes the content with "0_". With pinyin on, a second term
                            // is appended, so the content abc gives SearchType "0+1_15" and
                            // Content "0_abc+15_".
                            Content = "0_" + SBCX_ViewModel.Instance.Content.Replace("　", " ").Replace("_", " ").Replace("+", "　");
                            //勾选拼音时，添加拼音组合
                            if (SBCX_ViewModel.Instance.PinYin)
                            {
                                SearchType += "+1_15";
                                Content += "+15_";
                            }
                            break;
                        default:
                            // Any other ID is sent as its number in text form, with the same
                            // content cleaning.
                            SearchType = SBCX_ViewModel.Instance.SearchTypeID.ToString();
                            Content = SBCX_ViewModel.Instance.Content.Replace("　", " ").Replace("_", " ").Replace("+", "　");
                            break;
                    }

                    // Both stay empty, meaning no class or group restriction, when nothing is
                    // chosen or 全类 is among the choices.
                    MarkClass = "";
                    GroupCodes = "";
                    if (SBCX_ViewModel.Instance.chooseTotalData.Count() > 0)
                    {
                        if (!SBCX_ViewModel.Instance.chooseTotalData.Contains("全类"))
                        {
                            // Entries of two characters or fewer are class numbers. Longer entries
                            // are group codes, sent as MarkGroup.
                            if (SBCX_ViewModel.Instance.chooseTotalData[0].Length <= 2)
                            {
                                // Only the first entry's length decides whether the whole list is
                                // treated as class numbers or as group codes.
                                bool allClassesChosen = true;
                                // Checks that every two-digit code from 01 to 45 was chosen.
                                // Choosing all 45 sends an empty MarkClass, the same as 全类.
                                for (int i = 1; i <= 45; i++)
                                {
                                    string classCode = i.ToString().PadLeft(2, '0');
                                    if (!SBCX_ViewModel.Instance.chooseTotalData.Contains(classCode))
                                    {
                                        allClassesChosen = false;
                                    }
                                }
                                // For example, choosing 01 and 05 gives "01;05".
                                MarkClass = allClassesChosen ? "" : String.Join(";", SBCX_ViewModel.Instance.chooseTotalData);
                            }
                            else
                            {
                                // Longer entries are joined with ';' and sent as MarkGroup.
                                GroupCodes = String.Join(";", SBCX_ViewModel.Instance.chooseTotalData);
                            }
                        }
                    }

                    // MatchMode goes out as QueryMode, and Algorithm is empty. FrontCount is fixed
                    // to PerPageCount inside QueryResult_API_SBCX.
                    string str = QueryResult_API_SBCX(taskId, SearchType, Content, MarkClass, GroupCodes, MatchMode, State, DateType, BeginDate, EndDate, "", SearchMode, 0);
                    if (str.IsNullOrEmpty())
                        return;
                    JObject jsonRoot = JObject.Parse(str);
                    LogHelper.Info(jsonRoot.ToString());
                    if (Convert.ToInt32(jsonRoot["status"].ToString()) == 1)
                    {
                        // "No results" covers a missing data node, a data node with no children,
                        // or an empty Result array.
                        if (jsonRoot["data"] == null
                            || jsonRoot["data"].Count() == 0
                            || jsonRoot["data"]["Result"].ToString().Replace("[]", "").IsNullOrEmpty())
                        {
                            Public_Class.MessageBoxShow_Dispatcher("没有查询结果！", true);
                            return;
                        }
                        TotalCount = jsonRoot["data"]["iCount"].ToString();
                        int temp_ID = 1;
                        JArray results = JArray.Parse(jsonRoot["data"]["Result"].ToString());
                        foreach (var t in results)
                        {
                            QueryResultList.Add(new QueryResult_Model
                            {
                                ID = temp_ID,
                                MarkClass = (String)(t["MarkClass"] ?? ""),
                                MarkNo = (String)(t["MarkNo"] ?? ""),
                                MarkNoClass = (String)(t["MarkNoClass"] ?? ""),
                                MarkShowName = (String)(t["MarkShowName"] ?? ""),
                                MarkImagePath = (String)(t["MarkImagePath"] ?? ""),
                                HolderNameCn = (String)(t["HolderNameCn"] ?? ""),
                                ApplicationDate = (String)(t["ApplicationDate"] ?? ""),
                                RegisterPublishDate = (String)(t["RegisterPublishDate"] ?? ""),
                                IsValid = (String)(t["IsValid"] ?? ""),
                                DetailName = (String)(t["DetailName"] ?? ""),
                                DetailTypeNumber = (String)(t["DetailTypeNumber"] ?? "")
                            });
                            temp_ID += 1;
                        }
                        // One past the last ID, so RecordLoaded equals the number of rows added.
                        RecordLoaded = temp_ID - 1;
                    }
                    else if (Convert.ToInt32(jsonRoot["status"].ToString()) == 0)
                    {
                        // Status 0 carries the server's err text.
                        Public_Class.MessageBoxShow_Dispatcher(jsonRoot["err"].ToString(), true);
                    }
                    else
                    {
                        // Other non-success statuses are converted to a message by dataStatus. The
                        // two checks below repeat this mapping for user info and the task ID.
                        Public_Class.MessageBoxShow_Dispatcher(Public_Class.dataStatus(Convert.ToInt32(jsonRoot["status"].ToString())), true);
                    }
                }
                else if (Convert.ToInt32(userInfo["status"].ToString()) == 0)
                {
                    Public_Class.MessageBoxShow_Dispatcher(userInfo["err"].ToString(), true);
                }
                else
                {
                    Public_Class.MessageBoxShow_Dispatcher(Public_Class.dataStatus(Convert.ToInt32(userInfo["status"].ToString())), true);
                }
            }
            else if (Convert.ToInt32(taskIDJson["status"].ToString()) == 0)
            {
                Public_Class.MessageBoxShow_Dispatcher(taskIDJson["err"].ToString(), true);
            }
            else
            {
                Public_Class.MessageBoxShow_Dispatcher(Public_Class.dataStatus(Convert.ToInt32(taskIDJson["status"].ToString())), true);
            }
        }



        /// <summary>
        /// 滚动满了，向下滚动加载的 下一页数据
        /// </summary>
        public void NextPageFuc()
        {
            // Callers that want a fresh list set CurrentPageNum to 0 first. Otherwise this appends
            // the next page.
            CurrentPageNum += 1;
            // DataAll stays true until FilterCommandFuc applies anything other than 全部 in both
            // lists.
            if (DataAll)
            {
                TurnPageAll();
            }
            else
            {
                TurnPageFilter();
            }
        }

        private void TurnPageAll()
        {
            // A null list also counts as the first page, so the list is created fresh even when
            // the page number is above 1.
            bool isFirstPage = CurrentPageNum == 1 || QueryResultList == null;
            if (isFirstPage)
            {
                QueryResultList = new ObservableCollection<QueryResult_Model>();
            }
            //判断总页数 + 最大页数限制
            else if (CurrentPageNum > Math.Ceiling((Single)totalCount / (Single)PerPageCount) || CurrentPageNum > MaxPageNum)
            {
                // Stops past the last page of totalCount or past MaxPageNum. For example, 230
                // results allow pages 1 to 3, and 8000 results stop at page 50.
                return;
            }

            // Page n covers rows (n-1)*100+1 through n*100, so page 3 asks for rows 201 to 300.
            int beginRow = (CurrentPageNum - 1) * PerPageCount + 1;
            int endRow = CurrentPageNum * PerPageCount;
            // For the SBJC type, results come from GetMonitorData. Every other type pages through
            // the stored search with PagingNavChange.
            JObject jsonRoot = Parameter.SearchiType == Convert.ToInt32(SearchType.SBJC) ? JObject.Parse(GetMonitorData(beginRow, endRow)) : JObject.Parse(PagingNavChange(beginRow, endRow));
            LogHelper.Info(jsonRoot.ToString());
            if (Convert.ToInt32(jsonRoot["status"].ToString()) == 1)
            {
                // The total is refreshed only on the first page. Later pages keep the bound that
                // page set.
                if (isFirstPage) TotalCount = jsonRoot["data"]["iCount"].ToString();
                if (!string.IsNullOrWhiteSpace(jsonRoot["data"]["Result"].ToString().Replace("[]", "")))
                {
                    JArray results = JArray.Parse(jsonRoot["data"]["Result"].ToString());
                    // Numbering continues from the largest existing ID, so rows stay numbered 1..n
                    // across pages.
                    int temp_ID = QueryResultList.Count() == 0 ? 1 : QueryResultList.Max(v => v.ID) + 1;
                    foreach (var t in results)
                    {

                        // Each add is passed to the UI thread because this method can run inside
                        // Task.Run when sorting. Invoke is synchronous, so the lambda reads
                        // temp_ID before the increment below.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            QueryResultList.Add(new QueryResult_Model
                            {
                                ID = temp_ID,
                                MarkNo = (String)(t["MarkNo"] ?? ""),
                                MarkClass = (String)(t["MarkClass"] ?? ""),
                                MarkNoClass = (String)(t["MarkNoClass"] ?? ""),
                                MarkShowName = (String)(t["MarkShowName"] ?? ""),
                                HolderNameCn = (String)(t["HolderNameCn"] ?? ""),
                                ApplicationDate = (String)(t["ApplicationDate"] ?? ""),
                                RegisterPublishDate = (String)(t["RegisterPublishDate"] ?? ""),
                                IsValid = (String)(t["IsValid"] ?? ""),
                                MarkImagePath = (String)(t["MarkImagePath"] ?? ""),
                                DetailName = (String)(t["DetailName"] ?? ""),
                                DetailTypeNumber = (String)(t["DetailTypeNumber"] ?? ""),
                            });
                        });
                        temp_ID += 1;
                    }
                    // One past the last ID, so RecordLoaded matches the total rows now in the
                    // list.
                    RecordLoaded = temp_ID - 1;
                }
            }
            else
            {
                // Status 0 shows the err text, and other statuses go through dataStatus. Rows
                // already in the list are kept.
                Public_Class.MessageBoxShow_Dispatcher(Convert.ToInt32(jsonRoot["status"].ToString()) == 0 ? jsonRoot["err"].ToString()
                 : Public_Class.dataStatus(Convert.ToInt32(jsonRoot["status"].ToString())), true);
            }
        }

        private void TurnPageFilter()
        {
            // Mirrors TurnPageAll, but bounds pages by filterCount and asks for filtered rows.
            bool isFirstPage = CurrentPageNum == 1 || QueryResultList == null;
            if (isFirstPage)
            {
                QueryResultList = new ObservableCollection<QueryResult_Model>();
            }
            //判断总页数 + 最大页数限制
            else if (CurrentPageNum > Math.Ceiling((Single)filterCount / (Single)PerPageCount) || CurrentPageNum > MaxPageNum)
            {
                // With filterCount at -1, the ceiling is 0, so any page after the first stops
                // here. For example, 150 filtered rows allow pages 1 and 2.
                return;
            }

            int beginRow = (CurrentPageNum - 1) * PerPageCount + 1;
            int endRow = CurrentPageNum * PerPageCount;
            // Passing true to GetMonitorData adds State, MarkKeyStr and MarkGroup, so monitoring
            // results are filtered too.
            JObject jsonRoot = Parameter.SearchiType == Convert.ToInt32(SearchType.SBJC) ? JObject.Parse(GetMonitorData(beginRow, endRow, true)) : JObject.Parse(FilterAPI(beginRow, endRow));
            LogHelper.Info(jsonRoot.ToString());
            if (Convert.ToInt32(jsonRoot["status"].ToString()) == 1)
            {
                // The filtered total is taken only from the first page's iCount, and it sets the
                // bound for later pages.
                if (isFirstPage) FilterCount = jsonRoot["data"]["iCount"].ToString();
                // State 未完成 means the server has not finished building the results. A warning is
                // shown, and whatever rows were returned are still added.
                if (jsonRoot["data"]["State"]?.ToString() == "未完成")
                {
                    Public_Class.MessageBoxShow_Dispatcher("    当前查询结果数据未完整生成，过滤结果数不完整！\r\n\r\n（如需完整数据请稍后重新过滤）", false);
                }
                if (!string.IsNullOrWhiteSpace(jsonRoot["data"]["Result"].ToString().Replace("[]", "")))
                {
                    JArray results = JArray.Parse(jsonRoot["data"]["Result"].ToString());
                    int temp_ID = QueryResultList.Count() == 0 ? 1 : QueryResultList.Max(v => v.ID) + 1;
                    foreach (var t in results)
                    {
                        // Marshalled to the UI thread for the same reason as in TurnPageAll. New
                        // rows start unchecked.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            QueryResultList.Add(new QueryResult_Model
                            {
                                ID = temp_ID,
                                IsCheck = false,
                                MarkClass = (String)(t["MarkClass"] ?? ""),
                                MarkNoClass = (String)(t["MarkNoClass"] ?? ""),
                                MarkShowName = (String)(t["MarkShowName"] ?? ""),
                                MarkNo = (String)(t["MarkNo"] ?? ""),
                                MarkImagePath = (String)(t["MarkImagePath"] ?? ""),
                                HolderNameCn = (String)(t["HolderNameCn"] ?? ""),
                                ApplicationDate = (String)(t["ApplicationDate"] ?? ""),
                                RegisterPublishDate = (String)(t["RegisterPublishDate"] ?? ""),
                                IsValid = (String)(t["IsValid"] ?? ""),
                                DetailName = (String)(t["DetailName"] ?? ""),
                                DetailTypeNumber = (String)(t["DetailTypeNumber"] ?? ""),
                            });
                        });
                        temp_ID += 1;
                    }
                    // One past the last ID, so RecordLoaded counts all filtered rows loaded so
                    // far.
                    RecordLoaded = temp_ID - 1;
                }
            }
            else
            {
                Public_Class.MessageBoxShow_Dispatcher(Convert.ToInt32(jsonRoot["status"].ToString()) == 0 ? jsonRoot["err"].ToString()
                 : Public_Class.dataStatus(Convert.ToInt32(jsonRoot["status"].ToString())), true);
            }
        }

        /// <summary>
        /// 实体接口映射
        /// </summary>
        /// <returns></returns>
        private string QueryResult_GetTaskID()
        {
            // This helper and QueryResult_GetUserInfo post with no parameters and return the reply
            // text for the caller to parse.
            return Interface.PostInterface("getTaskID", null, true);
        }

        private string QueryResult_GetUserInfo()
        {
            return Interface.PostInterface("userInfo", null, true);
        }

        private string QueryResult_API_SBSB(
            string TaskID,
            string FrontCount,
            string QueryMode,
            string MarkClass,
            string MarkGroup,
            string SrcImgID,
            string isQueryPy,
            string CnContent,
            string CnQueryMode,
            string CnAlgorithm,
            string EnContent,
            string EnQueryMode,
            string EnAlgorithm,
            string ImageCode,
            string CodeQueryMode,
            string CodeAlgorithm,
            string ImageQueryMode,
            string ImageAlgorithm,
            string State = "0",
            string DateType = "",
            string BeginDate = "",
            string EndDate = "",
            string ImgIDs = "",
            string selectImg = "1",
            string PingYin = ""
            )
        {
            // Each argument goes under the key of the same name. The defaults match the fixed
            // values Init_SBSB passes.
            Dictionary<String, String> dicList = new Dictionary<string, string>
            {
                {"TaskID",TaskID},
                {"FrontCount",FrontCount},
                {"QueryMode",QueryMode},
                {"MarkClass",MarkClass},
                {"MarkGroup",MarkGroup},
                {"SrcImgID",SrcImgID},
                {"ImgIDs",ImgIDs},
                {"selectImg",selectImg},
                {"isQueryPy",isQueryPy},
                {"PingYin",PingYin},
                {"CnContent",CnContent},
                {"CnQueryMode",CnQueryMode},
                {"CnAlgorithm",CnAlgorithm},
                {"EnContent",EnContent},
                {"EnQueryMode",EnQueryMode},
                {"EnAlgorithm",EnAlgorithm},
                {"ImageCode",ImageCode},
                {"CodeQueryMode",CodeQueryMode},
                {"CodeAlgorithm",CodeAlgorithm},
                {"ImageQueryMode",ImageQueryMode},
                {"ImageAlgorithm",ImageAlgorithm},
                {"State",State},
                {"DateType",DateType},
                {"BeginDate",BeginDate},
                {"EndDate",EndDate},
            };
            return Interface.PostInterface("searchByImg", dicList, true);
        }

        private string QueryResult_API_SBCX(
            string TaskID,
            string SearchType,
            string Content,
            string MarkClass,
            string MarkGroup,
            string QueryMode,
            string State = "",
            int DateType = 0,
            string BeginDate = "",
            string EndDate = "",
            string Algorithm = "",
            string SearchMode = "2",
            int isGwQuery = 0
            )
        {
            // FrontCount is taken from PerPageCount rather than from a parameter, so the first
            // search returns exactly one page.
            Dictionary<String, String> dicList = new Dictionary<string, string>
            {
                {"TaskID",TaskID},
                {"FrontCount",PerPageCount.ToString()},
                {"SearchMode",SearchMode},
                {"SearchType",SearchType},
                {"Content",Content},
                {"MarkClass",MarkClass},
                {"MarkGroup",MarkGroup},
                {"QueryMode",QueryMode},
                {"Algorithm",Algorithm},
                {"State",State},
                {"DateType",DateType.ToString()},
                {"BeginDate",BeginDate},
                {"EndDate",EndDate},
                {"isGwQuery",isGwQuery.ToString()},
            };
            return Interface.PostInterface("searchTradeMarkInfo", dicList, true);

        }
        /// <summary>
        /// 滚动分页查询
        /// </summary>
        /// <param name="BeginRow"></param>
        /// <param name="EndRow"></param>
        /// <returns></returns>
        private string PagingNavChange(int BeginRow, int EndRow)
        {
            // Uses the task ID saved by Init_SBSB or Init_SBCX and the current sort. cltType is
            // always "1".
            Dictionary<String, String> dicList = new Dictionary<string, string>
            {
                {"TaskID",User.TaskID},
                {"SortType",User.SortType.ToString()},
                {"BeginRow",BeginRow.ToString()},
                {"EndRow",EndRow.ToString()},
                {"dataType",Parameter.DataType.ToString()},
                {"cltType","1"}
            };
            return Interface.PostInterface("getSearchResultByTaskID", dicList, true);
        }

        /// <summary>
        /// 结果筛选 => 有效、无效、申请中、全部 => 结果筛选状态
        /// 已勾选、全部 => 状态筛选
        /// </summary>
        /// <param name="BeginRow"></param>
        /// <param name="EndRow"></param>
        /// <returns></returns>
        private string FilterAPI(int BeginRow, int EndRow, string MarkGroup = "")
        {
            // State and MarkKeyStr come from the last FilterCommandFuc call. MarkGroup is empty at
            // the one call in TurnPageFilter.
            Dictionary<String, String> dicList = new Dictionary<string, string>
            {
                {"TaskID",User.TaskID},
                {"State",State.ToString()},
                {"MarkKeyStr",MarkKeyStr},
                {"MarkGroup",MarkGroup},
                {"SortType",User.SortType.ToString()},
                {"BeginRow",BeginRow.ToString()},
                {"EndRow",EndRow.ToString()}
            };
            return Interface.PostInterface("getTMByFilter", dicList, true);
        }

        /// <summary>
        /// 获取市场监测结果
        /// </summary>
        /// <param name="BeginRow"></param>
        /// <param name="EndRow"></param>
        /// <param name="Filter"></param>
        /// <param name="MarkGroup"></param>
        /// <returns></returns>
        private string GetMonitorData(int BeginRow, int EndRow, bool Filter = false, string MarkGroup = "")
        {
            // Boolean flags are sent through ToString as "True". UniqueID reuses User.TaskID.
            Dictionary<String, String> dicList = new Dictionary<string, string>
            {
                {"GetMonResult",true.ToString()},
                {"GetDetailByID",true.ToString()},
                {"UniqueID",User.TaskID},
                {"IsRead",User.IsRead.ToString()},
                {"BeginRow",BeginRow.ToString()},
                {"EndRow",EndRow.ToString()},
                {"SortType",User.SortType.ToString()}
            };
            // IsRead is sent with its current value and then set to true, so only the first
            // request after it is cleared sends False.
            if (!User.IsRead) User.IsRead = true;
            if (Filter)
            {
                // Filter fields are added only for filtered paging, with the same values FilterAPI
                // sends.
                dicList.Add("State", State.ToString());
                dicList.Add("MarkKeyStr", MarkKeyStr);
                dicList.Add("MarkGroup", MarkGroup);
            }
            return Interface.PostInterface("GetMonitorData", dicList, true);
        }
        #endregion
    }
}
