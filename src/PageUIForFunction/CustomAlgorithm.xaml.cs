/*
 * A dialog that, on confirm, checks one algorithm in the shared SBCX_ViewModel list and hides
 * itself; closing the window also hides it.
 */
using NordaRo.ViewModel;
using Panuon.UI.Silver;

namespace NordaRo.PageUIForFunction
{
    /// <summary> 自定义算法 <para></para>
    /// CustomAlgorithm.xaml 的交互逻辑
    /// </summary>
    public partial class CustomAlgorithm : WindowX
    {
        public CustomAlgorithm()
        {
            InitializeComponent();
        }

        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
        }
        // 确定
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only items whose TestCaseInfo is exactly "近似" end up checked. Every other item is
            // unchecked, so earlier choices are overwritten.
            foreach (var item in SBCX_ViewModel.Instance.AlgorithmList)
            {
                if ("近似" == item.TestCaseInfo)
                {
                    item.IsChecked = true;
                }
                else
                {
                    item.IsChecked = false;
                }
            }
            this.Hide();
        }
    }
}
