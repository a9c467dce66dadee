/*
 * Holds the state behind a trademark search form: the query text, the search type and its matching
 * options, a renewal date range and a selection over 45 trademark classes. Setting SearchTypeID
 * clears the query text, shows the renewal controls only for type -1, and re-raises AlgorithmList
 * so the view reads the options for the new type. The class selection lives in two places that the
 * two commands keep in step: the IsChecked flags in MarkClassList and the chooseTotalData list,
 * which ChooseTotalData shows as joined text. The constructor registers itself in the static
 * Instance, checks every class and sets the renewal range to the current month.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.Models;
using NordaRo.PageUIForFunction;
using NordaRo.PageUIForMeun;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using WPF_GF;
using static NordaRo.Class.Parameter;

namespace NordaRo.ViewModel
{
    public class SBCX_ViewModel : ViewModelBase
    {
        private string content;
        /// <summary>
        /// 查询内容
        /// </summary>
        public string Content
        {
            get => content;
            set { content = value; RaisePropertyChanged(nameof(Content)); }
        }
        /// <summary>
        /// 拼音
        /// </summary>
        private bool pinYin = true;
        public bool PinYin
        {
            get => pinYin;
            set { pinYin = value; RaisePropertyChanged(nameof(PinYin)); }
        }
        /// <summary>
        /// Starts at 0, the first QueryTypeList entry, and useXZ starts Collapsed to match, so the
        /// setter's side effects are not needed at construction.
        /// </summary>
        private int searchTypeID = 0;
        public int SearchTypeID
        {
            get => searchTypeID;
            set
            {
                // Content is cleared before the new type is stored, so text typed for one search
                // type is not carried over to another.
                Content = "";
                searchTypeID = value;
                RaisePropertyChanged(() => SearchTypeID);
                // Only the renewal entry (-1) shows the renewal-only controls; every other ID
                // collapses them.
                UseXZ = value == -1 ? Visibility.Visible : Visibility.Collapsed;
                // AlgorithmList has no backing field and is computed from searchTypeID, so its
                // change must be raised by hand here or the view keeps the previous radio buttons.
                RaisePropertyChanged(() => AlgorithmList);
            }
        }

        /// <summary>
        /// Defaults to 4, the first entry of QueryTypeListXZ.
        /// </summary>
        private int searchTypeID_XZ = 4;
        public int SearchTypeID_XZ
        {
            get => searchTypeID_XZ;
            set { searchTypeID_XZ = value; RaisePropertyChanged(nameof(SearchTypeID_XZ)); }
        }

        public static SBCX_ViewModel Instance { get; set; }
        /// <summary>
        /// 查询类型下拉数据
        /// </summary>
        public ObservableCollection<SearchTypeCbx_Model> QueryTypeList { get; set; } = new ObservableCollection<SearchTypeCbx_Model>
        {
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 0,  QueryType_Combox_Name="商标名称中文"},
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 1, QueryType_Combox_Name="商标名称西文" },
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 2, QueryType_Combox_Name="商标图形要素"},
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 3, QueryType_Combox_Name="注册号" },
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 4, QueryType_Combox_Name="注册人名称中文" },
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 6, QueryType_Combox_Name="注册人地址中文"},
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 8, QueryType_Combox_Name="代理机构中文"},
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 10, QueryType_Combox_Name="商品服务中文"},
            new SearchTypeCbx_Model{ SearchType_Combox_ID=15,QueryType_Combox_Name="拼音"},
            new SearchTypeCbx_Model
            { SearchType_Combox_ID=-1,QueryType_Combox_Name="续展查询" },
        };
        /// <summary>
        /// 续展查询类型下拉数据
        /// </summary>
        public ObservableCollection<SearchTypeCbx_Model> QueryTypeListXZ { get; set; } = new ObservableCollection<SearchTypeCbx_Model>
        {
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 4, QueryType_Combox_Name="注册人名称中文" },
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 6, QueryType_Combox_Name="注册人地址中文"},
            new SearchTypeCbx_Model{ SearchType_Combox_ID= 8, QueryType_Combox_Name="代理机构中文"},
        };
        /// <summary>
        /// 算法
        /// </summary>
        private readonly Dictionary<int, List<AlgorithmRbtn_Model>> algorithmList = new Dictionary<int, List<AlgorithmRbtn_Model>>
        {
            {1,new List<AlgorithmRbtn_Model>
                {
                    new AlgorithmRbtn_Model{ IsChecked=false,Id=0,TestCaseInfo="完全相同"},
                    new AlgorithmRbtn_Model{ IsChecked=true,Id=1,TestCaseInfo="自动"},
                }
            },
            {2,new List<AlgorithmRbtn_Model>
                {
                    new AlgorithmRbtn_Model{ IsChecked=false,Id=0,TestCaseInfo="完全相同"},
                    new AlgorithmRbtn_Model{ IsChecked=true,Id=1,TestCaseInfo="前包含"},
                    new AlgorithmRbtn_Model{ IsChecked=false,Id=2,TestCaseInfo="后包含"},
                    new AlgorithmRbtn_Model{ IsChecked=false,Id=3,TestCaseInfo="包含"},
                }
            },
            {3,new List<AlgorithmRbtn_Model>
                {
                    new AlgorithmRbtn_Model{ IsChecked=false,Id=0,TestCaseInfo="完全相同"},
                    new AlgorithmRbtn_Model{ IsChecked=true,Id=1,TestCaseInfo="包含"},
                }
            }
        };

        /// <summary>
        /// Maps the current search type to an option group: 0 or 1 gives group 1, -1, 4, 6, 8 or 10
        /// gives group 2, and 15 gives group 3. IDs 2 and 3 fall to default and return null, so
        /// those types show no options. The same list objects are returned every time, so an
        /// IsChecked change made under one type is still there for any other type that shares that
        /// group.
        /// </summary>
        public List<AlgorithmRbtn_Model> AlgorithmList
        {
            get
            {
                switch (searchTypeID)
                {
                    case 0:
                    case 1:
                        return algorithmList[1];
                    case -1:
                    case 10:
                    case 4:
                    case 8:
                    case 6:
                        return algorithmList[2];
                    case 15:
                        return algorithmList[3];
                    default: return null;
                }
            }
        }
        private Visibility useXZ = Visibility.Collapsed;
        public Visibility UseXZ
        {
            get => useXZ;
            set { useXZ = value; RaisePropertyChanged(() => UseXZ); }
        }
        private DateTime beginDateXZ;
        /// <summary>
        /// 续展开始时间
        /// </summary>
        public DateTime BeginDateXZ
        {
            get => beginDateXZ;
            set { beginDateXZ = value; RaisePropertyChanged(nameof(BeginDateXZ)); }
        }

        private DateTime endDateXZ;
        /// <summary>
        /// 续展结束时间
        /// </summary>
        public DateTime EndDateXZ
        {
            get => endDateXZ;
            set { endDateXZ = value; RaisePropertyChanged(nameof(EndDateXZ)); }
        }
        /// <summary>
        /// Holds the labels of the checked classes, or just "全类" when every class is checked. It
        /// starts as "全类" because the constructor checks all 45 classes.
        /// </summary>
        public List<string> chooseTotalData { get; set; } = new List<string> { "全类" };
        public string ChooseTotalData
        {
            // For example, with classes 03 and 25 checked, this yields "03;25".
            get { return string.Join(";", chooseTotalData); }
            set { RaisePropertyChanged(nameof(ChooseTotalData)); }
        }

        private List<MarkClass_Model> markclasslist;
        public List<MarkClass_Model> MarkClassList
        {
            get { return markclasslist; }
            set
            {
                markclasslist = value;
                RaisePropertyChanged(nameof(MarkClassList));
            }
        }
        private bool checkAllMarkClass;
        public bool CheckAllMarkClass
        {
            get { return checkAllMarkClass; }
            set
            {
                checkAllMarkClass = value;
                RaisePropertyChanged(nameof(CheckAllMarkClass));
            }
        }
        public RelayCommand ChangeCheckAllCommand { get; set; }
        /// <summary>
        /// Rebuilds the summary from the individual class checkboxes. A count of 45 means every
        /// class built by the constructor is checked, so the all-box is turned on and the summary
        /// collapses to "全类". Otherwise the all-box is cleared and the checked labels are listed,
        /// which leaves the summary empty when nothing is checked.
        /// </summary>
        private void ChangeCheckAll()
        {
            if (chooseTotalData.Count() > 0)
                chooseTotalData.Clear();
            var num = markclasslist.Count(v => v.IsChecked);
            if (num == 45)
            {
                // The guard raises CheckAllMarkClass only when its value actually changes.
                if (!CheckAllMarkClass)
                    CheckAllMarkClass = true;
                chooseTotalData.Add("全类");
            }
            else
            {
                if (CheckAllMarkClass)
                    CheckAllMarkClass = false;
                if (num > 0)
                    chooseTotalData.AddRange(markclasslist.Where(v => v.IsChecked).Select(v => v.TestCaseInfo));
            }
            RaisePropertyChanged(() => ChooseTotalData);
        }
        public RelayCommand ChangeMarkClassCheckCommand { get; set; }
        /// <summary>
        /// Pushes the all-box state down to every class. True checks all of them and sets the
        /// summary to "全类"; false unchecks all of them and leaves the summary empty.
        /// </summary>
        private void ChangeMarkClassCheck()
        {
            MarkClassList.ForEach(v => v.IsChecked = checkAllMarkClass);
            if (chooseTotalData.Count() > 0)
                chooseTotalData.Clear();
            if (checkAllMarkClass)
                chooseTotalData.Add("全类");
            RaisePropertyChanged(() => ChooseTotalData);
        }
        /// <summary>
        /// 自定义算法打开窗口
        /// </summary>
        /// <param name="check_Model"></param>
        private void AlgorithmCheckFuc(AlgorithmRbtn_Model check_Model)
        {
            if (check_Model.TestCaseInfo == "自定义")
            {
                // ShowDialog blocks until the dialog closes, so the mask stays up exactly while
                // the dialog is open.
                Public_Class.MaskOpen();
                // The title is indexed by the SBCX page's query-type selection, so SBCX.Instance
                // must exist and its index must be within QueryType_shuzu.
                string tit = QueryType_shuzu[SBCX.Instance.QueryType.SelectedIndex].ToString();
                CustomAlgorithm CA = new CustomAlgorithm
                {
                    Title = { Text = tit }
                };
                CustomAlgorithm_ViewModel CA_Vm = new CustomAlgorithm_ViewModel();
                // The dialog's view model is loaded for that title before it becomes the
                // DataContext.
                CA_Vm.Query(tit);
                CA.DataContext = CA_Vm;
                CA.ShowDialog();
                Public_Class.MaskClose();
            }
        }
        public SBCX_ViewModel()
        {
            // Each new instance replaces the static Instance.
            Instance = this;
            CheckAllMarkClass = true;
            MarkClassList = new List<MarkClass_Model>();
            // Builds classes 1 through 45. PadLeft turns these into the labels "01" to "45", which
            // are the values joined into ChooseTotalData.
            for (int i = 1; i < 46; i++)
            {
                MarkClassList.Add(new MarkClass_Model() { TestCaseInfo = i.ToString().PadLeft(2, '0'), IsChecked = true });
            }
            ChangeCheckAllCommand = new RelayCommand(ChangeCheckAll);
            ChangeMarkClassCheckCommand = new RelayCommand(ChangeMarkClassCheck);
            // The backing fields are set directly, so no notifications fire during construction.
            // For example, a network date in February of a leap year gives a range from the 1st to
            // the 29th.
            System.DateTime netTime = Public_Class.GetNetDateTime(true);
            beginDateXZ = new DateTime(netTime.Year, netTime.Month, 1);
            endDateXZ = new DateTime(netTime.Year, netTime.Month, DateTime.DaysInMonth(netTime.Year, netTime.Month));
        }
    }
}
