using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace NordaRo.Models
{
    /// <summary>
    /// 商标公告数据模型
    /// </summary>
    public class TrademarkAnnoModel
    {
        /// <summary>
        /// 商标注册号（商标公告号）
        /// </summary>
        public string MarkNo { get; set; }

        /// <summary>
        /// 商标类别
        /// </summary>
        public string MarkClass { get; set; }

        /// <summary>
        /// 公告信息集合
        /// </summary>
        public ObservableCollection<BulletinInfo> BulletinInfoList { get; set; }

    }

    /// <summary>
    /// 公告信息模型
    /// </summary>
    public class BulletinInfo : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// Backing field for BulImage; the image is held separately from the BulletinImage path, so
        /// setting the path alone never refreshes a bound image.
        /// </summary>
        private BitmapImage bulImage;
        private bool isSelected;

        /// <summary>
        /// 公告信息ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 公告期号
        /// </summary>
        public int IssueNo { get; set; }

        /// <summary>
        /// 公告页码
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// 公告名称
        /// </summary>
        public string PublishName { get; set; }

        /// <summary>
        /// 公告出版时间
        /// </summary>
        public string PublishDate { get; set; }

        /// <summary>
        /// 公告图片路径
        /// </summary>
        public string BulletinImage { get; set; }

        /// <summary>
        /// 公告图片
        /// </summary>
        public BitmapImage BulImage
        {
            // Setters raise change notification unconditionally, even when the new value equals
            // the old one, so bindings refresh on every assignment.
            get { return bulImage; }
            set
            {
                bulImage = value;
                RaisePropertyChanged("BulImage");
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            // IsSelected is the only bulletin field besides BulImage that notifies; the other
            // properties are read once when the item is bound.
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

    }
}
