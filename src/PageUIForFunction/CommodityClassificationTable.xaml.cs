/*
 * Shows the commodity classification table as a window that is hidden rather than destroyed when
 * it closes or its button is pressed. A group-class selection is passed to the view model's
 * command, which refreshes the group-code choices.
 */
using Panuon.UI.Silver;
using NordaRo.ViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NordaRo.PageUIForFunction
{
    /// <summary>
    /// CommoditylassificationTable.xaml 的交互逻辑
    /// </summary>
    public partial class CommodityClassificationTable : WindowX
    {
        public CommodityClassificationTable()
        {
            InitializeComponent();
        }

        private void WindowX_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling keeps the same window for the next time it is shown, and the main
            // window's mask is removed.
            e.Cancel = true;
            this.Hide();
            WPF_GF.Public_Class.MaskClose();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// 类似群类别切换：刷新群编码下拉
        /// </summary>
        private void GroupClassCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as CommodityClassificationTable_ViewModel)?.GroupClassCbxCommand.Execute(GroupClassCbx.SelectedItem);
        }
    }
}
