/*
 * Lets the user pick classes and groups through three routes (a class-and-group tree, a goods
 * search and a checkbox list of 45 classes) and writes the picked codes into another view model.
 * The constructor loads the group list synchronously through QueryAPI.LsqListAPI into a two-level
 * tree, builds the class checkboxes and, when Requester is 2, pre-checks them from SBJC_ViewModel.
 * Goods picked across searches build up in chooseGoodsData until LsqGoodsSubmit gathers codes for
 * the active route and hands them to SBCX_ViewModel (Requester 1) or SBJC_ViewModel (Requester 2).
 * RestoreInit resets the selections so one instance can be reused with a new requester without
 * calling the API again.
 */
using GalaSoft.MvvmLight;
using NordaRo.Class;
using NordaRo.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace NordaRo.ViewModel {
    public class CommodityClassificationTable_ViewModel : ViewModelBase {
        #region 单实例模式
        /// <summary>
        /// Each constructor call overwrites this, so other view models reach only the most recently
        /// built instance.
        /// </summary>
        public static CommodityClassificationTable_ViewModel Instance { get; set; }
        #endregion

        //构造函数
        public CommodityClassificationTable_ViewModel(int requester = 0) {
            //实例初始化
            Init();
            //类似群(+);类似群(-)下拉;类似群查询;按类查询(+)下拉切换;按类查询查询;商品库查询;商品库提交所选项
            GroupClassCbxCommand = new GalaSoft.MvvmLight.Command.RelayCommand<string>(GroupClassCbxChange);
            LsqCheckBoxCommd = new GalaSoft.MvvmLight.Command.RelayCommand<AnalogueGroupModel>(LsqCheckBoxCommdFuc);
            LsqSearchCommand = new GalaSoft.MvvmLight.Command.RelayCommand<string>(LsqSearch);
            DataTypeChangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand<bool>(DataTypeChange);
            CheckAllGoodsCommand = new GalaSoft.MvvmLight.Command.RelayCommand<bool>(CheckAllGoods);
            GoodsQueryCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(GoodsQuery);
            UpdateChooseGoodsCommand = new GalaSoft.MvvmLight.Command.RelayCommand<GoodsList_Model>(UpdateChooseGoods);
            LsqGoodsSubmitCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(LsqGoodsSubmit);

            // Requester must be set before ClassChecked and ToggleTabItemIdx run below, because
            // both branch on it.
            Instance = this;
            Requester = requester;

            //按类查询下拉项
            MarkClassList = new List<MarkClass_Model>();
            // Builds labels "01" to "45": PadLeft turns 1 into "01" and leaves 45 as "45". The
            // toggle item is added after them, so it is always the 46th entry.
            for (int iTemp = 1; iTemp < 46; iTemp++) {
                MarkClassList.Add(new MarkClass_Model() { TestCaseInfo = iTemp.ToString().PadLeft(2, '0'), IsChecked = false });
            }
            // This item's label doubles as its state: "全选" means the next click checks every
            // class, and "重置" means it clears them.
            MarkClassList.Add(new MarkClass_Model() { TestCaseInfo = "全选", IsChecked = true });
            //按类查询全选命令
            SelectAllClassCommand = new GalaSoft.MvvmLight.Command.RelayCommand<string>((string t) => SelectAllClass(t));

            //类选择
            if (Requester == 2) { ClassChecked(); }
            //Tab默认选中项
            ToggleTabItemIdx();
        }
        //成员变量
        /// <summary>
        /// 请求来源
        /// </summary>
        public int Requester { get; set; }
        /// <summary>
        /// Tab页默认选中
        /// </summary>
        public int SelectIdx { get; set; } = 0;
        /// <summary>
        /// 类型区域显示
        /// </summary>
        public Visibility ClassShow { get; set; } = Visibility.Visible;
        /// <summary>
        /// 类型区域下拉值
        /// </summary>
        private List<MarkClass_Model> markclasslist;
        /// <summary>
        /// Change notice fires only when the whole list is replaced; item-level check changes rely
        /// on MarkClass_Model itself.
        /// </summary>
        public List<MarkClass_Model> MarkClassList {
            get { return markclasslist; }
            set {
                markclasslist = value;
                RaisePropertyChanged("MarkClassList");
            }
        }
        /// <summary>
        /// Filled once in Init with "所有" followed by each class code, in the same numeric order as
        /// analogueGroupList.
        /// </summary>
        private List<string> allGroupClass;
        /// <summary>
        /// 类别列表
        /// </summary>
        public List<string> AllGroupClass { get => allGroupClass; set { allGroupClass = value; RaisePropertyChanged("AllGroupClass"); } }
        private ObservableCollection<string> allGroupChildren;
        /// <summary>
        /// 群编码列表
        /// </summary>
        public ObservableCollection<string> AllGroupChildren {
            get { return allGroupChildren; }
            set {
                allGroupChildren = value;
                RaisePropertyChanged("AllGroupChildren");
            }
        }
        /// <summary>
        /// "所有" acts as the no-filter value: LsqSearch treats it the same as a blank group, and
        /// GroupClassCbxChange resets to it.
        /// </summary>
        private string groupCbxValue = "所有";
        /// <summary>
        /// 群编码列表-选中值
        /// </summary>
        public string GroupCbxValue { get => groupCbxValue; set { groupCbxValue = value; RaisePropertyChanged("GroupCbxValue"); } }
        private List<AnalogueGroupModel> analogueGroupList;
        /// <summary>
        /// 全部类似群列表
        /// </summary>
        public List<AnalogueGroupModel> AnalogueGroupList { get => analogueGroupList; set { analogueGroupList = value; RaisePropertyChanged("AnalogueGroupList"); } }
        /// <summary>
        /// Replaced by each GoodsQuery result. Checked state is copied into chooseGoodsData, so it
        /// survives new searches.
        /// </summary>
        private ObservableCollection<GoodsList_Model> goodsModelsList = new ObservableCollection<GoodsList_Model>();
        /// <summary>
        /// 商品查询列表
        /// </summary>
        public ObservableCollection<GoodsList_Model> GoodsModelsList { get => goodsModelsList; set { goodsModelsList = value; RaisePropertyChanged("GoodsModelsList"); } }
        /// <summary>
        /// Keyed by GoodsContent. For example, picks "A" and "B" give ChooseGoodsData "A;B", and an
        /// empty list gives an empty string.
        /// </summary>
        private List<GoodsList_Model> chooseGoodsData = new List<GoodsList_Model>();
        /// <summary>
        /// 选择的商品清单数据
        /// </summary>
        public string ChooseGoodsData => string.Join(";", chooseGoodsData.Select(v => v.GoodsContent));
        /// <summary>
        /// 按类查询全选命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<string> SelectAllClassCommand { get; set; }
        /// <summary>
        /// 全选按钮事件
        /// </summary>
        /// <param name="CbxContent"></param>
        private void SelectAllClass(string CbxContent) {
            // The toggle item only swaps its label, and every other item takes isCheck. Clicking
            // "全选" checks all 45 classes and relabels the toggle "重置". Any other text returns
            // without changes, and the toggle's own IsChecked is never touched here.
            bool isCheck;
            string changeContent;
            if (CbxContent == "全选") {
                changeContent = "重置";
                isCheck = true;
            } else if (CbxContent == "重置") {
                changeContent = "全选";
                isCheck = false;
            } else return;
            foreach (var item in MarkClassList) {
                if (item.TestCaseInfo == CbxContent) {
                    item.TestCaseInfo = changeContent;
                } else {
                    item.IsChecked = isCheck;
                }
            }
        }
        /// <summary>
        /// 类似群选择框命令实现
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<AnalogueGroupModel> LsqCheckBoxCommd { get; set; }
        /// <summary>
        /// Pushes the parent's checked state down to every child. Ticking a child does not update
        /// the parent, and null or empty children are skipped.
        /// </summary>
        private void LsqCheckBoxCommdFuc(AnalogueGroupModel lsqList_Model) {
            //子级全选或去除
            if (lsqList_Model.GroupChildren != null && lsqList_Model.GroupChildren.Count() > 0) {
                lsqList_Model.GroupChildren.ForEach(x => x.IsChecked = lsqList_Model.IsChecked);
            }
        }
        /// <summary>
        /// 选择类触发
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<string> GroupClassCbxCommand { get; set; }
        /// <summary>
        /// Clears the existing collection in place when there is one, so a bound list keeps its
        /// reference. It then adds the groups of the first class whose code matches. An unknown
        /// code leaves only "所有". The group value is reset because the previous group may not
        /// belong to the new class.
        /// </summary>
        private void GroupClassCbxChange(string classCode) {
            if (allGroupChildren == null) allGroupChildren = new ObservableCollection<string>(); else allGroupChildren.Clear();
            allGroupChildren.Add("所有");
            if (classCode != "所有") {
                if (analogueGroupList.Where(v => v.GroupCode == classCode).Count() > 0) { analogueGroupList.Where(v => v.GroupCode == classCode).First().GroupChildren.ForEach(v => allGroupChildren.Add(v.GroupCode)); }
            }
            GroupCbxValue = "所有";
            // Raised explicitly because the collection may have been created above without going
            // through the property setter.
            RaisePropertyChanged("AllGroupChildren");
        }
        /// <summary>
        /// 类似群查询方式_查询按钮
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<string> LsqSearchCommand { get; set; }
        /// <summary>
        /// A blank or "所有" class shows every node, collapsed. Otherwise only the matching class can
        /// keep visible children, filtered further by GroupCbxValue. For example, classCode "09"
        /// with group "0901" shows class 09 expanded with only 0901 visible. A class with no
        /// children stays collapsed even when its code matches, because hasVisibleChild never
        /// becomes true.
        /// </summary>
        private void LsqSearch(string classCode) {
            //类似群查询方式_查询按钮
            if (analogueGroupList != null && analogueGroupList.Count() > 0) {
                if (string.IsNullOrWhiteSpace(classCode) || classCode == "所有") {
                    foreach (var itemA in analogueGroupList) {
                        itemA.IsExpanded = false;
                        itemA.TreeItemVisibility = Visibility.Visible;
                        foreach (var itemB in itemA.GroupChildren) {
                            itemB.IsExpanded = false;
                            itemB.TreeItemVisibility = Visibility.Visible;
                        }
                    }
                } else {
                    foreach (var itemA in analogueGroupList) {
                        bool hasVisibleChild = false;
                        foreach (var itemB in itemA.GroupChildren) {
                            if (itemA.GroupCode == classCode && (GroupCbxValue == "所有" || string.IsNullOrWhiteSpace(GroupCbxValue) || itemB.GroupCode == GroupCbxValue)) {
                                hasVisibleChild = true;
                                itemB.TreeItemVisibility = Visibility.Visible;
                            } else {
                                itemB.TreeItemVisibility = Visibility.Collapsed;
                            }
                        }
                        itemA.IsExpanded = hasVisibleChild;
                        itemA.TreeItemVisibility = hasVisibleChild ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
        }
        /// <summary>
        /// 商品查询方式选中类型
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<bool> DataTypeChangeCommand { get; set; }
        /// <summary>
        /// Switches only which code label the current results show. GoodsQuery sets the same pair
        /// when it creates each row.
        /// </summary>
        private void DataTypeChange(bool isClass) {
            foreach (var item in GoodsModelsList) {
                if (isClass) {
                    item.MarkClassLabelVisibility = Visibility.Visible;
                    item.LsqLabelVisibility = Visibility.Collapsed;
                } else {
                    item.MarkClassLabelVisibility = Visibility.Collapsed;
                    item.LsqLabelVisibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// 商品查询 - 全选
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<bool> CheckAllGoodsCommand { get; set; }
        /// <summary>
        /// Each item goes through UpdateChooseGoods so chooseGoodsData stays in step with the check
        /// boxes.
        /// </summary>
        private void CheckAllGoods(bool isChecked) {
            if (goodsModelsList != null && goodsModelsList.Count() > 0) {
                foreach (var itemGood in GoodsModelsList) {
                    itemGood.IsChecked = isChecked;
                    UpdateChooseGoods(itemGood);
                }
            }
        }
        /// <summary>
        /// 更新已选商品列表
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<GoodsList_Model> UpdateChooseGoodsCommand { get; set; }
        /// <summary>
        /// Items with blank content are ignored. If the content is already chosen, it is removed
        /// (every entry with that text) only when now unchecked. If it is not yet chosen, it is
        /// added only when checked, so the same text is never stored twice.
        /// </summary>
        private void UpdateChooseGoods(GoodsList_Model goodsItem) {
            if (!string.IsNullOrWhiteSpace(goodsItem.GoodsContent)) {
                if (chooseGoodsData.Count() > 0 && chooseGoodsData.Any(v => v.GoodsContent == goodsItem.GoodsContent)) {
                    if (!goodsItem.IsChecked) {
                        chooseGoodsData.RemoveAll(v => v.GoodsContent == goodsItem.GoodsContent);
                    }
                } else {
                    if (goodsItem.IsChecked) chooseGoodsData.Add(goodsItem);
                }
                RaisePropertyChanged(() => ChooseGoodsData);
            }
        }
        /// <summary>
        /// 商品查询 - 查询
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<object> GoodsQueryCommand { get; set; }
        /// <summary>
        /// ParaArray must be an object[] with the search text at index 0 and a bool for the
        /// by-class display at index 1. Results are cleared first, so a blank search leaves the
        /// list empty.
        /// </summary>
        private void GoodsQuery(object ParaArray) {
            goodsModelsList.Clear();
            object[] objs = ParaArray as object[];
            string commodityname = objs[0].ToString().Trim();
            bool byClass = (bool)objs[1];
            if (!string.IsNullOrWhiteSpace(commodityname)) {
                // Unlike Init, no status field is checked here. Each element of "data" must carry
                // ChineseName, typeCode and groupCode.
                JObject res = JObject.Parse(QueryAPI.GoodsListAPI(string.Empty, string.Empty, commodityname, string.Empty, string.Empty));
                JArray Ja = JArray.Parse(res["data"].ToString());
                for (int iTemp = 0; iTemp < Ja.Count; iTemp++) {
                    // A row starts checked when its ChineseName is already in chooseGoodsData, so
                    // goods picked in earlier searches show as checked again.
                    goodsModelsList.Add(new GoodsList_Model() {
                        IsChecked = chooseGoodsData.Count() > 0 && !string.IsNullOrWhiteSpace(Ja[iTemp]["ChineseName"].ToString().Trim()) && chooseGoodsData.Any(v => v.GoodsContent == Ja[iTemp]["ChineseName"].ToString()),
                        GoodsContent = Ja[iTemp]["ChineseName"].ToString(),
                        MarkClass = Ja[iTemp]["typeCode"].ToString(),
                        Lsq = Ja[iTemp]["groupCode"].ToString(),
                        MarkClassLabelVisibility = byClass ? Visibility.Visible : Visibility.Collapsed,
                        LsqLabelVisibility = byClass ? Visibility.Collapsed : Visibility.Visible
                    });
                }
            }
        }

        /// <summary>
        /// 类似群 - 查询 _ 商品库 - 查询 - 提交所选项
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<object> LsqGoodsSubmitCommand { get; set; }
        /// <summary>
        /// objs[0] selects the source. "类似群" takes checked child group codes from the tree, and
        /// parent check boxes are not counted themselves. "商品查询" takes each chosen good's class or
        /// group code per objs[1], skipping blanks and repeats. Any other value takes the checked
        /// class items.
        /// </summary>
        public void LsqGoodsSubmit(object ParaArray) {
            List<string> chooseCtrgs = new List<string>();
            object[] objs = ParaArray as object[];
            if (objs[0].ToString() == "类似群") {
                if (analogueGroupList != null && analogueGroupList.Count() > 0) {
                    foreach (var item in analogueGroupList) {
                        if (item.GroupChildren.Count(v => v.IsChecked) > 0)
                            chooseCtrgs.AddRange(item.GroupChildren.Where(o => o.IsChecked).Select(o => o.GroupCode));
                    }
                }
            } else if (objs[0].ToString() == "商品查询") {
                if (chooseGoodsData.Count() > 0) {
                    //商品查询时，按类查询还是按群查询
                    bool byClass = (bool)objs[1];
                    foreach (var item in chooseGoodsData) {
                        string code = byClass ? item.MarkClass : item.Lsq;
                        // For example, two chosen goods both in class "09" yield just ["09"] when
                        // byClass is true.
                        if (!string.IsNullOrWhiteSpace(code) && !chooseCtrgs.Contains(code)) chooseCtrgs.Add(code);
                    }
                }
            } else { 
                // The toggle item is excluded under either label, since its IsChecked can be true.
                var sltItems = MarkClassList.Where(v => v.IsChecked == true && v.TestCaseInfo != "全选" && v.TestCaseInfo != "重置");
                if (sltItems != null && sltItems.Count() > 0) {
                    chooseCtrgs = sltItems.Select(v => v.TestCaseInfo).ToList();
                }
            }
            //来源 不同 对应不同处理 1 - 商品明细 商标自查（按类查询） 2 - 
            if (Requester == 1) {
                // Each of SBCX's class items is checked exactly when its code was chosen.
                // CheckAllMarkClass becomes true only if none is left unchecked.
                if (SBCX_ViewModel.Instance != null) {
                    bool isAll = true;
                    foreach (var item in SBCX_ViewModel.Instance.MarkClassList) {
                        item.IsChecked = chooseCtrgs.Contains(item.TestCaseInfo);
                        if (isAll && !item.IsChecked) isAll = false;
                    }
                    SBCX_ViewModel.Instance.CheckAllMarkClass = isAll;
                    // The same list reference is handed over, so later changes to it are shared
                    // with SBCX_ViewModel.
                    SBCX_ViewModel.Instance.chooseTotalData = chooseCtrgs;
                    SBCX_ViewModel.Instance.ChooseTotalData = null;
                }
            } else if (Requester == 2) {
                // 45 distinct codes become "全类"; anything else is joined with ";", e.g.
                // ["09","35"] gives "09;35", duplicates included. SBJC_ViewModel.Instance must
                // already exist here.
                SBJC_ViewModel.Instance.MonitorCaseData.MarkClass = chooseCtrgs.Distinct().Count() == 45 ? "全类" : string.Join(";", chooseCtrgs);
            }
        }
        /// <summary>
        /// 实例初始化
        /// </summary>
        private void Init() {
            allGroupClass = new List<string>();
            allGroupChildren = new ObservableCollection<string>();
            analogueGroupList = new List<AnalogueGroupModel>();

            #region 类似群 - 查询条件下拉（群编码）
            // Runs synchronously inside the constructor. If status is not 1 or data is empty, the
            // tree and both dropdown lists stay empty.
            JObject res = JObject.Parse(QueryAPI.LsqListAPI(string.Empty, string.Empty, string.Empty, string.Empty));
            if (Convert.ToInt32(res["status"].ToString()) == 1) {
                JArray Ja = JArray.Parse(res["data"].ToString());
                if (Ja.Count > 0) {
                    // Rows are sorted numerically, so class "10" follows "9" rather than "1".
                    // int.Parse throws if any typeCode or groupCode is not an integer. Grouping by
                    // typeCode after sorting keeps each class's groups in numeric order.
                    Ja.OrderBy(v => int.Parse(v["typeCode"].ToString())).ThenBy(v => int.Parse(v["groupCode"].ToString())).GroupBy(v => v["typeCode"].ToString())
                        .ToList().ForEach(v => analogueGroupList.Add(new AnalogueGroupModel() {
                            GroupCode = v.Key,
                            GroupContent = "第" + v.Key + "类",
                            GroupChildren = v.Select(z => new AnalogueGroupModel() {
                                GroupCode = z["groupCode"].ToString(),
                                GroupContent = string.Format("{0} {1}", z["groupCode"], z["name"])
                            }).ToList()
                        }));
                    // "所有" is added only when data came back, so an empty response leaves both
                    // dropdowns with no items.
                    allGroupClass.Add("所有");
                    allGroupClass.AddRange(analogueGroupList.Select(v => v.GroupCode));
                    allGroupChildren.Add("所有");
                }
            }
            #endregion
        }

        /// <summary>
        /// Resets checks, tree visibility and goods selection without requerying the API. The class
        /// checkboxes are re-synced only when the new requester is 2, so a requester-2 pick stays
        /// in MarkClassList for later non-2 uses.
        /// </summary>
        public void RestoreInit(int requester = 0) {
            GroupCbxValue = "所有";
            Requester = requester;
            ToggleTabItemIdx();
            //类选择
            if (Requester == 2) { ClassChecked(); }
            #region 类似群 - 查询内容初始化
            if (analogueGroupList != null && analogueGroupList.Count() > 0) {
                foreach (var itemA in analogueGroupList) {
                    itemA.IsChecked = false;
                    itemA.TreeItemVisibility = Visibility.Visible;
                    itemA.IsExpanded = false;
                    foreach (var itemB in itemA.GroupChildren) {
                        itemB.IsChecked = false;
                        itemB.TreeItemVisibility = Visibility.Visible;
                        itemB.IsExpanded = false;
                    }
                }
            }
            // The bound collections and notifications are updated through the application
            // dispatcher, so this block runs on the UI thread even when RestoreInit is called from
            // another thread.
            Application.Current.Dispatcher.Invoke(() => {
                if (goodsModelsList != null && goodsModelsList.Count() > 0) GoodsModelsList.Clear();
                AllGroupChildren = new ObservableCollection<string>() { "所有" };
                if (chooseGoodsData != null && chooseGoodsData.Count() > 0) { chooseGoodsData.Clear(); RaisePropertyChanged(() => ChooseGoodsData); }
            });
            #endregion
        }

        /// <summary>
        /// 类分类检索用
        /// </summary>
        private void ClassChecked() {
            // Reads SBJC's MarkClass, which is either "全类" or codes joined by ";". Null or blank
            // leaves every class unchecked with the toggle labelled "全选" and checked.
            bool allCheck = false;
            string[] MarkClassArr = null;
            if (!string.IsNullOrWhiteSpace(SBJC_ViewModel.Instance.MonitorCaseData.MarkClass)) {
                if (SBJC_ViewModel.Instance.MonitorCaseData.MarkClass == "全类") {
                    allCheck = true;
                } else {
                    MarkClassArr = SBJC_ViewModel.Instance.MonitorCaseData.MarkClass.Split(';');
                    // A list naming all 45 distinct classes counts as all selected, the same rule
                    // LsqGoodsSubmit uses when writing "全类".
                    if (MarkClassArr.Distinct().Count() == 45) {
                        allCheck = true;
                    }
                }
            }
            foreach (var itemMark in MarkClassList) {
                if (allCheck) {
                    if (itemMark.TestCaseInfo == "全选" || itemMark.TestCaseInfo == "重置") {
                        itemMark.IsChecked = false;
                        itemMark.TestCaseInfo = "重置";
                    } else {
                        itemMark.IsChecked = true;
                    }
                } else {
                    if (itemMark.TestCaseInfo == "全选" || itemMark.TestCaseInfo == "重置") {
                        // With more than 23 distinct classes the toggle offers "重置". For example,
                        // "09;35" leaves it as checked "全选", with only 09 and 35 ticked.
                        if (MarkClassArr != null && MarkClassArr.Distinct().Count() > 23) {
                            itemMark.IsChecked = false;
                            itemMark.TestCaseInfo = "重置";
                        } else {
                            itemMark.IsChecked = true;
                            itemMark.TestCaseInfo = "全选";
                        }
                    } else {
                        itemMark.IsChecked = MarkClassArr != null && MarkClassArr.Contains(itemMark.TestCaseInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Tab页默认选中
        /// </summary>
        public void ToggleTabItemIdx() {
            // Requester 2 opens tab 0 and shows the class checkbox area. Every other requester
            // opens tab 1 with that area collapsed.
            if (Requester == 2) {
                SelectIdx = 0;
                ClassShow = Visibility.Visible;
            } else {
                SelectIdx = 1;
                ClassShow = Visibility.Collapsed;
            }
            // Both are plain properties, so the view is told of the change here.
            RaisePropertyChanged(() => SelectIdx);
            RaisePropertyChanged(() => ClassShow);
        }
    }
}
