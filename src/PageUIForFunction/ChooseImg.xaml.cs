/*
 * Lets the user pick and crop an image, then sends it to a remote recognition service and shows
 * the result on the main window's "商标识别" tab. There are two modes: the whole image (the "自动" tab),
 * or the checked card images listed in ImgListPanel. Switching to the "自定义分卡图" tab uploads the
 * image once, sets User.SrcImgID and rebuilds the card list from the service's cardImage array.
 * Static state (Instance, Path, ImgChange, GridCount) is shared with the static AutoAddControl and
 * DeleteCard_Click, so a window must be constructed before they run. Cards are found again by
 * registered names "ImgGrid"/"ImgCbx" plus a suffix: "_id" for service cards and a GridCount
 * number for locally added ones.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Panuon.UI.Silver;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NordaRo.Class;
using NordaRo.PageUIForMeun;
using System.Windows.Media.Imaging;
using NordaRo.ViewModel;
using System.Windows.Media;
using WPF_GF;

namespace NordaRo.PageUIForFunction
{
    /// <summary>
    /// ChooseImg.xaml 的交互逻辑
    /// </summary>
    public partial class ChooseImg : WindowX
    {
        /// <summary>
        /// Set by the constructor to the latest window; the static helpers reach ImgListPanel and
        /// resources through it.
        /// </summary>
        public static ChooseImg Instance { get; set; }
        /// <summary>
        /// File of the current image, handed to CutPic when cropping; replaced by the constructor
        /// and by each file pick.
        /// </summary>
        private static string Path { get; set; }
        /// <summary>
        /// True while the current image has not yet been uploaded for the custom-card tab; the
        /// tab-switch continuation clears it only when the upload task did not fault.
        /// </summary>
        public static bool ImgChange { get; set; }
        /// <summary>
        /// Next numeric suffix for a locally added card. Deleting a card does not lower it, so
        /// suffixes stay unique until the list is rebuilt and it is reset to 0.
        /// </summary>
        public static int GridCount;

        /// <summary>
        /// Clears the shared recognition results so a search doesn't pick up keywords, codes or
        /// cards from an earlier image.
        /// </summary>
        public ChooseImg(string imagePath)
        {
            InitializeComponent();
            Path = imagePath;
            Instance = this;
            ImgChange = true;
            Parameter.cn = "";
            Parameter.en = "";
            Parameter.imgData = "";
            Parameter.cardImage = "";
        }

        private void ChooseImg_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                Filter = "图像文件|*.jpg;*.png;*.jpeg;*.bmp;*.gif|所有文件|*.*"
            };
            if (dialog.ShowDialog() == true)
            {
                ImgChange = true;   // 更新为新的图片
                Path = dialog.FileName;
                // Picking a file marks the image as changed, so the next switch to the custom-card
                // tab uploads it again.
                Img.Source = new BitmapImage(new Uri(dialog.FileName));
            }
        }

        private void ImgCut_Click(object sender, RoutedEventArgs e)
        {
            // Cropping needs a displayed image.
            if (Img.Source == null)
            {
                Public_Class.MessageBoxShow("请上传图片！！！", false);
                return;
            }
            // The mask stays on while the modal crop window is open, because ShowDialog blocks
            // until it closes.
            this.IsMaskVisible = true;
            var win = new CutPic(1, Path, null);
            // The crop preview is built from the displayed Img.Source, converted to a Bitmap and
            // back to a BitmapImage, while Path is passed alongside.
            var bitmap = ChangePic.ImageSourceToBitmap(Img.Source);
            var bitmapImage = ChangePic.BitmapToBitmapImage(bitmap);
            win.Img_Cut.ImageSource = bitmapImage;
            win.ShowDialog();
            this.IsMaskVisible = false;
        }

        private async void BtSearch_Click(object sender, RoutedEventArgs e)
        {
            if (Img.Source == null)
            {
                Public_Class.MessageBoxShow("请上传图片！！！", false);
                return;
            }
            // 图像识别（自动分卡和自定义分卡）
            this.Hide();
            foreach (TabItem control_item in MainWindow.Instance.TabControl.Items)
            {
                if (control_item.Header.ToString() == "商标识别")
                {
                    // Defaults that are overwritten on the UI thread inside the task; showTip is
                    // read only after the awaited continuation has run.
                    bool mainImg = true;
                    bool showTip = false;
                    // A fresh SBSB_Edit replaces the tab's content on every search; its
                    // DataContext is set in the continuation.
                    SBSB_Edit control = new SBSB_Edit();
                    control_item.Content = control;
                    Public_Class.MaskOpen();
                    var handler = PendingBox.Show("商标图样上传中，请稍候...", "", false, Application.Current.MainWindow);
                    string Img_GetCon = "";
                    // Task
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        var imgList = new Dictionary<MemoryStream, int>();
                        // Tab1, Img and ImgListPanel belong to the UI thread, so the selection and
                        // JPEG encoding happen through Dispatcher.Invoke; the uploads below stay
                        // on the pool thread.
                        Dispatcher.Invoke(() =>
                        {
                            // Headers are compared with spaces removed, so "自 动" also counts as
                            // the automatic tab.
                            mainImg = (Tab1.SelectedItem as TabItem).Header.ToString().Replace(" ", "") == "自动";
                            if (mainImg)
                            {
                                var ms = new MemoryStream();
                                var encoder = new JpegBitmapEncoder();
                                encoder.Frames.Add(BitmapFrame.Create(Img.Source as BitmapSource));
                                encoder.Save(ms);
                                // Key value 0 marks the whole image, which is uploaded with
                                // "uploadFile" and supplies a new SrcImgID.
                                imgList.Add(ms, 0);
                            }
                            else
                            {
                                // Numbering starts at 1 so that card images never collide with the
                                // 0 used for the whole image.
                                int cardNo = 1;
                                List<string> selectIDs = new List<string>();
                                foreach (var grid in ImgListPanel.Children)
                                {
                                    Grid g = grid as Grid;
                                    // Each card grid and its checkbox share a suffix, so the
                                    // checkbox name is made by swapping the prefix.
                                    CheckBox cbx = g.FindName(g.Name.Replace("ImgGrid", "ImgCbx")) as CheckBox;
                                    if (cbx.IsChecked == true) 
                                    {
                                        // Names with "_" come from service cards, which are only
                                        // referenced by id. For example, checked ImgGrid_12,
                                        // ImgGrid0 and ImgGrid_15 give AutoCardIDs "12;15", and
                                        // ImgGrid0 is uploaded as card 1.
                                        if (g.Name.Contains("_"))
                                        {
                                            selectIDs.Add(g.Name.Replace("ImgGrid_", ""));
                                        }
                                        else 
                                        {
                                            var ms = new MemoryStream();
                                            var encoder = new JpegBitmapEncoder();
                                            encoder.Frames.Add(BitmapFrame.Create((cbx.Content as Image).Source as BitmapSource));
                                            encoder.Save(ms);
                                            imgList.Add(ms, cardNo);
                                            cardNo++;
                                        }
                                    }
                                }
                                Parameter.AutoCardIDs = string.Join(";", selectIDs);    // 自动分卡选择的ID
                            }
                        });
                        // Every stream is written in turn to the same temp.jpg in the working
                        // directory, which is overwritten for each item and deleted after the
                        // loop.
                        var path = Directory.GetCurrentDirectory() + "\\temp.jpg";
                        List<string> list_CustomCardImgeName = new List<string>();
                        foreach (var item in imgList)
                        {
                            using (var bitmap = new System.Drawing.Bitmap(item.Key)) bitmap.Save(path);
                            // In custom mode there is no key 0, so card uploads use the
                            // User.SrcImgID that was set when the custom-card tab uploaded the
                            // image.
                            string uploadReply = item.Value == 0 ? QueryAPI.ImgUpLoadForm("uploadFile", path, "temp.jpg", "", -1) : QueryAPI.ImgUpLoadForm("uploadCardImg", path, "temp.jpg", User.SrcImgID, item.Value);
                            var qr_img = JObject.Parse(uploadReply);
                            AutoUpgradeProgram.GeneralMethod.LogHelper.Info($"[ImgID_{item.Value}]\r\n" + qr_img);
                            if (item.Value == 0)
                            {
                                User.SrcImgID = qr_img["SrcImgID"].ToString();
                            }
                            else
                            {
                                list_CustomCardImgeName.Add(qr_img["SrcImgID"].ToString());
                            }
                        }
                        if (File.Exists(path)) File.Delete(path);
                        // 保存自定义分卡生成的图像ID
                        Parameter.CustomCardImgeNames = string.Join(";", list_CustomCardImgeName);
                        // 生成的自动/自定义分卡上传
                        if (!mainImg)
                        {
                            // The service ids and the new custom ids are confirmed together
                            // against the source image before its content is requested.
                            QueryAPI.ImgCard_Confirm(User.SrcImgID, Parameter.AutoCardIDs, Parameter.CustomCardImgeNames, true);
                        }

                        // The second argument is 1 for the whole image and 0 for cards.
                        Img_GetCon = QueryAPI.Img_GetContent(User.SrcImgID, mainImg ? 1 : 0, 1, "");
                    }).ContinueWith(task =>
                    {
                        // A failed upload or request leaves the page without the previous image's
                        // words and codes.
                        if (task.Exception != null)
                        {
                            // Returning here also skips the view-model setup below, so the new
                            // SBSB_Edit gets no DataContext and showTip stays false.
                            Public_Class.MessageBoxShow_Dispatcher("操作失败！", false);
                            return;
                        }
                        bool success = false;
                        // An empty reply skips parsing, but the page is still filled from whatever
                        // values Parameter already holds.
                        if (!string.IsNullOrWhiteSpace(Img_GetCon))
                        {
                            try
                            {
                                var reply = JObject.Parse(Img_GetCon);
                                AutoUpgradeProgram.GeneralMethod.LogHelper.Info(reply.ToString());
                                if (reply["status"].ToString() == "1")
                                {
                                    success = true;
                                    var data = JObject.Parse(reply["data"].ToString());
                                    // Keywords are replaced only for the whole image; in custom
                                    // mode cn and en keep the values parsed on the tab switch.
                                    if (mainImg)
                                    {
                                        Parameter.cn = !data["keyWordCn"].ToString().IsNullOrEmpty() ? data["keyWordCn"].ToString() : "";
                                        Parameter.en = !data["keyWordEn"].ToString().IsNullOrEmpty() ? data["keyWordEn"].ToString() : "";
                                    }
                                    Parameter.imgData = !data["imgData"].ToString().IsNullOrEmpty() ? data["imgData"].ToString() : "";
                                }
                                else
                                {
                                    // Any status other than "1" is converted to an int and turned
                                    // into a message by dataStatus_2.
                                    Public_Class.MessageBoxShow_Dispatcher(Public_Class.dataStatus_2(Convert.ToInt32(reply["status"])), false);
                                }
                            }
                            catch
                            {
                                // Covers unparsable JSON, a missing key and a non-numeric status
                                // alike.
                                Public_Class.MessageBoxShow_Dispatcher("操作失败！", false);
                            }
                        }
                        // The view model and control are touched on the UI thread. Img.Source is
                        // shared as the search image.
                        Dispatcher.Invoke(() =>
                        {
                            // An existing shared view model is updated in place; otherwise one is
                            // built from imgData.
                            if (SBSB_ViewModel.Instance != null)
                            {
                                SBSB_ViewModel.Instance.SearchImg = Img.Source;
                                SBSB_ViewModel.Instance.CnWord = Parameter.cn;
                                SBSB_ViewModel.Instance.EnWord = Parameter.en;
                                SBSB_ViewModel.Instance.InitImgBasic(Parameter.imgData);
                                control.DataContext = SBSB_ViewModel.Instance;
                            }
                            else
                            {
                                control.DataContext = new SBSB_ViewModel(Parameter.imgData)
                                {
                                    SearchImg = Img.Source,
                                    CnWord = Parameter.cn,
                                    EnWord = Parameter.en
                                };
                            }
                            // The warning is shown only when the service answered status 1 but
                            // found no figurative element codes (none, or an empty array).
                            showTip = success && Parameter.imgData.Replace("[]", "").IsNullOrEmpty();      // 判断是否显示警告提示信息
                        });
                    });
                    // The continuation is awaited, so by here showTip has been set on the UI
                    // thread.
                    handler.Close();
                    // The tip is shown only after the pending box has closed.
                    if (showTip) Public_Class.MessageBoxShow("检测到的图形要素为空，若存在图形要素，请手动录入！", true);
                    Public_Class.MaskClose();
                    break;
                }
            }
        }

        private async void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs only when the custom-card tab is selected and an image that hasn't been
            // uploaded yet is shown.
            if ((Tab1.SelectedItem as TabItem).Header.ToString().Replace(" ", "") == "自定义分卡图" && ImgChange && Img.Source != null)
            {
                // 商标图样数据上传
                string temppath = Directory.GetCurrentDirectory() + "\\temp.jpg";
                // The image is encoded on the UI thread before the task starts, because Img.Source
                // can't be read from the pool thread.
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(Img.Source as BitmapSource));
                using (var fileStream = new FileStream(temppath, FileMode.Create))
                {
                    encoder.Save(fileStream);
                }
                Instance.IsMaskVisible = true;
                var handler = PendingBox.Show("上传图样解析中，请稍候...", "", false, Application.Current.MainWindow);
                string Img_GetCon = "";
                await System.Threading.Tasks.Task.Run(() =>
                {
                    string uploadReply = QueryAPI.ImgUpLoadForm("uploadFile", temppath, "temp.jpg", "", -1);
                    var qr_img = JObject.Parse(uploadReply);
                    AutoUpgradeProgram.GeneralMethod.LogHelper.Info("[ImgID]\r\n" + qr_img);
                    // This SrcImgID is the one that later card uploads and ImgCard_Confirm in
                    // BtSearch_Click attach to.
                    User.SrcImgID = qr_img["SrcImgID"].ToString();
                    Img_GetCon = QueryAPI.Img_GetContent(User.SrcImgID, 1, 0, "");
                    if (File.Exists(temppath)) File.Delete(temppath);
                }).ContinueWith(task =>
                {
                    // Cleared once the upload went through, even when parsing fails, so the same
                    // image is not re-uploaded on every tab switch; a failed upload is tried again.
                    ImgChange = task.Exception != null;  // 更新成功后不再做其他变更
                    // On failure cardImage is emptied, so the list below is rebuilt with no cards.
                    if (ImgChange)
                    {
                        Parameter.cardImage = "";
                        Public_Class.MessageBoxShow_Dispatcher("操作失败！", false);
                    }
                    if (!string.IsNullOrWhiteSpace(Img_GetCon))
                    {
                        try
                        {
                            var reply = JObject.Parse(Img_GetCon);
                            AutoUpgradeProgram.GeneralMethod.LogHelper.Info(reply.ToString());
                            if (reply["status"].ToString() == "1")
                            {
                                var data = JObject.Parse(reply["data"].ToString());
                                Parameter.cn = !data["keyWordCn"].ToString().IsNullOrEmpty() ? data["keyWordCn"].ToString() : "";
                                Parameter.en = !data["keyWordEn"].ToString().IsNullOrEmpty() ? data["keyWordEn"].ToString() : "";
                                // cardImage holds a JSON array whose entries carry "address" and
                                // "id".
                                Parameter.cardImage = !data["cardImage"].ToString().IsNullOrEmpty() ? data["cardImage"].ToString() : "";
                            }
                            else
                            {
                                Public_Class.MessageBoxShow_Dispatcher(Public_Class.dataStatus_2(Convert.ToInt32(reply["status"])), false);
                            }
                        }
                        catch
                        {
                            Public_Class.MessageBoxShow_Dispatcher("操作失败！", false);
                        }
                    }
                    Dispatcher.Invoke(() =>
                    {
                        Instance.IsMaskVisible = false;
                        // Removes names from the previous list: suffixes "_6" to "_1" and 0 to
                        // GridCount-1. For example, GridCount 2 gives _6,_5,_4,_3,_2,_1,0,1.
                        for (int i = -6; i < GridCount; i++)
                        {
                            var suffix = i < 0 ? "_" + (-i).ToString() : i.ToString();
                            var element = Instance.ImgListPanel.FindName("ImgGrid" + suffix);
                            if (element is Grid) Instance.ImgListPanel.UnregisterName("ImgGrid" + suffix);
                            var element2 = Instance.ImgListPanel.FindName("ImgCbx" + suffix);
                            if (element2 is CheckBox) Instance.ImgListPanel.UnregisterName("ImgCbx" + suffix);
                        }
                        // Locally added cards number from 0 again after the rebuild.
                        GridCount = 0;
                        ImgListPanel.Children.Clear();
                        if (!Parameter.cardImage.IsNullOrEmpty())
                        {
                            var qr_data = JArray.Parse(Parameter.cardImage.ToString());
                            foreach (var item in qr_data)
                            {
                                // Service cards are loaded from their address and named "_id";
                                // they don't advance GridCount.
                                AutoAddControl(item["address"].ToString(), IdxDefault: item["id"].ToString());
                            }
                        }
                        handler.Close();
                    });
                });
            }
        }

        private void AddNewCard_Click(object sender, RoutedEventArgs e)
        {
            // The limit counts all grids in the panel, service and local together, so a fourth
            // card is still allowed.
            if (ImgListPanel.Children.Count < 4)
            {
                this.IsMaskVisible = true;
                var win = new CutPic(2, null, Img.Source);
                win.ShowDialog();
                this.IsMaskVisible = false;
            }
            else
            {
                Public_Class.MessageBoxShow("最多只能生成4个分卡图！！！", false);
            }
        }

        private static void DeleteCard_Click(object sender, RoutedEventArgs e)
        {
            // The button's suffix matches its grid's, so the grid name is made by swapping the
            // prefix.
            var gridName = (sender as Button).Name.Replace("DeleteBtn", "ImgGrid");
            var grid = Instance.ImgListPanel.FindName(gridName) as Grid;
            if (grid != null)
            {
                Instance.ImgListPanel.Children.Remove(grid);
                // Both names are dropped so that the same suffix can be registered again later.
                Instance.ImgListPanel.UnregisterName(gridName);
                Instance.ImgListPanel.UnregisterName(gridName.Replace("ImgGrid", "ImgCbx"));
            }
        }

        private void WindowX_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled and the window hidden, so Instance and its card list stay in
            // place for reuse.
            e.Cancel = true;
            this.Hide();
            Public_Class.MaskClose();
        }

        /// <summary>
        /// Adds one selectable card to ImgListPanel. A non-blank imgPath wins over bmpSource. A
        /// blank IdxDefault gives a numeric suffix from GridCount (e.g. "2"); otherwise the suffix
        /// is "_" plus the id (e.g. "_5").
        /// </summary>
        public static void AutoAddControl(string imgPath = null, BitmapSource bmpSource = null, string IdxDefault = "")
        {
            var imgIdx = string.IsNullOrWhiteSpace(IdxDefault) ? GridCount.ToString() : "_" + IdxDefault;
            var grid = new Grid()
            {
                Margin = new Thickness(40, 10, 0, 0),
                Name = "ImgGrid" + imgIdx
            };

            var deletebtn = new Button()
            {
                Style = Instance.FindResource("DeleteBtn") as Style,
                Name = "DeleteBtn" + imgIdx
            };
            deletebtn.Click += DeleteCard_Click;
            // The checkbox is added after the button and would cover it; the Z-index keeps the
            // delete button on top.
            Panel.SetZIndex(deletebtn, 1);

            // Cards start checked, so each new card is included in a search unless the user
            // unchecks it.
            var cbx = new CheckBox()
            {
                Name = "ImgCbx" + imgIdx,
                Style = Instance.FindResource("imgCheckBox") as Style,
                IsChecked = true,
                Content = new Image()
                {
                    Width = 320,
                    Height = 220,
                    Source = string.IsNullOrWhiteSpace(imgPath) ? bmpSource : new BitmapImage(new Uri(imgPath)),
                    Stretch = Stretch.Uniform
                }
            };
            grid.Children.Add(deletebtn);
            grid.Children.Add(cbx);
            Instance.ImgListPanel.Children.Add(grid);

            // Any earlier registration of the same names is removed first, because
            // NameScope.RegisterName throws on a duplicate name.
            var element = Instance.ImgListPanel.FindName("ImgGrid" + imgIdx) as Grid;
            if (element != null) Instance.ImgListPanel.UnregisterName("ImgGrid" + imgIdx);
            var element2 = Instance.ImgListPanel.FindName("ImgCbx" + imgIdx) as CheckBox;
            if (element2 != null) Instance.ImgListPanel.UnregisterName("ImgCbx" + imgIdx);

            // Registration lets FindName locate the card in BtSearch_Click and DeleteCard_Click.
            Instance.ImgListPanel.RegisterName("ImgCbx" + imgIdx, cbx);
            Instance.ImgListPanel.RegisterName("ImgGrid" + imgIdx, grid);
            if (string.IsNullOrWhiteSpace(IdxDefault))
            {
                // Only locally added cards consume a numeric suffix.
                GridCount++;
            }
        }
    }
}
