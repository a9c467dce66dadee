using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace NordaRo.Models
{
    /// <summary> 商标监测结果列表页面数据模型 </summary>
    class MonitorResultListModel : ObservableObject
    {
        /// <summary> 是否选中 </summary>
        private bool isChecked;
        /// <summary> 是否选中 </summary>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
        /// <summary> 自增ID </summary>
        public int AutoID { get; set; }

        /// <summary> 结果ID </summary>
        public int ResultID { get; set; }

        /// <summary> 案件编号 </summary>
        public string CaseNumber { get; set; }

        /// <summary> 标识图像路径 </summary>
        public string MarkImagePath { get; set; }

        /// <summary> 是否已读 </summary>
        private bool isRead;
        /// <summary> 是否已读 </summary>
        public bool IsRead
        {
            get => isRead;
            set
            {
                isRead = value;
                RaisePropertyChanged(() => IsRead);
            }
        }
        /// <summary> 目标企业 </summary>
        public string TargetEnterprise { get; set; }

        /// <summary> 单位名称 </summary>
        public string CompanyName { get; set; }

        /// <summary> 联系人 </summary>
        public string ContactName { get; set; }

        /// <summary> 联系电话 </summary>
        public string ContactNumber { get; set; }

        /// <summary> 联系微信 </summary>
        public string ContactWeChat { get; set; }

        /// <summary> 完成时间 </summary>
        public string FinishTime { get; set; }

        /// <summary> 展示问题 </summary>
        public string Issue { get; set; }
    }
}
