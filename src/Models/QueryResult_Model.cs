/*
 * Holds the view data for trademark query results. QueryResult_Model is one result row: its lookup
 * fields are plain auto-properties, while the check, background and selection properties notify
 * bound views. Its Set method uses MarkNo and MarkClass to decide whether this row is the chosen
 * one. TrademarkModel holds one trademark's detail fields as strings, and each raises a
 * notification when set. AttachedPage groups four data objects into one container without change
 * notification.
 */
using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    /// <summary>在线查询查询结果模型</summary>
    public class QueryResult_Model : ObservableObject
    {
        /// <summary>
        /// These lookup fields raise no change notification, so a value set after the row is bound
        /// does not reach the view.
        /// </summary>
        public int ID { get; set; }

        public string MarkClass { get; set; }

        /// <summary>
        /// Set needs both MarkNo and MarkClass to match, so two rows with the same MarkNo but a
        /// different MarkClass are told apart.
        /// </summary>
        public string MarkNo { get; set; }
        public string MarkNoClass { get; set; }

        public string MarkShowName { get; set; }

        public string MarkImagePath { get; set; }

        public string HolderNameCn { get; set; }

        public string ApplicationDate { get; set; }

        public string RegisterPublishDate { get; set; }

        public string IsValid { get; set; }

        public string DetailName { get; set; }

        public string DetailTypeNumber { get; set; }

        /// <summary>
        /// Starts unchecked. The setter notifies with the string name "IsCheck", which must match
        /// the property name for bindings to refresh.
        /// </summary>
        private bool ischeck = false;
        public bool IsCheck
        {
            get
            {
                return ischeck;
            }
            set
            {
                ischeck = value;
                RaisePropertyChanged("IsCheck");
            }
        }

        /// <summary>
        /// Held as a colour string for binding. It starts as "Transparent", the same value Set
        /// restores for rows that are not selected.
        /// </summary>
        private string backgroundColor = "Transparent";
        public string BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
                RaisePropertyChanged("BackgroundColor");
            }
        }

        /// <summary>
        /// Unlike the two properties above, this one notifies through the lambda form, so its name
        /// is taken from the expression.
        /// </summary>
        private bool isSelected = false;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Marks this row selected when both arguments equal its own MarkNo and MarkClass, and
        /// clears it otherwise, so calling Set on every row with the chosen key highlights only the
        /// rows carrying that key. For example, a row with MarkNo "100" and MarkClass "09" called
        /// with ("100", "09") gets IsSelected true and background "#87CEFA". Called with ("100",
        /// "10"), it gets false and "Transparent".
        /// </summary>
        public void Set(string markNo, string markClass)
        {
            // The comparison is ordinal, case-sensitive string equality, so "9" and "09" do not
            // match, and a null argument only matches a null field.
            if (markNo == MarkNo && markClass == MarkClass)
            {
                // Both properties change together, so after a call to Set the highlight colour
                // agrees with IsSelected.
                IsSelected = true;
                BackgroundColor = "#87CEFA";
            }
            else
            {
                IsSelected = false;
                BackgroundColor = "Transparent";
            }
        }
    }
    #region
    /// <summary>商标模型</summary>
    public class TrademarkModel : ObservableObject
    {
        /// <summary>
        /// Every backing field is a string, including the dates and the validity flag, so no
        /// parsing or format check happens in this class.
        /// </summary>
        private string markNo;
        private string markClass;
        private string markShowName;
        private string holderNameCn;
        private string holderAddrCn;
        private string markType;
        private string isCommon;
        private string applicationDate;
        private string priorityDate;
        private string internationalRegisterDate;
        private string subsequentDate;
        private string preliminaryPublishIssue;
        private string registerPublishIssue;
        private string preliminaryPublishDate;
        private string registerPublishDate;
        private string startEndDate;
        private string agentName;
        private string isValid;
        private string lastPublishName;
        private string lastProcessName;
        private string markImagePath;
        private string markGroup;
        private string goods;
        public string MarkNo
        {
            get
            {
                return markNo;
            }
            set
            {
                markNo = value;
                // Each setter here notifies with a string literal, which must equal the property
                // name exactly or bound views will not refresh.
                RaisePropertyChanged("MarkNo");
            }
        }
        public string MarkClass
        {
            get
            {
                return markClass;
            }
            set
            {
                markClass = value;
                RaisePropertyChanged("MarkClass");
            }
        }

        public string MarkShowName
        {
            get
            {
                return markShowName;
            }
            set
            {
                markShowName = value;
                RaisePropertyChanged("MarkShowName");
            }
        }

        public string HolderNameCn
        {
            get
            {
                return holderNameCn;
            }
            set
            {
                holderNameCn = value;
                RaisePropertyChanged("HolderNameCn");
            }
        }

        public string HolderAddrCn
        {
            get
            {
                return holderAddrCn;
            }
            set
            {
                holderAddrCn = value;
                RaisePropertyChanged("HolderAddrCn");
            }
        }

        public string MarkType
        {
            get
            {
                return markType;
            }
            set
            {
                markType = value;
                RaisePropertyChanged("MarkType");
            }
        }

        public string IsCommon
        {
            get
            {
                return isCommon;
            }
            set
            {
                isCommon = value;
                RaisePropertyChanged("IsCommon");
            }
        }

        /// <summary>
        /// Dates are stored as the text supplied by the caller, so their format is whatever the
        /// source provides.
        /// </summary>
        public string ApplicationDate
        {
            get
            {
                return applicationDate;
            }
            set
            {
                applicationDate = value;
                RaisePropertyChanged("ApplicationDate");
            }
        }

        public string PriorityDate
        {
            get
            {
                return priorityDate;
            }
            set
            {
                priorityDate = value;
                RaisePropertyChanged("PriorityDate");
            }
        }

        public string InternationalRegisterDate
        {
            get
            {
                return internationalRegisterDate;
            }
            set
            {
                internationalRegisterDate = value;
                RaisePropertyChanged("InternationalRegisterDate");
            }
        }

        public string SubsequentDate
        {
            get
            {
                return subsequentDate;
            }
            set
            {
                subsequentDate = value;
                RaisePropertyChanged("SubsequentDate");
            }
        }

        public string PreliminaryPublishIssue
        {
            get
            {
                return preliminaryPublishIssue;
            }
            set
            {
                preliminaryPublishIssue = value;
                RaisePropertyChanged("PreliminaryPublishIssue");
            }
        }

        public string RegisterPublishIssue
        {
            get
            {
                return registerPublishIssue;
            }
            set
            {
                registerPublishIssue = value;
                RaisePropertyChanged("RegisterPublishIssue");
            }
        }

        public string PreliminaryPublishDate
        {
            get
            {
                return preliminaryPublishDate;
            }
            set
            {
                preliminaryPublishDate = value;
                RaisePropertyChanged("PreliminaryPublishDate");
            }
        }

        public string RegisterPublishDate
        {
            get
            {
                return registerPublishDate;
            }
            set
            {
                registerPublishDate = value;
                RaisePropertyChanged("RegisterPublishDate");
            }
        }

        public string StartEndDate
        {
            get
            {
                return startEndDate;
            }
            set
            {
                startEndDate = value;
                RaisePropertyChanged("StartEndDate");
            }
        }

        public string AgentName
        {
            get
            {
                return agentName;
            }
            set
            {
                agentName = value;
                RaisePropertyChanged("AgentName");
            }
        }

        /// <summary>
        /// IsValid is text rather than a bool, so any display or comparison works on the string as
        /// given.
        /// </summary>
        public string IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
                RaisePropertyChanged("IsValid");
            }
        }
        public string LastPublishName
        {
            get
            {
                return lastPublishName;
            }
            set
            {
                lastPublishName = value;
                RaisePropertyChanged("LastPublishName");
            }
        }

        public string LastProcessName
        {
            get
            {
                return lastProcessName;
            }
            set
            {
                lastProcessName = value;
                RaisePropertyChanged("LastProcessName");
            }
        }

        /// <summary>标识图像路径</summary>
        public string MarkImagePath
        {
            // The setter stores the path as given and does not load or check the image.
            get
            {
                return markImagePath;
            }
            set
            {
                markImagePath = value;
                RaisePropertyChanged("MarkImagePath");
            }
        }

        /// <summary>群组编号</summary>
        public string MarkGroup
        {
            get
            {
                return markGroup;
            }
            set
            {
                markGroup = value;
                RaisePropertyChanged("MarkGroup");
            }
        }
        /// <summary>商品服务项目项目</summary>
        public string Goods
        {
            // All goods and services items are carried in this single string, with no splitting
            // done here.
            get
            {
                return goods;
            }
            set
            {
                goods = value;
                RaisePropertyChanged("Goods");
            }
        }
    }

    #endregion
    /// <summary>
    /// A plain container with four auto-properties and no change notification. None of them is
    /// created here, so each stays null until a caller assigns it.
    /// </summary>
    public class AttachedPage
    {
        public BasicData Basic { get; set; }
        public AppPersonData AppPerson { get; set; }
        public MadeliData Madeli { get; set; }
        public PriorityData Priority { get; set; }
    }
}
