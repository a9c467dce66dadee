/*
 * Represents one node in a tree of similar-group codes. Each node carries a code and a name, a
 * child list of the same type, and checked, expanded and visible flags that raise change
 * notifications for tree bindings. Nodes start unchecked, collapsed and visible. No state is
 * shared between nodes, so any cascading of checks or filtering across the tree must be done by
 * the caller.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Windows;

namespace NordaRo.Models
{
    /// <summary>
    /// 类似商品群编码树集合模型
    /// </summary>
    public class AnalogueGroupModel : ViewModelBase
    {
        private bool ischecked = false;

        private System.Windows.Visibility treeItemVisibility = Visibility.Visible;

        private bool isExpanded=false;

        /// <summary>
        /// Stays null until it is assigned, because no constructor creates it. Code that walks the
        /// children must handle null.
        /// </summary>
        private List<AnalogueGroupModel> groupChildren;

        /// <summary>
        /// 多选框选中状态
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
        /// 编码显示状态
        /// </summary>
        public System.Windows.Visibility TreeItemVisibility
        {
            get { return treeItemVisibility; }
            set
            {
                treeItemVisibility = value;
                this.RaisePropertyChanged("TreeItemVisibility");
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
        /// 编码
        /// </summary>
        public string GroupCode { get; set; }

        /// <summary>
        /// 编名
        /// </summary>
        public string GroupContent { get; set; }

        /// <summary>
        /// 子集
        /// </summary>
        public List<AnalogueGroupModel> GroupChildren
        {
            get
            {
                return groupChildren;
            }
            set
            {
                groupChildren = value;
                // Only replacing the whole list notifies. Adding or removing items in a List<T>
                // raises no change event, so a bound tree will not see those changes.
                this.RaisePropertyChanged("GroupChildren");
            }
        }
    }
}
