/*
 * Represents one node in a tree of graphic elements, linked both by a ParentID/NodeID pair and by
 * its ChildNodes list. A node's overall TreeItemVisibility is driven by two flags, one for the
 * combo box and one for the text box. Setting either flag recomputes TreeItemVisibility, and the
 * node collapses only when both flags are collapsed. Changes to the checked state, expanded state,
 * name and visibility notify bound views, but the child list itself does not.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Windows;

namespace NordaRo.Models
{
    /// <summary>
    /// 图形元素数据模型
    /// </summary>
    public class GraphicElementModel : ViewModelBase
    {
        private bool isChecked = false;
        private string nodeName;
        private bool isExpanded = false;
        private System.Windows.Visibility treeItemVisibility = Visibility.Visible;
        /// <summary>
        /// Neither field has an initializer, so both start as Visible, the enum's zero value. The
        /// node stays visible until one of the setters runs.
        /// </summary>
        private System.Windows.Visibility cbxVisibility;
        private System.Windows.Visibility txBxVisibility;

        /// <summary>
        /// 多选框选中状态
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
        /// 父ID 顶级0
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public int NodeID { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string NodeName
        {
            get { return nodeName; }
            set
            {
                nodeName = value;
                this.RaisePropertyChanged("NodeName");
            }
        }

        /// <summary>
        /// 树节点内容图片
        /// </summary>
        public string ImageCode { get; set; }

        /// <summary>
        /// 树节点显示状态
        /// </summary>
        public Visibility TreeItemVisibility
        {
            get { return treeItemVisibility; }
            set
            {
                treeItemVisibility = value;
                this.RaisePropertyChanged("TreeItemVisibility");
            }
        }

        /// <summary>
        /// 图形要素下拉框显示状态
        /// </summary>
        public Visibility CbxVisibility
        {
            get { return cbxVisibility; }
            set
            {
                cbxVisibility = value;
                // This check also reads the stored text-box flag. For example, a Collapsed combo
                // box with a Hidden text box still leaves the node Visible; only Collapsed plus
                // Collapsed hides it.
                if (cbxVisibility == Visibility.Collapsed && txBxVisibility == Visibility.Collapsed)
                {
                    TreeItemVisibility = Visibility.Collapsed;
                }
                else
                {
                    TreeItemVisibility = Visibility.Visible;
                }
                // This is raised after TreeItemVisibility, so views see the node's visibility
                // change before the flag that caused it.
                this.RaisePropertyChanged("CbxVisibility");
            }
        }

        /// <summary>
        /// 图形要素文本框显示状态
        /// </summary>
        public Visibility TxBxVisibility
        {
            get { return txBxVisibility; }
            set
            {
                txBxVisibility = value;
                // This applies the same rule as the combo-box setter. Because both setters run it,
                // the result does not depend on which flag is set last.
                if (cbxVisibility == Visibility.Collapsed && txBxVisibility == Visibility.Collapsed)
                {
                    TreeItemVisibility = Visibility.Collapsed;
                }
                else
                {
                    TreeItemVisibility = Visibility.Visible;
                }
                this.RaisePropertyChanged("TxBxVisibility");
            }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                isExpanded = value;
                this.RaisePropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// 子节点集合
        /// </summary>
        public List<GraphicElementModel> ChildNodes { get; set; }

        /// <summary>
        /// Creates an empty child list, so callers can add nodes or iterate over it without a null
        /// check.
        /// </summary>
        public GraphicElementModel()
        {
            ChildNodes = new List<GraphicElementModel>();
        }
    }
}
