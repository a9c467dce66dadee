/*
 * Fetches the published notices for one trademark, identified by its registration number and
 * class, and shows the image of the selected notice. The constructor queries the notice service on
 * the calling thread and fills MarkCodeGG.BulletinInfoList with the first entry selected. It then
 * starts LoadImg, which is also bound to IsSelectImageUpdateCmd so every selection change reloads.
 * Images are downloaded on a background task, frozen for use on the UI thread and stored on their
 * BulletinInfo, so a notice that already has an image is not downloaded again.
 */
using AutoUpgradeProgram;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.Models;
using Newtonsoft.Json.Linq;
using Panuon.UI.Silver;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using AutoUpgradeProgram.GeneralMethod;
using static NordaRo.Class.ChangePic;
using static NordaRo.Class.Interface;

namespace NordaRo.ViewModel
{
    class SBGG_ViewModel : ViewModelBase
    {
        public static SBGG_ViewModel Instance { get; set; }
        public TrademarkAnnoModel MarkCodeGG { get; set; }

        public BulletinInfo isSelectGG;
        public BulletinInfo IsSelectGG
        {
            get => isSelectGG;
            set { isSelectGG = value; RaisePropertyChanged(nameof(IsSelectGG)); }
        }
        /// <summary>
        /// 图片更新，加载图片
        /// </summary>
        public RelayCommand IsSelectImageUpdateCmd { get; set; }
        /// <summary>
        /// Runs only when there is at least one notice. A busy box and the page mask stay visible
        /// for the whole load and are removed whether the download succeeds or fails.
        /// </summary>
        private async void LoadImg()
        {
            if (MarkCodeGG != null && MarkCodeGG.BulletinInfoList != null && MarkCodeGG.BulletinInfoList.Count() > 0)
            {
                string imgUrl;
                int idx;
                // Prefers the first selected notice. With none selected it falls back to the first
                // notice and shows 1, which matches the ID InitGG gives that entry.
                if (MarkCodeGG.BulletinInfoList.Count(v => v.IsSelected) > 0)
                {
                    IsSelectGG = MarkCodeGG.BulletinInfoList.First(v => v.IsSelected);
                    imgUrl = IsSelectGG.BulletinImage;
                    idx = IsSelectGG.ID;
                }
                else
                {
                    IsSelectGG = MarkCodeGG.BulletinInfoList.First();
                    idx = 1;
                    imgUrl = MarkCodeGG.BulletinInfoList.First().BulletinImage;
                }
                var handler = PendingBox.Show(string.Format("图 {0} 加载中...", idx), "", false);
                if (PageUIForQueryResultEdit.SBGG.Instance != null)
                    PageUIForQueryResultEdit.SBGG.Instance.IsMaskVisible = true;
                bool loaded = true;
                try
                {
                    await System.Threading.Tasks.Task.Run(() =>
                    {

                        // Skips the download when this notice already holds an image.
                        if (IsSelectGG.BulImage == null)
                        {
                            var imageBytes = GetImageFromResponse(imgUrl, null);
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(imageBytes);
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            // OnLoad reads the whole stream during EndInit, and Freeze lets a
                            // bitmap created on this worker thread be used by the UI thread.
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = ms;
                            bitmap.EndInit();
                            bitmap.Freeze();
                            IsSelectGG.BulImage = bitmap;
                        }
                    });
                }
                catch
                {
                    // The page stays unloaded, so selecting the notice again retries it.
                    loaded = false;
                }
                handler.Close();
                if (PageUIForQueryResultEdit.SBGG.Instance != null)
                    PageUIForQueryResultEdit.SBGG.Instance.IsMaskVisible = false;
                if (!loaded) WPF_GF.Public_Class.MessageBoxShow("公告图片加载失败！", false);
                RaisePropertyChanged("LoadImg");
            }
        }

        public SBGG_ViewModel(string MarkNo, string MarkClass)
        {
            Instance = this;
            InitGG(MarkNo, MarkClass);
            LoadImg();

            IsSelectImageUpdateCmd = new RelayCommand(LoadImg);//加载图片
        }
        private void InitGG(string MarkNo, string MarkClass)
        {
            MarkCodeGG = new TrademarkAnnoModel
            {
                MarkNo = MarkNo,
                MarkClass = MarkClass,
                BulletinInfoList = new ObservableCollection<BulletinInfo>()
            };
            var url = WPF_GF.Public_Class.GetAppConfig("GGUrl") + "/gf/trademark/tm/getTmGGForMobile";
            // Both values are escaped so that characters such as & or spaces cannot break the
            // query string.
            var requestUrl = url + "?regNo=" + System.Uri.EscapeDataString(MarkNo) + "&classNo=" + System.Uri.EscapeDataString(MarkClass);
            // The request blocks the constructor until a reply arrives. A reply without a "data"
            // array makes the parsing below throw out of the constructor.
            var str = GetQuery(requestUrl);
            JObject jsonObj = JObject.Parse(str);
            LogHelper.Info(jsonObj.ToString());
            var jsonDatas = JArray.Parse(jsonObj["data"].ToString());
            if (jsonDatas.Count() > 0)
            {
                for (int j = 0; j < jsonDatas.Count(); j++)
                {

                    // IDs are 1-based in reply order, and only the first notice starts selected,
                    // which is the notice LoadImg picks right after this.
                    MarkCodeGG.BulletinInfoList.Add(new BulletinInfo()
                    {
                        ID = j + 1,
                        IssueNo = (int)jsonDatas[j]["ann_issue"],
                        PageNo = (int)jsonDatas[j]["page"],
                        PublishDate = jsonDatas[j]["ann_date"].ToString(),
                        PublishName = jsonDatas[j]["ann_type"].ToString(),
                        BulletinImage = jsonDatas[j]["ann_image_url"].ToString(),
                        IsSelected = j == 0
                    });
                }
            }
        }

    }
}
