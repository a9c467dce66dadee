/*
 * Holds the state of an image-search form: a query image, Chinese and English words, 45 class
 * codes, and a list of image categories whose checked codes are mirrored in a semicolon-separated
 * string. Checkbox changes run ImgTypeCbxCommand, which rebuilds ImgBasic from the checked
 * categories. Assigning ImgBasic normalises it and updates the check marks to match, so the list
 * and the text stay in step in both directions. The most recently constructed instance is kept in
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NordaRo.ViewModel
{
    public class SBSB_ViewModel : ViewModelBase
    {
        public static SBSB_ViewModel Instance { get; set; }
        private ImageSource searchimg;
        private string cnword;
        private string enword;
        private bool isQueryPy;
        private string imgBasic;
        private List<ImageCode_Model> imgDataList;
        private List<MarkClass_Model> markclasslist;
       
        /// <summary>
        /// Leaves the class list, the category list and imgBasic null; only the other constructor
        /// fills them.
        /// </summary>
        public SBSB_ViewModel()
        {
            Instance = this;
            ImgTypeCbxCommand = new RelayCommand(ImgTypeCbx, false);
        }

        public SBSB_ViewModel(string imageBasics)
        {
            Instance = this;
            MarkClassList = new List<MarkClass_Model>();
            // Adds the codes 01 to 45, padded to two digits so that 7 becomes 07.
            for (int i = 1; i < 46; i++)
            {
                MarkClassList.Add(new Models.MarkClass_Model() { TestCaseInfo = i.ToString().PadLeft(2, '0') });
            }
            InitImgBasic(imageBasics);
            ImgTypeCbxCommand = new RelayCommand(ImgTypeCbx, false);
        }

        public ImageSource SearchImg
        {
            get { return searchimg; }
            set
            {
                searchimg = value;
                RaisePropertyChanged("SearchImg");
            }
        }

        public string CnWord
        {
            get { return cnword; }
            set
            {
                cnword = value;
                // Setting CnWord switches pinyin matching on exactly when there is a Chinese word.
                isQueryPy = !string.IsNullOrWhiteSpace(value);
                RaisePropertyChanged("CnWord");
                RaisePropertyChanged("IsQueryPy");
            }
        }

        public string EnWord
        {
            get { return enword; }
            set
            {
                enword = value;
                RaisePropertyChanged("EnWord");
            }
        }

        public bool IsQueryPy
        {
            get { return isQueryPy; }
            set
            {
                isQueryPy = value;
                RaisePropertyChanged("IsQueryPy");
            }
        }

        public string ImgBasic
        {
            get { return imgBasic; }
            set
            {
                // Turns full-width semicolons into ASCII ones, trims separators from both ends and
                // removes spaces; for example, A；B; becomes A;B.
                imgBasic = value.Replace("；", ";").Trim(';').Replace(" ", "");

                if (imgDataList != null && imgDataList.Count() > 0)
                {
                    // An empty value becomes an array with one null entry, which matches no
                    // category, so every box ends up unchecked.
                    var chooseArray = string.IsNullOrWhiteSpace(imgBasic) ? new string[1] : imgBasic.Split(';');
                    // The check marks are rewritten only when at least one category disagrees with
                    // the text, so the round trip from ImgTypeCbx changes nothing.
                    if (imgDataList.Where(v => (chooseArray.Contains(v.ImgType) && !v.IsChecked) || (!chooseArray.Contains(v.ImgType) && v.IsChecked)).Count() > 0)
                    {
                        string[] intersect = null;
                        if (!string.IsNullOrWhiteSpace(imgBasic.Replace(";", "")))
                        {
                            // Only non-empty codes that name a known category are kept; unknown
                            // codes stay in the text but tick nothing.
                            intersect = chooseArray.Where(v => !string.IsNullOrWhiteSpace(v) && (v.Length > 0)).Intersect(imgDataList.Select(v => (v.ImgType))).ToArray();
                        }
                        for (int i = 0; i < imgDataList.Count(); i++)
                        {
                            // Each category ends up checked exactly when its code is in the
                            // intersection, and is only assigned when its state differs.
                            if (intersect == null || intersect.Count() == 0 || !intersect.Contains(imgDataList[i].ImgType))
                            {
                                if (imgDataList[i].IsChecked) imgDataList[i].IsChecked = false;
                            }
                            else
                            {
                                if (!imgDataList[i].IsChecked) imgDataList[i].IsChecked = true;
                            }
                        }
                    }
                }

                RaisePropertyChanged("ImgBasic");
            }
        }

        public List<ImageCode_Model> ImgDataList
        {
            get { return imgDataList; }
            set
            {
                imgDataList = value;
                RaisePropertyChanged("ImgDataList");
            }
        }

        public List<MarkClass_Model> MarkClassList
        {
            get
            {
                return markclasslist;
            }
            set
            {
                markclasslist = value;
                this.RaisePropertyChanged("MarkClassList");
            }
        }

        public RelayCommand<string> MarkClassCbxCommand
        {
            get
            {

                // Each read returns a new command. It unchecks every class whose code differs from
                // the one passed in and leaves the matching entry as it is, so afterwards only
                // that class can still be checked.
                return new RelayCommand<string>((classCode) =>
                {
                    foreach (var v in markclasslist)
                    {
                        if (v.TestCaseInfo != classCode)
                        {
                            v.IsChecked = false;
                        }
                    }
                });
            }
        }

        public RelayCommand ImgTypeCbxCommand { get; set; }

        private void ImgTypeCbx()
        {
            // Checked codes come first, followed by codes from the current text that are not
            // category codes, so typed unknown codes survive; Union drops duplicates. Example:
            // with categories A, B and C, only A checked and the text A;B;X, the result is A;X.
            // With an empty text, the split yields one empty entry, the result ends in a
            // separator, and the ImgBasic setter trims it.
            ImgBasic = string.Join(";", imgDataList.Where(v => v.IsChecked).Select(v => v.ImgType).Union(imgBasic.Split(';').Except(imgDataList.Select(x => x.ImgType))));
        }


        /// <summary>
        /// Replaces the category list with one entry per element of the JSON array, numbered from
        /// 1; a null or blank argument gives an empty list.
        /// </summary>
        public void InitImgBasic(string imageBasics)
        {
            imgDataList = new List<ImageCode_Model>();
            if (!string.IsNullOrWhiteSpace(imageBasics))
            {
                JArray imgBasicJarry = JArray.Parse(imageBasics);
                if (imgBasicJarry.Count > 0)
                {
                    var indexNo = 1;
                    foreach (var v in imgBasicJarry)
                    {
                        // Index takes the counter before the increment and IsChecked reads it
                        // after, so elements 1 to 3 see 2, 3 and 4 and start checked, while the
                        // fourth sees 5 and does not.
                        imgDataList.Add(new ImageCode_Model()
                        {
                            Index = indexNo++,
                            IsChecked = indexNo <= 4,
                            ImgType = v["imgType"].ToString(),
                            ImgTypeDes = v["imgTypeDes"].ToString(),
                            MarkImgList = ((JArray)JsonConvert.DeserializeObject(v["markImgList"].ToString())).ToObject<List<string>>().ToArray()
                        });
                    }
                }
            }
            // Assigns the field, not the property, so no normalisation, no synchronisation and
            // no change notification happen here. With no categories it is emptied, so the codes of
            // a previous image are not carried over.
            imgBasic = string.Join(";", ImgDataList.Where(v => v.IsChecked).Select(v => v.ImgType));
        }
    }
}
