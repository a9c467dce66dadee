/*
 * Holds one checkable sort option whose content is a TestCaseInfoEnum value from the imported enum
 * class rather than a string. Only IsChecked raises a change notification.
 */
using static NordaRo.Class.Enum;
using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    /// <summary>
    /// 排序设置模型
    /// </summary>
    public class SortSetUp_Model:ViewModelBase
    {
        /// <summary>
        /// Defaults to false, so every sort option starts unselected.
        /// </summary>
        private bool ischecked = false;
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 枚举
        /// </summary>
        public TestCaseInfoEnum TestCaseInfo { get; set; }

        /// <summary>
        /// 多选按钮选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return ischecked;
            }
            set
            {
                ischecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }
    }
}
