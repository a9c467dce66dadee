/*
 * Loads a task history list page by page from the "getTaskList" query and opens a result tab for
 * the row the user picks. The constructor fetches the first page at once and then publishes itself
 * as Instance, so other code can call GetData again to append the next page. Page moves forward
 * after each successful page and drops to 0 when the server answers status -6, which stops all
 * later loads. ShowResultList runs ShowResult, which sets static search state, replaces the single
 * result tab in MainWindow, and builds the result view model off the UI thread behind a mask and
 * pending box.
 */
using AutoUpgradeProgram.GeneralMethod;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.PageUIForQueryResultEdit;
using NordaRo.Class;
using NordaRo.Models;
using Panuon.UI.Silver;
using Panuon.UI.Silver.Core;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json.Linq;
using WPF_GF;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using static NordaRo.Class.Enum;

namespace NordaRo.ViewModel
{
    /// <summary>
    /// 查询历史
    /// </summary>
    public class CXLS_ViewModel : ViewModelBase
    {
        /// <summary>
        /// 每页数量
        /// </summary>
        public int PageSize { get; set; } = 20;

        /// <summary>
        /// 当前页数
        /// </summary>
        public int Page { get; set; } = 1;

        /// <summary>
        /// GetData appends each page's rows here and never clears the collection, so rows from
        /// earlier pages stay in front of later ones.
        /// </summary>
        private ObservableCollection<CXLS_Model> cxlsList = new ObservableCollection<CXLS_Model>();
        public ObservableCollection<CXLS_Model> CxlsList { get { return cxlsList; } set { cxlsList = value; RaisePropertyChanged("CxlsList"); } }

        /// <summary>
        /// 静态化
        /// </summary>
        public static CXLS_ViewModel Instance { get; set; }

        private ObservableCollection<CXLS_Model> gridlist;
        public ObservableCollection<CXLS_Model> GridList
        {
            get => gridlist;
            set
            {
                gridlist = value;
                RaisePropertyChanged("GridList");
            }
        }

        /// <summary>
        /// 查询历史数据
        /// </summary>
        public CXLS_ViewModel()
        {
            // The first page is requested synchronously in the constructor, before Instance is
            // assigned.
            GetData();
            Instance = this;
            ShowResultList = new RelayCommand<CXLS_Model>(t => ShowResult(t));
        }
        public void GetData()
        {
            // Page starts at 1; a value of 0 (set on status -6 below) makes this and every later
            // call return without a request.
            if (Page > 0)
            {
                // With the defaults the first call asks for 20 rows of page 1, the next successful
                // call for 20 rows of page 2.
                var result = QueryAPI.GetDataList(PageSize, Page, "getTaskList");
                JObject json = JObject.Parse(result);
                LogHelper.Info(json.ToString());
                if (Convert.ToInt32(json["status"].ToString()) == 1)
                {
                    JArray Ja = JArray.Parse(json["data"]["TaskList"].ToString());
                    for (int i = 0; i < Ja.Count; i++)
                    {
                        // Invoke blocks until the add has run on the dispatcher thread, so the
                        // bound collection changes on the UI thread and the captured loop index i
                        // still refers to the current row.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // MarkClass takes MarkGroup when that is non-blank and falls back to
                            // MarkClass otherwise; State is reduced to two values, and Enable is
                            // true only for rows whose State is exactly the finished value.
                            CxlsList.Add(new CXLS_Model
                            {
                                TaskID = Ja[i]["TaskID"].ToString(),
                                TaskType = (string)(Ja[i]["TaskType"] ?? ""),
                                MarkClass = string.IsNullOrWhiteSpace((string)(Ja[i]["MarkGroup"] ?? "")) ? (string)(Ja[i]["MarkClass"] ?? "") : (string)(Ja[i]["MarkGroup"] ?? ""), //商标类别
                                InputImgUrl = (string)(Ja[i]["InputImgUrl"] ?? ""),
                                FinishTime = (string)(Ja[i]["FinishTime"] ?? ""),
                                QueryMode = (string)(Ja[i]["QueryMode"] ?? ""),
                                iCount = Convert.ToInt32(Ja[i]["iCount"]),
                                State = (string)(Ja[i]["State"] ?? "") == "完成" ? "完成" : "未完成",
                                QueryType = (string)(Ja[i]["queryType"] ?? "") == "1" ? "商标查询" : "识别查询",
                                Enable = (string)(Ja[i]["State"] ?? "") == "完成"
                            });
                        });
                    }
                    // Page advances only after a successful reply, so a failed request leaves Page
                    // unchanged and the next call asks for the same page again.
                    Page++;
                }
                else if (json["status"].ToString() == "-6")
                {
                    Page = 0;
                    return;
                }
                else
                {
                    // Status 0 shows the server's err text; any other status that is neither 1 nor
                    // -6 is passed to Public_Class.dataStatus for the message text.
                    Public_Class.MessageBoxShow_Dispatcher(Convert.ToInt32(json["status"].ToString()) == 0 ? json["err"].ToString() : Public_Class.dataStatus(Convert.ToInt32(json["status"].ToString())), true);
                }
            }
        }

        /// <summary>
        /// 打开查询结果界面
        /// </summary>
        public RelayCommand<CXLS_Model> ShowResultList { get; set; }
        public async void ShowResult(CXLS_Model cXLS_Model)
        {
            // SearchiType and User.TaskID are static values set before the result view model is
            // built further down; an empty image URL selects SBCX, a non-empty one SBSB.
            Parameter.SearchiType = (cXLS_Model.InputImgUrl.IsNullOrEmpty()) ? Convert.ToInt32(SearchType.SBCX) : Convert.ToInt32(SearchType.SBSB);
            User.TaskID = cXLS_Model.TaskID.ToString();
            // Tasks whose iCount is zero or negative open nothing and only show a message.
            if (cXLS_Model.iCount > 0)
            {
                var crn = "查询结果";
                // Keeps at most one result tab: an existing one is removed from the tab control
                // and from RepeatList, and the loop breaks right after Remove so it does not go on
                // over the collection it just changed.
                foreach (TabItem item in MainWindow.Instance.TabControl.Items)
                {
                    if (item.Header.ToString() == crn)
                    {
                        MainWindow.Instance.TabControl.Items.Remove(item);
                        MainWindow.RepeatList.Remove(crn);
                        break;
                    }
                }
                if(!cXLS_Model.InputImgUrl.IsNullOrEmpty())
                {
                    // InputImgUrl is parsed as an absolute URI.
                    MainWindow.Instance.ShowTradeMarkImg.Source = new BitmapImage(new Uri(cXLS_Model.InputImgUrl, UriKind.Absolute));  //显示的图片
                    MainWindow.Instance.ShowImg.IsChecked = true;//显示已选内容图片菜单
                    MainWindow.Instance.ShowImg.Visibility = Visibility.Visible;
                    MainWindow.Instance.TradeMarkImg.Visibility = Visibility.Visible;
                }
                else
                {
                    MainWindow.Instance.ShowTradeMarkImg.Source = null;  //无图片则为空
                    MainWindow.Instance.ShowImg.IsChecked = false;
                    MainWindow.Instance.ShowImg.Visibility = Visibility.Collapsed;
                    MainWindow.Instance.TradeMarkImg.Visibility = Visibility.Collapsed;
                }
                TabItem tabItem = new TabItem()
                {
                    Header = crn,
                    Name = crn,
                    IsSelected = true
                };
                MainWindow.Instance.TabControl.Items.Add(tabItem);
                // RepeatList gets the same header that was removed above, keeping it in step with
                // the tab control.
                MainWindow.RepeatList.Add(crn);
                QueryResult UI = new QueryResult();
                Public_Class.MaskOpen();
                IPendingHandler handler = PendingBox.Show("正在执行查询...", "", false, Application.Current.MainWindow);
                QueryResult_ViewModel queryResult_ViewModel = null;
                // The view model is built on a thread-pool thread; the await resumes on the
                // calling thread, where DataContext and the tab content are set before the pending
                // box and mask close.
                await Task.Run(() =>
                {
                    queryResult_ViewModel = new QueryResult_ViewModel(Convert.ToInt32(SearchType.Other)) { TotalCount = cXLS_Model.iCount.ToString() };
                });
                UI.DataContext = queryResult_ViewModel;
                tabItem.Content = UI;
                handler.Close();
                Public_Class.MaskClose();
            }
            else
            {
                Public_Class.MessageBoxShow("该任务查询结果总数为0！", true);
            }
        }
    }
}
