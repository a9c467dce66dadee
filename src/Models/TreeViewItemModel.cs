/*
 * Describes one node of a tree menu: header text, a tag and an optional image path, plus a child
 * collection of the same type, so nodes can nest to any depth.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace NordaRo.Models
{
    /// <summary>TreeView模型</summary>
    public class TreeViewItemModel : ViewModelBase
    {
        public TreeViewItemModel(string header, string tag, string treeViewItemImage = null)
        {
            Header = header;
            Tag = tag;
            TreeViewItemImage = treeViewItemImage;
            // The constructor creates an empty child list, so items can be added at once. Only the
            // setter can later replace the list, and that replacement notifies the view.
            MenuItems = new ObservableCollection<TreeViewItemModel>();
        }

        public string TreeViewItemImage { get; set; }
        public string Header { get; set; }
        public string Tag { get; set; }

        private ObservableCollection<TreeViewItemModel> _menuItems;
        public ObservableCollection<TreeViewItemModel> MenuItems
        {
            get
            {
                return _menuItems;
            }
            set
            {
                _menuItems = value;
                RaisePropertyChanged("MenuItems");
            }
        }
    }
}
