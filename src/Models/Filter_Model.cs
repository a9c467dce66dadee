/*
 * Holds one checkable filter option with an integer ID and display text. Only IsChecked raises a
 * change notification.
 */
using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    public class Filter_Model : ViewModelBase
    {
        /// <summary>
        /// Defaults to false. Bound views are notified on every assignment.
        /// </summary>
        private bool ischecked;
        /// <summary>
        /// 唯一标识符
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 选中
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

        /// <summary>
        /// 内容
        /// </summary>
        public string TestCaseInfo { get; set; }
    }
}
