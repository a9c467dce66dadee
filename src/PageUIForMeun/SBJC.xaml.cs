/*
 * Code-behind for a case editor panel beside a case list grid. The ShowEdit toggle opens and
 * closes the editor through storyboard resources, and when Button clicks drive it they also clear
 * the grid selection; selecting a row asks the view model to load that case. Text boxes and their
 * check boxes keep each other in step. The delete confirmation decides which CommandParameter the
 * delete button passes. The image picker and the goods classification table open modal windows
 * under a mask.
 */
using NordaRo.Class;
using NordaRo.PageUIForFunction;
using NordaRo.ViewModel;
using Panuon.UI.Silver;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPF_GF;

namespace NordaRo.PageUIForMeun
{
    /// <summary>
    /// SBJC.xaml 的交互逻辑
    /// </summary>
    public partial class SBJC : UserControl
    {
        /// <summary>
        /// Static and overwritten by every new SBJC, so it points at the most recently constructed
        /// control.
        /// </summary>
        public static SBJC Instance { get; set; }
        public SBJC()
        {
            InitializeComponent();
            Instance = this;
            // SetCurrentValue keeps the panel's binding to the view model's LoadPanelVisibility.
            TipPanel.SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
        }
        /// <summary>
        /// Checking ShowEdit raises ShowEdit_Checked, which widens the border and plays the opening
        /// storyboard.
        /// </summary>
        private void ShowStoryBoard_Click(object sender, RoutedEventArgs e)
        {
            ShowEdit.IsChecked = true;
            // The exact-type comparison means only a plain Button clears the selection, not types
            // derived from Button.
            if (e.Source.GetType() == typeof(Button))
            {
                CaseListDg.SelectedIndex = -1;
            }
        }
        private void HiddenStoryBoard_Click(object sender, RoutedEventArgs e)
        {
            ShowEdit.IsChecked = false;
            if (e.Source.GetType() == typeof(Button))
            {
                CaseListDg.SelectedIndex = -1;
                // Scrolling to the first row needs at least one item, since Items[0] would throw
                // on an empty grid.
                if (CaseListDg != null && CaseListDg.Items.Count > 0)
                {                      
                    CaseListDg.ScrollIntoView(CaseListDg.Items[0]);                 
                }  
            }
        }
        private void ShowEdit_Checked(object sender,RoutedEventArgs e)
        {
            ShowBorder.BorderThickness=new Thickness(1);
            (FindResource("OpenStoryboard") as System.Windows.Media.Animation.Storyboard).Begin();
        }
        private void ShowEdit_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowBorder.BorderThickness = new Thickness(0);
            (FindResource("CloseStoryboard") as System.Windows.Media.Animation.Storyboard).Begin();         
            // Closing the editor also empties MarkNoDec.
            MarkNoDec.Text = "";
        }
        private void ChooseMarkNo_Click(object sender, RoutedEventArgs e)
        {
            // The same button both opens and closes the popup.
            MarkNoPopup.IsOpen = !MarkNoPopup.IsOpen;
        }
        private void ChooseMarkNoSure_Click(object sender, RoutedEventArgs e)
        {
            MarkNoPopup.IsOpen = false;
        }
        private void ChooseImgLocal_Click(object sender, RoutedEventArgs e)
        {
            // The mask is shown for the whole file dialog and closed afterwards, whether or not a
            // file was picked.
            Public_Class.MaskOpen();
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "图像文件|*.jpg;*.png;*.jpeg;*.bmp;*.gif|所有文件|*.*";
            if (ofd.ShowDialog() == true)
            {
                // CutPic opens modally on the chosen file only after the dialog returns true.
                CutPic cutPic = new CutPic(3, ofd.FileName, null);
                cutPic.ShowDialog();
            }
            Public_Class.MaskClose();
        }
        /// <summary>
        /// 输入框有内容时自动勾选对应项，无内容时取消勾选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // One handler serves several boxes, and the control's Name picks the matching check
            // box.
            TextBox tb = (TextBox)sender;
            switch (tb.Name)
            {
                case "CnWord":
                    // Trim makes whitespace count as empty, so "  " gives length 0 and unchecks
                    // the box.
                    CnWordCbx.IsChecked = (CnWord.Text.Trim().Length > 0);
                    // The pinyin option follows the Chinese word box too.
                    PinYinCbx.IsChecked = (CnWord.Text.Trim().Length > 0);
                    break;
                case "EngWord":
                    EngWordCbx.IsChecked = (EngWord.Text.Trim().Length > 0);
                    break;
                case "ImgType":
                    ImgTypeCbx.IsChecked = (ImgType.Text.Trim().Length > 0);
                    break;
            }
        }
        /// <summary>
        /// 取消勾选时清空对应输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataCbx_Click(object sender, RoutedEventArgs e)
        {
            // Only unchecking is handled here; checking a box with an empty text field does
            // nothing.
            if (((CheckBox)sender).IsChecked == false)
            {
                switch (((CheckBox)sender).Name)
                {
                    case "CnWordCbx":
                        CnWord.Focus();
                        // Clearing the text raises TxtBox_TextChanged, which sets the same check
                        // box to false again, so both paths agree.
                        CnWord.Text = "";
                        PinYinCbx.IsChecked = false;
                        break;
                    case "EngWordCbx":
                        EngWord.Focus();
                        EngWord.Text = "";
                        break;
                    case "ImgTypeCbx":
                        ImgType.Focus();
                        ImgType.Text = "";
                        break;
                }
                // Whichever box was unchecked, focus ends on ImgTypeCbx.
                ImgTypeCbx.Focus();
            }
        }
        private void DeleteDataBtn_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = Public_Class.MessageBoxShowOKCancel("是否确定删除本案及本案相关数据？\r\n删除后将无法恢复，是否继续删除？");
            if (result == MessageBoxResult.OK)
            {
                ShowEdit.IsChecked = false;               
                CaseListDg.SelectedIndex = -1;
                if (CaseListDg != null && CaseListDg.Items.Count > 0)
                {
                    CaseListDg.ScrollIntoView(CaseListDg.Items[0]);                 
                }              
                // Click handlers run before a button executes its command, so this value is the
                // parameter this click passes.
                DeleteDataBtn.CommandParameter = "1";
            }
            else
            {
                DeleteDataBtn.CommandParameter = "0";
                // After a cancel, the parameter goes back to "1" one second later on the UI
                // thread. InvalidateRequerySuggested then makes commands re-evaluate CanExecute
                // with the restored value.
                Task.Factory.StartNew(() => {
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DeleteDataBtn.CommandParameter = "1";
                        System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                    }));
                });
            }
        }
        private void CaseListDg_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            // Runs only when the vertical scroll bar reaches the bottom; the loading indicator is
            // switched on.
            if (scrollViewer != null && JudgeControClass.IsVerticalScrollBarAtButtom(scrollViewer)) // 竖向的滚动条滑到了底部
            {
                LoadingCtl.IsRunning = true;
                // The offset is saved before UpdateLayout and restored after it, so the view stays
                // where the user scrolled.
                double scrollTopY = scrollViewer.VerticalOffset;
                ItemsControl itemsCtl = e.Source.GetType() == typeof(DataGrid) ? sender as DataGrid : sender as ItemsControl;
                itemsCtl.UpdateLayout();
                scrollViewer.ScrollToVerticalOffset(scrollTopY);
                // Marking the event handled stops it from bubbling further.
                e.Handled = true;              
            }
        }
        private void ClearImg_Click(object sender, RoutedEventArgs e)
        {
            // Hiding the auto-recognise button ties it to having an image. Both are cleared in the
            // view model, which the button's Visibility and the image's Source are bound to.
            var vm = (SBJC_ViewModel)DataContext;
            vm.AutoMonElementVisibility = Visibility.Collapsed;
            vm.MarkImage = null;
        }
        private void CaseListDg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selected row loads its case into the editor; a cleared selection loads nothing.
            if (CaseListDg.SelectedItem is Models.MonitorCaseListModel item)
            {
                ((SBJC_ViewModel)DataContext).GetMonCaseDetailCommand.Execute(item);
            }
        }
        /// <summary>
        /// The view model is prepared off the UI thread while a pending box and mask show progress.
        /// </summary>
        private async void GoodsClassBtn_Click(object sender, RoutedEventArgs e)
        {
            Public_Class.MaskOpen();
            var handler = PendingBox.Show("商品分类表加载中...", "", false, Application.Current.MainWindow);
            await Task.Run(() =>
            {
                // The first use constructs the view model with 2; later uses call RestoreInit(2)
                // on the existing Instance.
                if (CommodityClassificationTable_ViewModel.Instance == null)
                {
                    new CommodityClassificationTable_ViewModel(2);
                }
                else
                {
                    CommodityClassificationTable_ViewModel.Instance.RestoreInit(2);
                }
                // The window must be created on the UI thread. Dispatcher.Invoke is synchronous,
                // so the worker thread waits here until the dialog closes.
                Dispatcher.Invoke(() =>
                {
                    PageUIForFunction.CommodityClassificationTable window =
                        new PageUIForFunction.CommodityClassificationTable()
                        {
                            DataContext = CommodityClassificationTable_ViewModel.Instance
                        };                                   
                    // The pending box and mask are closed before ShowDialog so they do not stay
                    // over the modal window.
                    handler.Close();
                    Public_Class.MaskClose();
                    window.ShowDialog();
                });
            });
        }
    }
}
