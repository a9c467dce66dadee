/*
 * Holds one checkable algorithm entry with a code and display text. Only IsChecked notifies bound
 * views.
 */
using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    /// <summary>
    /// 算法数据模型
    /// </summary>
    public class Algorithm: ViewModelBase
    {
        /// <summary>
        /// Defaults to false. Later edits to TestCaseInfo or Code raise no notification, so bound
        /// views do not show them.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// 选中
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string TestCaseInfo { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string Code { get; set; }
    }
}
