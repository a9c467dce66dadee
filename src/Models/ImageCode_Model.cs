/*
 * Holds one selectable graphic-element entry for data binding: a checked state, a type code with
 * its description text, and an array of mark image strings. Every property except Index raises a
 * change notification through the MVVM Light base when it is set, so bound views follow edits.
 */
using GalaSoft.MvvmLight;
using NordaRo.ViewModel;

namespace NordaRo.Models
{
    /// <summary>构图要素dll图形模型</summary>
    public class ImageCode_Model : ViewModelBase
    {
        /// <summary>
        /// Index is a plain auto-property, so setting it after binding sends no notification and
        /// the view keeps the old value.
        /// </summary>
        public int Index { get; set; }

        private bool isChecked;
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        private string imgType;
        public string ImgType
        {
            get
            {
                return imgType;
            }
            set
            {
                imgType = value;
                RaisePropertyChanged("ImgType");
            }
        } 
        
        private string imgTypeDes;
        public string ImgTypeDes
        {
            get
            {
                return imgTypeDes;
            }
            set
            {
                imgTypeDes = value;
                RaisePropertyChanged("ImgTypeDes");
            }
        }

        private string[] markImgList;
        public string[] MarkImgList
        {
            get => markImgList;
            set
            {
                markImgList = value;
                RaisePropertyChanged("MarkImgList");
            }
        }
    }
}
