/*
 * Holds one checkable goods entry with its content, class and similar-group strings. It also has
 * two visibility flags that let a list hide or show the class label and the similar-group label
 * for each item. The checked state and both visibility flags raise change notifications. The three
 * text fields do not, so changes to them after binding are not shown.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace NordaRo.Models
{
    /// <summary>
    /// 商品ListBox数据模型
    /// </summary>
    public class GoodsList_Model : ViewModelBase
    {
        private bool isChecked = false;

        /// <summary>
        /// These fields have no initializer, so both label visibilities start as Visible, the zero
        /// value of the Visibility enum, until a caller sets them.
        /// </summary>
        private System.Windows.Visibility markClassLabelVisibility;
        private System.Windows.Visibility lsqLabelVisibility;

        /// <summary>
        /// 多选框选中状态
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
        /// 商品内容名称
        /// </summary>
        public string GoodsContent { get; set; }

        /// <summary>
        /// 商品所属类别
        /// </summary>
        public string MarkClass { get; set; }

        /// <summary>
        /// 商品所属类似群
        /// </summary>
        public string Lsq { get; set; }

        /// <summary>
        /// 类别标签显示状态
        /// </summary>
        public System.Windows.Visibility MarkClassLabelVisibility
        {
            get { return markClassLabelVisibility; }
            set
            {
                markClassLabelVisibility = value;
                this.RaisePropertyChanged("MarkClassLabelVisibility");
            }
        }

        /// <summary>
        /// 类似群标签显示状态
        /// </summary>
        public Visibility LsqLabelVisibility
        {
            get
            {
                return lsqLabelVisibility;
            }
            set
            {
                lsqLabelVisibility = value;
                this.RaisePropertyChanged("LsqLabelVisibility");
            }
        }
    }
}
