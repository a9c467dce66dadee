using Panuon.UI.Silver;
using System.Windows;
using System.Windows.Controls;

namespace NordaRo.PageUIForFunction
{
    /// <summary> 图形要素基础检测 <para></para>
    /// ImageBasicCheck.xaml 的交互逻辑
    /// </summary>
    public partial class ImageBasicCheck : WindowX
    {
        public ImageBasicCheck()
        {
            InitializeComponent();
        }

        private void SearchValueTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the box re-runs the bound search with its parameter, which restores the
            // full list.
            if (string.IsNullOrWhiteSpace(SearchValueTxBx.Text))
            {
                btSearch.Command.Execute(btSearch.CommandParameter);
            }
        }

        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
        }

        private void BtOK_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }
    }
}
