/*
 * Holds one radio-button option, identified by an integer Id, with display text. Only IsChecked
 * notifies bound views, and it starts unchecked.
 */
using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    /// <summary>
    /// 单选框数据模型
    /// </summary>
    public class AlgorithmRbtn_Model: ViewModelBase
    {
        private bool isChecked = false;

        /// <summary>
        /// 单选框选中状态
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                // The notification fires on every assignment, including one that sets the same
                // value again.
                this.RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 唯一标识符
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 单选内容
        /// </summary>
        public string TestCaseInfo { get; set; }
    }
}
