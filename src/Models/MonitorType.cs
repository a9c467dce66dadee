using GalaSoft.MvvmLight;
using NordaRo.ViewModel;

namespace NordaRo.Models
{
    /// <summary> 监测类型页面数据 </summary>
    public class MonitorType : ObservableObject
    {
        /// <summary> 监测全部的复选框 </summary>
        private bool isChecked;
        /// <summary> 监测全部的复选框 </summary>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
        /// <summary> 监测类型 </summary>
        private short typeNum;
        /// <summary> 监测类型 </summary>
        public short TypeNum
        {
            get => typeNum;
            set
            {
                typeNum = value;
                RaisePropertyChanged(() => TypeNum);
            }
        }
        /// <summary> 监测类型的显示文本 </summary>
        private string typeText;
        /// <summary> 监测类型的显示文本 </summary>
        public string TypeText
        {
            get => typeText;
            set
            {
                typeText = value;
                RaisePropertyChanged(() => TypeText);
            }
        }
    }
}
