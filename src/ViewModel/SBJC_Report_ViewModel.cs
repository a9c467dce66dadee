/*
 * Backs a paged, filterable list of monitoring results that is loaded from the monitor-data API in
 * pages of fifteen rows. Page 1 replaces the bound collection and refreshes the total and unread
 * counts, and later pages are appended when the view sets LoadRun. The CanTurnPage, FilterData and
 * CurrentPageNum fields are shared by the filter commands, the scroll-load setter, the delete
 * routine and the fetch method, so each one resets them before it reloads. Opening a result swaps
 * the single query-result tab in the main window for a new one, whose view model is built on a
 * background thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using Panuon.UI.Silver;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using NordaRo.Models;
using WPF_GF;
using NordaRo.Class;
using System.Windows.Controls;
using NordaRo.PageUIForQueryResultEdit;
using Panuon.UI.Silver.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AutoUpgradeProgram.GeneralMethod;

namespace NordaRo.ViewModel
{
    class SBJC_Report_ViewModel:ViewModelBase
    {
        /// <summary>
        /// Holds the most recently constructed instance; each constructor call overwrites it.
        /// </summary>
        public static SBJC_Report_ViewModel Instance { get; set; }
        /// <summary>
        /// One-based page index; the fetch turns it into a row range, so it must never drop below
        /// 1.
        /// </summary>
        private int CurrentPageNum { get; set; } = 1;
        private int PerPageCount { get; set; } = 15;
        /// <summary>
        /// Cleared by filter and clear-filter and by an empty later page. Only a successful page-1
        /// load that has data sets it again, so scroll loading stays off until the first page comes
        /// back with rows.
        /// </summary>
        private bool CanTurnPage = true;
        private int totalCount;
        private int unReadCount;
        private bool loadRun = false;
        private Visibility loadPanelVisibility = Visibility.Collapsed;
        private string targetEnterpriseFilter;
        private DateTime reportBeginDateFilter;
        private DateTime reportEndDateFilter;
        /// <summary>
        /// When false, the fetch sends no filter fields, even if the filter text or dates still
        /// hold values.
        /// </summary>
        private bool FilterData = false;
        private bool reportDateIsChecked = false;
        public SBJC_Report_ViewModel()
        {
            Instance = this;

            // Runs synchronously on the constructing thread before TodayDate is set, so this first
            // request is never filtered.
            GetMonitorResultList();

            TodayDate = Public_Class.GetNetDateTime(true);
            // Both ends of the date filter start at the network date, which gives a one-day range
            // until the user changes them.
            reportBeginDateFilter = reportEndDateFilter = TodayDate;

            // A null parameter counts as executable through the null-coalescing default.
            DeleteResultCommand = new RelayCommand<bool?>((t) => DeleteMonitorResult(), (t) => t ?? true);
            ShowResultList = new RelayCommand<MonitorResultListModel>((t) => ShowResult(t));

            FilterCommand = new RelayCommand(() =>
            {
                CurrentPageNum = 1;
                // Paging stays off until the new first page arrives; otherwise a pending scroll
                // load could append unfiltered rows.
                CanTurnPage = false;
                FilterData = true;
                GetMonitorResultList();
            }, CanExecuteFilter);
            ClearFilterCommand = new RelayCommand(() =>
            {
                CurrentPageNum = 1;
                CanTurnPage = false;
                FilterData = false;

                TargetEnterpriseFilter = string.Empty;
                ReportDateIsChecked = false;

                GetMonitorResultList();
            }, () => FilterData);
        }

        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                RaisePropertyChanged(() => TotalCount);
                // Recomputed here because a reload changes the count; for example, a total of 0
                // disables delete even when stale items are still checked.
                CanDeleteEnabled = totalCount > 0 && monitorResultList != null && monitorResultList.Count() > 0 && monitorResultList.Count(v => v.IsChecked) > 0;
            }
        }

        public int UnReadCount
        {
            get { return unReadCount; }
            set { unReadCount = value; RaisePropertyChanged(nameof(UnReadCount)); }
        }

        public bool LoadRun
        {
            get { return loadRun; }
            set
            {
                loadRun = value;
                // Setting true from the view requests the next page. The page number is advanced
                // before the background fetch starts, and the fetch sets LoadRun back to false
                // when it ends.
                if (value)
                {
                    if (CanTurnPage)
                    {
                        LoadPanelVisibility = Visibility.Visible;
                        CurrentPageNum++;
                        new Task(() => GetMonitorResultList()).Start();
                    }
                    else
                    {
                        // When paging is off, the request is refused by resetting the field
                        // without fetching.
                        loadRun = false;
                        LoadPanelVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    LoadPanelVisibility = Visibility.Collapsed;
                }

                RaisePropertyChanged(nameof(LoadRun));
            }
        }

        public Visibility LoadPanelVisibility { get { return loadPanelVisibility; } set { loadPanelVisibility = value; RaisePropertyChanged(nameof(LoadPanelVisibility)); } }

        public string TargetEnterpriseFilter { get { return targetEnterpriseFilter; } set { targetEnterpriseFilter = value; RaisePropertyChanged(nameof(TargetEnterpriseFilter)); } }
        public bool ReportDateIsChecked { get { return reportDateIsChecked; } set { reportDateIsChecked = value; RaisePropertyChanged(nameof(ReportDateIsChecked)); } }
        public DateTime TodayDate { get; set; }
        public DateTime ReportBeginDateFilter { get { return reportBeginDateFilter; } set { reportBeginDateFilter = value; RaisePropertyChanged(nameof(ReportBeginDateFilter)); } }
        public DateTime ReportEndDateFilter { get { return reportEndDateFilter; } set { reportEndDateFilter = value; RaisePropertyChanged(nameof(ReportEndDateFilter)); } }
        public RelayCommand FilterCommand { get; set; }
        private bool CanExecuteFilter()
        {
            // Filtering is possible only when there is enterprise text or the date range is
            // switched on.
            return !string.IsNullOrWhiteSpace(targetEnterpriseFilter) || reportDateIsChecked;
        }
        public RelayCommand ClearFilterCommand { get; set; }
        private ObservableCollection<MonitorResultListModel> monitorResultList;
        public ObservableCollection<MonitorResultListModel> MonitorResultList { get { return monitorResultList; } set { monitorResultList = value; RaisePropertyChanged(nameof(MonitorResultList)); } }
        /// <summary>
        /// A UniqueID of -2 returns at once without resetting LoadRun. With GetDetailByID true, the
        /// request carries detail fields, but a successful reply is not applied to any property.
        /// </summary>
        private void GetMonitorResultList(bool GetDetailByID = false, int UniqueID = -1)
        {
            if (UniqueID == -2)
            {
                return;
            }
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("GetMonResult", true.ToString());
            postData.Add("GetDetailByID", GetDetailByID.ToString());
            if (GetDetailByID)
            {
                postData.Add("UniqueID", UniqueID.ToString());
                postData.Add("IsRead", false.ToString());
                postData.Add("SortType", "0");
                postData.Add("State", "");
                postData.Add("MarkKeyStr", "");
                postData.Add("MarkGroup", "");
            }
            else
            {
                if (FilterData)
                {
                    postData.Add("TargetEnterprise", targetEnterpriseFilter);
                    if (reportDateIsChecked)
                    {
                        // Both dates use DateTime.ToString with the current culture and are joined
                        // by a semicolon.
                        postData.Add("FilterDate", reportBeginDateFilter.ToString() + ";" + reportEndDateFilter.ToString());
                    }
                }
            }
            // Row numbers are inclusive and one-based: page 3 with 15 per page asks for rows 31 to
            // 45.
            postData.Add("BeginRow", ((CurrentPageNum - 1) * PerPageCount + 1).ToString());
            postData.Add("EndRow", (CurrentPageNum * PerPageCount).ToString());
            string MonitorResult = QueryAPI.GetMonitorData(postData, "GetMonitorData");
            if (!string.IsNullOrWhiteSpace(MonitorResult))
            {
                try
                {
                    var get = JObject.Parse(MonitorResult);
                    LogHelper.Info(get.ToString());
                    // A reply without "status" makes the indexer return null, and ToString then
                    // throws, so the catch below shows the generic failure message.
                    if (Int32.TryParse(get["status"].ToString(), out int status)
                        && status == 1)
                    {
                        if (!GetDetailByID)
                        {
                            if (get.ContainsKey("DataArray") && !string.IsNullOrWhiteSpace(get["DataArray"].ToString()))
                            {
                                var data = JsonConvert.DeserializeObject<ObservableCollection<MonitorResultListModel>>(get["DataArray"].ToString());
                                if (CurrentPageNum == 1)
                                {
                                    // The whole collection is replaced, so the view rebinds and
                                    // earlier checked states are lost.
                                    MonitorResultList = data;
                                    TotalCount = get.ContainsKey("iCount") && int.TryParse(get["iCount"].ToString(), out int iCount) ? iCount : 0;
                                    UnReadCount = get.ContainsKey("UnReadCount") && int.TryParse(get["UnReadCount"].ToString(), out int iUnReadCount) ? iUnReadCount : 0;
                                    CanTurnPage = true;
                                }
                                else
                                {
                                    // 不是第一页,数据追加的方式进行
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        // The fetch for later pages runs on a background task, so
                                        // items are added to the bound ObservableCollection
                                        // through the UI dispatcher.
                                        data.ToList().ForEach(v => MonitorResultList.Add(v));
                                    });
                                }
                            }
                            else
                            {
                                // An empty or missing DataArray on page 1 shows an empty list with
                                // the counts of the reply.
                                if (CurrentPageNum > 1)
                                {
                                    // 不是第一页的时候加载无数据,不可以无限加载下去
                                    CurrentPageNum--;
                                    // The page number is rolled back, so a later reload that uses
                                    // the same number asks for the same rows again.
                                    CanTurnPage = false;
                                }
                                else
                                {
                                    MonitorResultList = new ObservableCollection<MonitorResultListModel>();
                                    TotalCount = get.ContainsKey("iCount") && int.TryParse(get["iCount"].ToString(), out int iCount) ? iCount : 0;
                                    UnReadCount = get.ContainsKey("UnReadCount") && int.TryParse(get["UnReadCount"].ToString(), out int iUnReadCount) ? iUnReadCount : 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The server's "err" text is shown when it is present and not blank;
                        // otherwise a generic retry message is shown.
                        Public_Class.MessageBoxShow_Dispatcher(get.ContainsKey("err") && !string.IsNullOrWhiteSpace(get["err"].ToString()) ? get["err"].ToString() : "操作失败！请稍后重试！", false);
                    }
                }
                catch
                {
                    Public_Class.MessageBoxShow_Dispatcher("操作失败！请稍后重试！", false);
                }
            }

            // An empty or blank reply skips all handling and shows no message; only the loading
            // indicator is cleared here.
            if (LoadRun)
            {
                LoadRun = false;
            }
        }

        private bool canDeleteEnabled = true;
        public bool CanDeleteEnabled { get { return canDeleteEnabled; } set { canDeleteEnabled = value; RaisePropertyChanged(nameof(CanDeleteEnabled)); } }
        /// <summary>
        /// A new command is created on each read. Its argument is the checkbox's new state, and
        /// true enables delete even if no item reports IsChecked yet; false falls back to counting
        /// the checked items.
        /// </summary>
        public RelayCommand<bool> IsCheckedCommand
        {
            get
            {
                return new RelayCommand<bool>(IsChecked => CanDeleteEnabled = totalCount > 0 && monitorResultList != null && monitorResultList.Count() > 0 && (IsChecked || monitorResultList.Count(v => v.IsChecked) > 0));
            }
        }

        public RelayCommand<bool?> DeleteResultCommand { get; set; }
        /// <summary>
        /// The checked result IDs are sent joined by semicolons (for example "12;15"). On success
        /// the list reloads from page 1 with the current filter still applied, while any failure
        /// text is kept and shown after the pending box closes.
        /// </summary>
        private async void DeleteMonitorResult()
        {
            // The empty or no-selection case is rejected before the mask and pending box open, so
            // no cleanup is needed on this path.
            if (monitorResultList == null || monitorResultList.Count() == 0 || monitorResultList.Count(v => v.IsChecked) == 0)
            {
                Public_Class.MessageBoxShow("不存在可删除的监测结果！", true);
                return;
            }

            Public_Class.MaskOpen();

            IPendingHandler handler = PendingBox.Show("正在删除...", "", false, Application.Current.MainWindow);

            string WrongData = string.Empty;
            await Task.Run(() =>
             {
                 Dictionary<string, string> postData = new Dictionary<string, string>();
                 postData.Add("DeleteData", true.ToString());
                 postData.Add("ResultID", string.Join(";", monitorResultList.Where(v => v.IsChecked).Select(v => v.ResultID)));
                 string ReturnData = QueryAPI.GetMonitorData(postData, "MonitorDataEdit");
                 if (!string.IsNullOrWhiteSpace(ReturnData))
                 {
                     try
                     {
                         var get = JObject.Parse(ReturnData);
                         // A reply without "status", or an empty reply, leaves WrongData empty, so
                         // no message is shown and the list is not reloaded.
                         if (get.ContainsKey("status"))
                         {
                             if (get["status"].ToString() == "1")
                             {
                                 // 删除成功,重新加载数据
                                 CurrentPageNum = 1;
                                 // This reload runs synchronously on the Task.Run thread, so the
                                 // pending box stays open until the list has been refetched.
                                 GetMonitorResultList();
                             }
                             else
                             {
                                 WrongData = "操作失败！" + (get.ContainsKey("err") ? get["err"].ToString() : "");
                             }
                         }
                     }
                     catch
                     {
                         WrongData = "操作失败！";
                     }
                 }
             });

            handler.Close();

            if (!string.IsNullOrWhiteSpace(WrongData))
            {
                Public_Class.MessageBoxShow(WrongData, false);
            }
            Public_Class.MaskClose();
        }

        public MonitorResultListModel GetDetailResult { get; set; }
        public RelayCommand<MonitorResultListModel> ShowResultList { get; set; }
        /// <summary>
        /// Validates the selection and sets the shared search type, task ID and read flag before
        /// the result view model is constructed. It then replaces the result tab, builds the view
        /// model off the UI thread, and attaches it after the await returns to the UI context.
        /// </summary>
        public async void ShowResult(MonitorResultListModel monitorResult)
        {
            if (monitorResult == null || monitorResult.ResultID <= 0)
            {
                Public_Class.MessageBoxShow("请选择具体所需结果对象！", true);
                return;
            }
            GetDetailResult = monitorResult;
            Parameter.SearchiType = Convert.ToInt32(Class.Enum.SearchType.SBJC);
            User.TaskID = monitorResult.ResultID.ToString();
            User.IsRead = monitorResult.IsRead;
            string cnname = "查询结果";
            // At most one tab with this header is kept. The loop breaks right after removing the
            // tab, which also stops the Items collection from being enumerated after it has
            // changed, and RepeatList is kept in step with the tabs.
            foreach (TabItem item in MainWindow.Instance.TabControl.Items)
            {
                if (item.Header.ToString() == cnname)
                {
                    MainWindow.Instance.TabControl.Items.Remove(item);
                    MainWindow.RepeatList.Remove(cnname);
                    break;
                }
            }
            if (!string.IsNullOrEmpty(monitorResult.MarkImagePath))
            {
                // The path must be an absolute URI, or the Uri constructor throws.
                MainWindow.Instance.ShowTradeMarkImg.Source = new BitmapImage(new Uri(monitorResult.MarkImagePath, UriKind.Absolute));
                MainWindow.Instance.ShowImg.IsChecked = true;
                MainWindow.Instance.ShowImg.Visibility = Visibility.Visible;
                MainWindow.Instance.TradeMarkImg.Visibility = Visibility.Visible;
            }
            else
            {
                // Without an image path, the previous trademark image is cleared and its controls
                // are hidden, so a stale picture is not shown.
                MainWindow.Instance.ShowTradeMarkImg.Source = null;
                MainWindow.Instance.ShowImg.IsChecked = false;
                MainWindow.Instance.ShowImg.Visibility = Visibility.Hidden;
                MainWindow.Instance.TradeMarkImg.Visibility = Visibility.Hidden;
            }
            TabItem tabItem = new TabItem()
            {
                Header = cnname,
                Name = cnname,
                IsSelected = true
            };
            MainWindow.Instance.TabControl.Items.Add(tabItem);
            MainWindow.RepeatList.Add(cnname);
            QueryResult queryResult = new QueryResult();
            Public_Class.MaskOpen();
            IPendingHandler handler = PendingBox.Show("正在获取结果...", "", false, Application.Current.MainWindow);
            QueryResult_ViewModel queryResult_ViewModel = null;
            await Task.Run(() =>
            {
                // Only construction runs on the pool thread; the DataContext and tab content are
                // set after the await.
                queryResult_ViewModel = new QueryResult_ViewModel(Convert.ToInt32(Class.Enum.SearchType.SBJC));
            });
            queryResult.DataContext = queryResult_ViewModel;
            tabItem.Content = queryResult;
            handler.Close();
            Public_Class.MaskClose();
            // The item is marked read only locally and only after the tab is filled; UnReadCount
            // is not changed here.
            monitorResult.IsRead = true;
        }
    }
}
