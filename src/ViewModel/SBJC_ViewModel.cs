/*
 * Backs a WPF screen that lists monitoring cases page by page, loads one case into an editor, and
 * saves or deletes it through QueryAPI. The constructor loads the first page at once. Later pages
 * are fetched on background tasks when LoadRun is set true, and CurrentPageNum, CanTurnPage,
 * TotalCount and LoadCount carry the paging state between calls. Detail loading, saving,
 * mark-number lookup and image upload all run off the UI thread and send collection and image
 * changes back through the application dispatcher, with a mask and a pending box shown meanwhile.
 * MarkImage and MonitorCaseData.IsQueryImg are kept in step so that saving knows whether an image
 * must be uploaded first.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using NordaRo.Class;
using NordaRo.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Panuon.UI.Silver;
using Panuon.UI.Silver.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPF_GF;

namespace NordaRo.ViewModel
{
    class SBJC_ViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by the constructor, so it always points at the most recently constructed instance; a
        /// second construction replaces the first.
        /// </summary>
        public static SBJC_ViewModel Instance { get; set; }

        /// <summary>
        /// Upper bound on cases: CanAddMonData compares TotalCount against it, and EditMonitorCase
        /// refuses to add a new case once totalCount reaches it.
        /// </summary>
        public int MaxMonitorCaseCount { get; } = 20;

        /// <summary>
        /// One-based page index. With PerPageCount 15, page 3 requests rows 31 to 45.
        /// </summary>
        int CurrentPageNum { get; set; } = 1;
        int PerPageCount { get; set; } = 15;
        /// <summary>
        /// Turns false when a later page comes back empty, which stops further paging. It turns
        /// true again only when page one is reloaded with rows.
        /// </summary>
        bool CanTurnPage = true;

        int totalCount = 0;
        /// <summary>
        /// Server-reported total, taken only from the first page's reply. The setter also raises
        /// CanAddMonData because that value is derived from this one.
        /// </summary>
        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                RaisePropertyChanged(() => TotalCount);
                RaisePropertyChanged(() => CanAddMonData);
            }
        }

        int loadCount = 0;
        /// <summary>
        /// Number of rows appended so far. It is reset when page one loads and increased by each
        /// later page.
        /// </summary>
        public int LoadCount
        {
            get { return loadCount; }
            set
            {
                loadCount = value;
                RaisePropertyChanged("LoadCount");
            }
        }

        bool loadRun = false;
        /// <summary>
        /// Setting this true is what triggers loading the next page. Setting it false just hides
        /// the load panel.
        /// </summary>
        public bool LoadRun
        {
            get { return loadRun; }
            set
            {
                loadRun = value;
                if (value)
                {
                    // When paging has stopped, the stored value is put back to false at once, so
                    // listeners see the request refused rather than left pending.
                    if (CanTurnPage)
                    {
                        LoadPanelVisibility = Visibility.Visible;
                        // The page number is advanced before the fetch. GetMonitorList steps it
                        // back if that page turns out to be empty.
                        CurrentPageNum++;
                        // Runs on a worker thread without a pending box. GetMonitorList sets
                        // LoadRun back to false through the dispatcher when it finishes.
                        new Task(() => GetMonitorList()).Start();
                    }
                    else
                    {
                        loadRun = false;
                        LoadPanelVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    LoadPanelVisibility = Visibility.Collapsed;
                }
                RaisePropertyChanged("LoadRun");
            }
        }

        Visibility loadPanelVisibility = Visibility.Collapsed;
        public Visibility LoadPanelVisibility
        {
            get { return loadPanelVisibility; }
            set
            {
                loadPanelVisibility = value;
                RaisePropertyChanged("LoadPanelVisibility");
            }
        }

        Visibility autoMonElementVisibility = Visibility.Collapsed;
        public Visibility AutoMonElementVisibility
        {
            get { return autoMonElementVisibility; }
            set
            {
                autoMonElementVisibility = value;
                RaisePropertyChanged("AutoMonElementVisibility");
            }
        }

        /// <summary>
        /// Filled on the dispatcher by GetMonitorList: cleared and refilled for page one, appended
        /// to for later pages, and replaced with a new empty collection when page one is empty.
        /// </summary>
        private ObservableCollection<MonitorCaseListModel> monitorCaseList = new ObservableCollection<MonitorCaseListModel>();
        public ObservableCollection<MonitorCaseListModel> MonitorCaseList
        {
            get { return monitorCaseList; }
            set
            {
                monitorCaseList = value;
                RaisePropertyChanged("MonitorCaseList");
            }
        }

        /// <summary>
        /// The case shown in the editor. Several methods read this field directly while writing
        /// through the property, so both always refer to the same object.
        /// </summary>
        MonitorCaseModel monitorCaseData = new MonitorCaseModel();
        public MonitorCaseModel MonitorCaseData
        {
            get { return monitorCaseData; }
            set
            {
                monitorCaseData = value;
                RaisePropertyChanged(() => MonitorCaseData);
            }
        }

        RelayCommand<MonitorCaseListModel> getMonCaseDetailCommand;
        public RelayCommand<MonitorCaseListModel> GetMonCaseDetailCommand
        {
            get
            {
                if (getMonCaseDetailCommand == null)
                {
                    getMonCaseDetailCommand = new RelayCommand<MonitorCaseListModel>(t =>
                    {
                        // A null parameter becomes CaseID -2, which GetMonitorList treats as "do
                        // nothing" and returns on before opening any mask. Otherwise the case
                        // detail is fetched in the background with a pending box.
                        new Task(() => GetMonitorList(true, t == null ? -2 : t.CaseID, true)).Start();
                    });
                }
                return getMonCaseDetailCommand;
            }
        }

        /// <summary>
        /// For example, TotalCount 19 gives true and TotalCount 20 gives false with the cap of 20.
        /// </summary>
        public bool CanAddMonData { get { return TotalCount < MaxMonitorCaseCount; } }

        public RelayCommand NewMonitorCaseCommand { get; set; }// 新增监测案件

        /// <summary>
        /// Instance is assigned before the first page is fetched, and the list request runs on the
        /// constructing thread. The commands are created only after that request returns.
        /// </summary>
        public SBJC_ViewModel()
        {
            Instance = this;

            GetMonitorList();

            NewMonitorCaseCommand = new RelayCommand(NewMonitorCase);

            // Edit is enabled only while the current case reports IsValidated. GetMonitorList
            // forces a requery after loading a detail so that this check reruns.
            EditMonitorCaseCommand = new RelayCommand(() => EditMonitorCase(), CanExecute);
            // Delete goes through the same method as save. It is enabled only when the parameter
            // is the string "1" and the loaded case has a positive CaseID.
            DeleteMonitorCaseCommand = new RelayCommand<string>(t => EditMonitorCase(true), t => t == "1" && monitorCaseData.CaseID > 0);

            GetMarkNoDataCommand = new RelayCommand<string>(t => GetMarkNoData(t));

            UploadImgAndGetTextCommand = new RelayCommand(() => UploadImgAndGetText());

            CancelOtsCheckedCommand = new RelayCommand<MonitorType>(v => CancelOtsChecked(v));
        }

        /// <summary>
        /// Clears the editor for a new case. MonitorCaseData is replaced first so that the
        /// MarkImage setter below writes IsQueryImg=false onto the new model, not the old one.
        /// </summary>
        private void NewMonitorCase()
        {
            MonitorCaseData = new MonitorCaseModel();

            MarkImage = null;

            AutoMonElementVisibility = Visibility.Collapsed;

            // Checks the first monitoring type and unchecks the others.
            MonitorTypeArray.ForEach(v => v.IsChecked = v.TypeNum == 1);
        }

        /// <summary>
        /// Works in two modes. Detail mode posts UniqueID and fills the editor; list mode posts a
        /// row range and fills MonitorCaseList. It may run on any thread, so UI-facing changes go
        /// through the dispatcher. A blank reply parses nothing and shows no error. ShowPendingBox
        /// decides whether the mask is opened and closed here, or whether LoadRun is cleared at the
        /// end instead.
        /// </summary>
        void GetMonitorList(bool GetDetailByID = false, int CaseID = -1, bool ShowPendingBox = false)
        {
            if(CaseID == -2) return;
            IPendingHandler handler = null;
            if (ShowPendingBox)
            {
                // Invoke is synchronous, so handler is set before the request is sent and can be
                // closed at the end.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Public_Class.MaskOpen();
                    handler = PendingBox.Show("正在获取数据...", "", false, Application.Current.MainWindow);
                });
            }
            string ErrData = string.Empty;
            var postData = new System.Collections.Generic.Dictionary<string, string>()
            {
                { "GetDetailByID", GetDetailByID.ToString() }
            };
            if (GetDetailByID)
            {
                postData.Add("UniqueID", CaseID.ToString());
            }
            else
            {
                // Rows are one-based and inclusive. Page 2 gives BeginRow 16 and EndRow 30.
                postData.Add("BeginRow", ((CurrentPageNum - 1) * PerPageCount + 1).ToString());
                postData.Add("EndRow", (CurrentPageNum * PerPageCount).ToString());
            }
            var monData = QueryAPI.GetMonitorData(postData, "GetMonitorData");
            if (!string.IsNullOrWhiteSpace(monData))
            {
                try
                {
                    var obj = JObject.Parse(monData);
                    AutoUpgradeProgram.GeneralMethod.LogHelper.Info(obj.ToString());
                    // Only a status that parses to the integer 1 counts as success. If the status
                    // key is missing, ToString on the null token throws, and the catch below turns
                    // that into the generic failure message.
                    if (int.TryParse(obj["status"].ToString(), out int status) && status == 1)
                    {
                        if (GetDetailByID)
                        {
                            AutoMonElementVisibility = Visibility.Collapsed;

                            // A missing or blank Data value yields a fresh empty model instead of
                            // null, so the code below can always dereference MonitorCaseData.
                            MonitorCaseData = obj.ContainsKey("Data") && !string.IsNullOrWhiteSpace(obj["Data"].ToString()) ? JsonConvert.DeserializeObject<MonitorCaseModel>(obj["Data"].ToString()) : new MonitorCaseModel();
                            if (!string.IsNullOrWhiteSpace(MonitorCaseData.MarkImagePath))
                            {
                                MonitorCaseData.IsQueryImg = true;
                                // The BitmapImage is created on the dispatcher because WPF image
                                // objects belong to the thread that creates them, and the view
                                // reads MarkImage on the UI thread.
                                Application.Current.Dispatcher.Invoke(() => MarkImage = new BitmapImage(new System.Uri(MonitorCaseData.MarkImagePath, System.UriKind.Absolute)));
                            }
                            else
                            {
                                MonitorCaseData.IsQueryImg = false;
                                MarkImage = null;
                            }
                            // Checks the type matching the loaded case. If no TypeNum matches
                            // MonitoringType, every type ends up unchecked.
                            MonitorTypeArray.ForEach(v => v.IsChecked = v.TypeNum == MonitorCaseData.MonitoringType);
                        }
                        else
                        {
                            if (obj.ContainsKey("DataArray") && !string.IsNullOrWhiteSpace(obj["DataArray"].ToString()))
                            {
                                var cases = JsonConvert.DeserializeObject<List<MonitorCaseListModel>>(obj["DataArray"].ToString());
                                // The collection is changed only on the dispatcher, since WPF
                                // collection views reject changes made from other threads.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    if (CurrentPageNum == 1)
                                    {
                                        monitorCaseList.Clear();
                                    }
                                    cases.ForEach(v => MonitorCaseList.Add(v));
                                });
                                if (CurrentPageNum == 1)
                                {
                                    // A missing or non-numeric iCount gives a TotalCount of 0,
                                    // which also re-enables CanAddMonData.
                                    TotalCount = obj.ContainsKey("iCount") && int.TryParse(obj["iCount"].ToString(), out int c) ? c : 0;
                                    LoadCount = cases.Count();
                                    CanTurnPage = true;
                                }
                                else
                                {
                                    LoadCount += cases.Count();
                                }
                            }
                            else
                            {
                                // A later page that comes back empty undoes the increment made by
                                // LoadRun and stops paging. For example, an empty page 3 sets
                                // CurrentPageNum back to 2 and CanTurnPage to false.
                                if (CurrentPageNum > 1)
                                {
                                    CurrentPageNum--;
                                    CanTurnPage = false;
                                }
                                else
                                {
                                    // An empty first page means no cases at all, so the counts
                                    // (and with them CanAddMonData) go to zero too.
                                    MonitorCaseList = new ObservableCollection<MonitorCaseListModel>();
                                    TotalCount = 0;
                                    LoadCount = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Uses the server's err text when it is present and non-blank, and
                        // otherwise falls back to the generic failure message.
                        ErrData = obj.ContainsKey("err") && !string.IsNullOrWhiteSpace(obj["err"].ToString()) ? obj["err"].ToString() : "操作失败！请稍后重试！";
                    }
                }
                catch (System.Exception)
                {
                    ErrData = "操作失败！请稍后重试！";
                }
            }
            // Cleanup runs on the UI thread. The pending box is closed before any error message is
            // shown. In list mode, clearing LoadRun goes through its setter, which also collapses
            // the load panel.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (ShowPendingBox && handler != null)
                {
                    handler.Close();
                }
                if (!string.IsNullOrWhiteSpace(ErrData)) Public_Class.MessageBoxShow(ErrData, false);
                if (ShowPendingBox)
                {
                    Public_Class.MaskClose();
                }
                else if (LoadRun)
                {
                    LoadRun = false;
                }
            });
            // After a detail load the worker waits 500 ms and then asks CommandManager to
            // re-evaluate CanExecute, so Edit and Delete reflect the newly loaded case.
            if (GetDetailByID)
            {
                System.Threading.Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        public RelayCommand EditMonitorCaseCommand { get; set; }

        /// <summary>
        /// Reads the field, so the result always reflects whichever model is currently loaded.
        /// </summary>
        bool CanExecute()
        {
            return monitorCaseData.IsValidated;
        }

        public RelayCommand<string> DeleteMonitorCaseCommand { get; set; }

        /// <summary>
        /// Saves the current case, or deletes it when DeleteData is true. The input checks run
        /// first on the UI thread. Then any image upload and the MonitorDataEdit request run on a
        /// worker. On success the list is reloaded from page one and the editor is cleared; on
        /// failure the collected message is shown.
        /// </summary>
        async void EditMonitorCase(bool DeleteData = false)
        {
            if (DeleteData)
            {
                if (!(monitorCaseData.CaseID > 0))
                {
                    Public_Class.MessageBoxShow("案件不存在！", true);
                    return;
                }
            }
            else
            {
                // A save needs at least one identifying element: Chinese name, English name, image
                // type, image name, or a local image.
                if (string.IsNullOrWhiteSpace(monitorCaseData.MarkCnName) && string.IsNullOrWhiteSpace(monitorCaseData.MarkEngName) && string.IsNullOrWhiteSpace(monitorCaseData.MarkImgType) && string.IsNullOrWhiteSpace(monitorCaseData.ImgName) && MarkImage == null)
                {
                    Public_Class.MessageBoxShow("监测要素不能为空！", true);
                    return;
                }
                // A UserCaseNumber that is not positive marks a new case, and only new cases count
                // against the cap. For example, with totalCount 20 and a cap of 20, a new case is
                // refused while edits to existing cases still go through.
                if (!(monitorCaseData.UserCaseNumber > 0))
                {
                    if(totalCount >= MaxMonitorCaseCount)
                    {
                        Public_Class.MessageBoxShow($"新增数据失败！\r\n超过可配置最大案件数（{MaxMonitorCaseCount}件）！", true);
                        return;
                    }
                }
            }
            string WrongTxt = string.Empty;
            Public_Class.MaskOpen();
            var handler = PendingBox.Show(DeleteData ? "正在删除..." : "正在保存案件...", "", false, Application.Current.MainWindow);
            await Task.Run(() =>
            {
                // A delete sends only DeleteData and CaseID. A save sends UserCaseNumber and the
                // editor fields, but not CaseID.
                var postData = DeleteData ? new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "DeleteData", DeleteData.ToString() },
                    { "CaseID", monitorCaseData.CaseID.ToString() }
                } :
                new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "UserCaseNumber", monitorCaseData.UserCaseNumber.ToString() },
                    { "MarkCnName", monitorCaseData.MarkCnName },
                    { "MarkPinYin", monitorCaseData.MarkPinYin.ToString() },
                    { "MarkEngName", monitorCaseData.MarkEngName },
                    { "MarkImgType", monitorCaseData.MarkImgType },
                    { "MarkClass", monitorCaseData.MarkClass },
                    { "MonitoringType", monitorCaseData.MonitoringType.ToString() },
                    { "TargetEnterprise", monitorCaseData.TargetEnterprise },
                    { "CompanyName", monitorCaseData.CompanyName },
                    { "ContactName", monitorCaseData.ContactName },
                    { "ContactNumber", monitorCaseData.ContactNumber },
                    { "ContactWeChat", monitorCaseData.ContactWeChat }
                };
                // Image handling applies only to saves where IsQueryImg is set. If ImgName is
                // already filled, for example by a mark-number lookup, nothing is uploaded and
                // that name is sent as it stands.
                if (!DeleteData && monitorCaseData.IsQueryImg)
                {
                    if (string.IsNullOrWhiteSpace(monitorCaseData.ImgName))
                    {
                        if (MarkImage != null)
                        {
                            // A freshly uploaded local image replaces any mark-number reference,
                            // so the flag is cleared before ImgName is overwritten with the
                            // upload's ID.
                            if (monitorCaseData.ImgIsMarkNo)
                            {
                                MonitorCaseData.ImgIsMarkNo = false;
                            }

                            // 处理上传图片
                            var iSuccess = false;
                            var TempPath = System.IO.Directory.GetCurrentDirectory() + "\\temp02.jpg";
                            // SaveImg reads MarkImage, which belongs to the UI thread, so it is
                            // run through the dispatcher from this worker.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                iSuccess = SaveImg(TempPath);
                            });
                            if (iSuccess)
                            {
                                try
                                {
                                    // A blank reply, a reply without SrcImgID, or any exception
                                    // leaves iSuccess false. That sets WrongTxt, which skips the
                                    // save request entirely.
                                    var iResult = QueryAPI.ImgUpLoadForm("uploadFile", TempPath, "temp02.jpg");
                                    if (!string.IsNullOrWhiteSpace(iResult))
                                    {
                                        var obj = JObject.Parse(iResult);
                                        if (obj.ContainsKey("SrcImgID"))
                                        {
                                            MonitorCaseData.ImgName = obj["SrcImgID"].ToString();
                                        }
                                        else
                                        {
                                            iSuccess = false;
                                        }
                                    }
                                    else
                                    {
                                        iSuccess = false;
                                    }
                                }
                                catch
                                {
                                    iSuccess = false;
                                }
                            }
                            if (!iSuccess)
                            {
                                WrongTxt = "图片保存错误！";
                            }
                        }
                    }
                    // If no image name exists even after the upload step, IsQueryImg is cleared
                    // and no image fields are sent. Otherwise ImgIsMarkNo and ImgName go with the
                    // request.
                    if (string.IsNullOrWhiteSpace(WrongTxt))
                    {
                        if (string.IsNullOrWhiteSpace(monitorCaseData.ImgName))
                        {
                            MonitorCaseData.IsQueryImg = false;
                        }
                        else
                        {
                            postData.Add("ImgIsMarkNo", monitorCaseData.ImgIsMarkNo.ToString());
                            postData.Add("ImgName", monitorCaseData.ImgName);
                        }
                    }
                }
                if (string.IsNullOrWhiteSpace(WrongTxt))
                {
                    var monData = QueryAPI.GetMonitorData(postData, "MonitorDataEdit");
                    // Stays unless the reply reports success.
                    WrongTxt = "操作失败！";
                    if (!string.IsNullOrWhiteSpace(monData))
                    {
                        try
                        {
                            var obj = JObject.Parse(monData);
                            if (obj.ContainsKey("status"))
                            {
                                // Success is decided by comparing the status as the string "1".
                                // The list is then reloaded from page one synchronously on this
                                // worker, so it is refreshed before the editor is cleared.
                                if (obj["status"].ToString() == "1")
                                {
                                    WrongTxt = string.Empty;
                                    CurrentPageNum = 1;
                                    GetMonitorList();
                                }
                                else
                                {
                                    // A missing err key leaves just the generic prefix.
                                    WrongTxt = "操作失败！" + (obj.ContainsKey("err") ? obj["err"].ToString() : "");
                                }
                            }
                        }
                        catch
                        {
                            WrongTxt = "操作失败！";
                        }
                    }
                }
            });
            // After the await, execution resumes on the UI thread. The pending box is closed
            // before any message box is shown.
            handler.Close();
            if (string.IsNullOrWhiteSpace(WrongTxt))
            {
                MonitorCaseData = new MonitorCaseModel();
            }
            else
            {
                Public_Class.MessageBoxShow(WrongTxt, false);
            }
            Public_Class.MaskClose();
        }

        /// <summary>
        /// Setting this also sets IsQueryImg on the current case to whether an image is present.
        /// Assigning MonitorCaseData afterwards therefore drops that link, which is why
        /// NewMonitorCase replaces the model first.
        /// </summary>
        ImageSource markImage;
        /// <summary>
        /// 本地主图
        /// </summary>
        public ImageSource MarkImage
        {
            get { return markImage; }
            set
            {
                markImage = value;
                monitorCaseData.IsQueryImg = value != null;
                RaisePropertyChanged("MarkImage");
            }
        }

        /// <summary>
        /// Three monitoring types numbered 1 to 3 that behave as a single choice. CancelOtsChecked
        /// keeps the selection and MonitoringType in step.
        /// </summary>
        private List<MonitorType> monitorTypeArray = new List<MonitorType>()
        {
            new MonitorType(){ IsChecked = true, TypeNum = 1, TypeText = "最新公告的相同近似商标监测"},
            new MonitorType(){ IsChecked = false, TypeNum = 2, TypeText = "可异议的相同近似商标监测"},
            new MonitorType(){ IsChecked = false, TypeNum = 3, TypeText = "在审商标的相同近似商标监测"}
        };
        public List<MonitorType> MonitorTypeArray
        {
            get { return monitorTypeArray; }
            set
            {
                monitorTypeArray = value;
                RaisePropertyChanged("MonitorTypeArray");
            }
        }

        public RelayCommand<MonitorType> CancelOtsCheckedCommand { get; set; }

        /// <summary>
        /// Called with a type whose IsChecked has just changed. Checking a type different from the
        /// case's current MonitoringType unchecks the others and adopts it; for example, checking
        /// type 2 while the case holds 1 unchecks 1 and sets MonitoringType to 2. Unchecking the
        /// last checked type re-checks it, so one type always stays selected.
        /// </summary>
        private void CancelOtsChecked(MonitorType watchType)
        {
            if (watchType.IsChecked)
            {
                if (!(MonitorCaseData.MonitoringType == watchType.TypeNum))
                {
                    MonitorTypeArray.ForEach(v => v.IsChecked = v.TypeNum == watchType.TypeNum);
                    MonitorCaseData.MonitoringType = watchType.TypeNum;
                }
            }
            else
            {
                if (!MonitorTypeArray.Exists(v => v.IsChecked))
                {
                    watchType.IsChecked = true;
                }
            }
        }

        public RelayCommand<string> GetMarkNoDataCommand { get; set; }

        /// <summary>
        /// Looks up a mark by its number through GetTMInfo and, when it exists, copies its names,
        /// image type and image path into the editor. When the reply carries no data, the mark
        /// fields are cleared instead. Errors are collected into WrongTxt and shown only after the
        /// pending box closes.
        /// </summary>
        private async void GetMarkNoData(string MarkNo)
        {
            string WrongTxt = string.Empty;
            Public_Class.MaskOpen();
            var handler = PendingBox.Show("正在获取数据...", "", false, Application.Current.MainWindow);
            await Task.Run(() =>
            {
                try
                {
                    var tmInfo = QueryAPI.GetTMInfo(MarkNo, true);
                    if (!string.IsNullOrWhiteSpace(tmInfo))
                    {
                        var obj = JObject.Parse(tmInfo);
                        AutoUpgradeProgram.GeneralMethod.LogHelper.Info(obj.ToString());
                        if (int.TryParse(obj["status"].ToString(), out int status) && status == 1)
                        {
                            if (obj.ContainsKey("data") && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                            {
                                var item = JsonConvert.DeserializeObject<MarkImgContent>(obj["data"].ToString());
                                if (item.ExistMark)
                                {
                                    MonitorCaseData.MarkCnName = item.MarkCnName;
                                    MonitorCaseData.MarkEngName = item.MarkEngName;
                                    MonitorCaseData.MarkImgType = item.MarkImgType;
                                    MonitorCaseData.MarkImagePath = item.MarkImagePath;
                                    // If the image URI cannot be loaded, the catch sets MarkImage
                                    // to null, and its setter turns IsQueryImg back to false.
                                    MonitorCaseData.IsQueryImg = true;
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        try
                                        {
                                            MarkImage = new BitmapImage(new System.Uri(MonitorCaseData.MarkImagePath, System.UriKind.Absolute));
                                        }
                                        catch
                                        {
                                            MarkImage = null;
                                        }
                                    });
                                    // A non-empty ImgName makes EditMonitorCase skip the upload
                                    // and send this mark number with ImgIsMarkNo true.
                                    MonitorCaseData.ImgIsMarkNo = true;
                                    MonitorCaseData.ImgName = MarkNo;
                                }
                                else
                                {
                                    WrongTxt = "不存在该注册号信息";
                                }
                            }
                            else
                            {
                                // With status 1 but no data, every mark-related field is cleared,
                                // and no message is shown.
                                MarkImage = null;
                                MonitorCaseData.ImgName = string.Empty;
                                MonitorCaseData.ImgIsMarkNo = false;
                                MonitorCaseData.MarkCnName = string.Empty;
                                MonitorCaseData.MarkEngName = string.Empty;
                                MonitorCaseData.MarkImgType = string.Empty;
                                MonitorCaseData.MarkImagePath = string.Empty;
                            }
                        }
                        else
                        {
                            WrongTxt = obj.ContainsKey("err") && !string.IsNullOrWhiteSpace(obj["err"].ToString()) ? obj["err"].ToString() : "操作失败！请稍后重试！";
                        }
                    }
                }
                catch (System.Exception)
                {
                    WrongTxt = "操作失败！请稍后重试！";
                }
            });
            handler.Close();
            if (!string.IsNullOrWhiteSpace(WrongTxt))
            {
                Public_Class.MessageBoxShow(WrongTxt, false);
            }
            else
            {
                // Only a successful lookup collapses the auto-monitoring panel; a failure leaves
                // it as it was.
                if (AutoMonElementVisibility == Visibility.Visible)
                {
                    AutoMonElementVisibility = Visibility.Collapsed;
                }
            }
            Public_Class.MaskClose();
        }

        public RelayCommand UploadImgAndGetTextCommand { get; set; }

        /// <summary>
        /// Saves MarkImage to temp01.jpg, uploads it, and stores the returned SrcImgID as ImgName.
        /// With GetText (always true from the command), it then requests extracted text and fills
        /// the names, pinyin flag and image types. Failures in either stage end in the catch, which
        /// removes the temp file.
        /// </summary>
        private async void UploadImgAndGetText(bool GetText = true)
        {
            if (MarkImage == null)
            {
                Public_Class.MessageBoxShow("请上传图片后再操作！", true);
                AutoMonElementVisibility = Visibility.Collapsed;
                return;
            }
            var TempPath = System.IO.Directory.GetCurrentDirectory() + "\\temp01.jpg";
            // Runs on the calling UI thread, where MarkImage can be read. A failure returns before
            // any mask is opened.
            if (!SaveImg(TempPath))
            {
                Public_Class.MessageBoxShow("图片保存错误！", true);
                return;
            }
            Public_Class.MaskOpen();
            var handler = PendingBox.Show("正在上传图样...", "", false, Application.Current.MainWindow);
            var Img_GetCon = "";
            var WrongTxt = string.Empty;
            try
            {
                await Task.Run(() =>
                {
                    var uploadReply = QueryAPI.ImgUpLoadForm("uploadFile", TempPath, "temp01.jpg");
                    var Img_Form = JObject.Parse(uploadReply);
                    AutoUpgradeProgram.GeneralMethod.LogHelper.Info("[ImgID]\r\n" + Img_Form.ToString());
                    // A reply that is not JSON or lacks SrcImgID throws here, which ends the task
                    // and surfaces as the upload failure message.
                    MonitorCaseData.ImgName = Img_Form["SrcImgID"].ToString();
                    if (GetText)
                    {
                        // The pending box is a UI object, so its message is changed through the
                        // dispatcher.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            handler.UpdateMessage("正在生成文字信息...");
                        });
                        Img_GetCon = QueryAPI.Img_GetContent(MonitorCaseData.ImgName, 1, 1, "");
                    }
                    // The temp file is removed here only when both requests succeed; the catch
                    // below removes it on failure.
                    if (System.IO.File.Exists(TempPath)) System.IO.File.Delete(TempPath);
                }).ContinueWith(ant =>
                {
                    // A failed upload or content request is rethrown, so the catch below sees it.
                    ant.GetAwaiter().GetResult();
                    if (GetText)
                    {
                        var sObj = JObject.Parse(Img_GetCon);
                        AutoUpgradeProgram.GeneralMethod.LogHelper.Info(sObj.ToString());
                        if (sObj["status"].ToString() == "1" && sObj.ContainsKey("data"))
                        {
                            var content = JObject.Parse(sObj["data"].ToString());
                            // MarkPinYin follows whether a Chinese name was found. For example, an
                            // empty keyWordCn gives MarkCnName "" and MarkPinYin false.
                            MonitorCaseData.MarkCnName = !string.IsNullOrEmpty(content["keyWordCn"].ToString()) ? content["keyWordCn"].ToString() : "";
                            monitorCaseData.MarkPinYin = !string.IsNullOrWhiteSpace(MonitorCaseData.MarkCnName);

                            MonitorCaseData.MarkEngName = !string.IsNullOrEmpty(content["keyWordEn"].ToString()) ? content["keyWordEn"].ToString() : "";
                            if (content.ContainsKey("imgData") && !string.IsNullOrEmpty(content["imgData"].ToString()))
                            {
                                var imageCodes = JsonConvert.DeserializeObject<List<ImageCode_Model>>(content["imgData"].ToString());
                                // Distinct image types are joined with ";", so types x, y, x give
                                // "x;y". An empty or missing list gives null.
                                var imgTypes = imageCodes.Count > 0 ? imageCodes.Select(v => v.ImgType).Distinct() : null;
                                MonitorCaseData.MarkImgType = imgTypes != null && imgTypes.Count() > 0 ? string.Join(";", imgTypes) : null;
                            }
                            else
                            {
                                MonitorCaseData.MarkImgType = null;
                            }
                        }
                        else
                        {
                            // A text-extraction failure is reported here through the
                            // dispatcher-aware message box and does not set WrongTxt, so only this
                            // message appears. Without err, the text comes from
                            // Public_Class.dataStatus_2 for the numeric status.
                            Public_Class.MessageBoxShow_Dispatcher(sObj.ContainsKey("err") ? sObj["err"].ToString() : Public_Class.dataStatus_2(System.Convert.ToInt32(sObj["status"])), false);
                        }
                    }
                });
            }
            catch
            {
                // Reached for any exception from the upload, the text request, or the parsing in
                // the continuation.
                if (System.IO.File.Exists(TempPath)) System.IO.File.Delete(TempPath);
                WrongTxt = "图片上传失败！";
            }
            handler.Close();
            // The auto-monitoring panel is collapsed whether or not the upload succeeded.
            AutoMonElementVisibility = Visibility.Collapsed;
            if (!string.IsNullOrWhiteSpace(WrongTxt)) Public_Class.MessageBoxShow(WrongTxt, false);
            Public_Class.MaskClose();
        }

        /// <summary>
        /// Encodes MarkImage with a PNG encoder to TempPath, overwriting any existing file. Any
        /// failure returns false, including a MarkImage that is not a BitmapSource, since the cast
        /// then gives null and BitmapFrame.Create throws.
        /// </summary>
        private bool SaveImg(string TempPath)
        {
            try
            {
                PngBitmapEncoder pbe = new PngBitmapEncoder();
                pbe.Frames.Add(BitmapFrame.Create(MarkImage as BitmapSource));
                using (System.IO.FileStream fs = new System.IO.FileStream(TempPath, System.IO.FileMode.Create))
                {
                    pbe.Save(fs);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
