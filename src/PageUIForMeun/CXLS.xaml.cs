/*
 * History list page whose code-behind does paged loading: when the grid's vertical scrollbar
 * reaches the bottom, it asks the view model for more rows and keeps the reading position.
 */
using NordaRo.Class;
using NordaRo.ViewModel;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace NordaRo.PageUIForMeun
{
    /// <summary>
    /// CXLS.xaml 的交互逻辑：查询历史
    /// </summary>
    public partial class CXLS : UserControl
    {
        public CXLS()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 滚动到底部时加载下一页（GetData 在最后一页之后不再请求）
        /// </summary>
        private async void CxlsListDg_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer != null && JudgeControClass.IsVerticalScrollBarAtButtom(scrollViewer)) // 竖向的滚动条滑到了底部
            {
                CXLS_ViewModel viewModel = (CXLS_ViewModel)DataContext;
                // The offset is saved before loading and restored after UpdateLayout, so the added
                // rows don't move the view away from where the user was.
                double scrollTopY = scrollViewer.VerticalOffset;
                await Task.Run(() => viewModel.GetData());
                CxlsListDg.UpdateLayout();
                scrollViewer.ScrollToVerticalOffset(scrollTopY);
            }
        }
    }
}
