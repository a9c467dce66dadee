/*
 * Holds one checkable trademark-class option. Unlike the similar models, both the checked state
 * and the class text raise change notifications, so renaming an option updates bound views.
 */
using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    public class MarkClass_Model : ViewModelBase
    {
        /// <summary>
        /// Starts unchecked. Each setter notifies on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        private bool isChecked = false;
        private string testCaseInfo;
        /// <summary>
        /// 多选按钮选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 商标类别
        /// </summary>
        public string TestCaseInfo
        {
            get
            {
                return testCaseInfo;
            }
            set
            {
                testCaseInfo = value;
                this.RaisePropertyChanged("TestCaseInfo");
            }
        }
    }
}
