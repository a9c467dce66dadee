/*
 * Holds one selectable result row with an id, a class number, an application number, an image path
 * and a similar-count text. Only IsCheck_1 notifies bound views, so changes to the other fields
 * after binding are not shown.
 */
using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    public class ChangeShow_Model:ViewModelBase
    {
        /// <summary>
        /// Starts unchecked. The setter notifies on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        private bool ischeck_1 = false;
        /// <summary>
        /// ID
        /// </summary>
        public int Id_1 { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        public int MarkClass_1 { get; set; }

        /// <summary>
        /// 申请号
        /// </summary>
        public string MarkNo_1 { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string TradeMark_Img_1 { get; set; }

        /// <summary>
        /// 选中
        /// </summary>
        public bool IsCheck_1
        {
            get
            {
                return ischeck_1;
            }
            set
            {
                ischeck_1 = value;
                this.RaisePropertyChanged("IsCheck_1");
            }
        }

        /// <summary>
        /// 相似数量
        /// </summary>
        public string Cnt { get; set; }

    }
}
