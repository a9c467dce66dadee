/*
 * A dialog whose save button copies its Chinese and English text boxes into the shared
 * SBSB_ViewModel words and closes. Cancel and the closing handler only hide it.
 */
using NordaRo.ViewModel;
using Panuon.UI.Silver;
using System.Windows;
using System.Windows.Controls;

namespace NordaRo.PageUIForFunction
{
    /// <summary> 标注以图找字的文字 <para></para>
    /// ImgChangeText.xaml 的交互逻辑
    /// </summary>
    public partial class ImgChangeText : WindowX
    {
        public ImgChangeText()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
        }
        // 保存
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Both words are written even when a box is empty, so an empty box clears the previous
            // value.
            SBSB_ViewModel.Instance.CnWord = cn.Text;
            SBSB_ViewModel.Instance.EnWord = en.Text;
            this.Close();
        }
        // 取消
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }
    }
}
