/*
 * Gathers the window sizes, font sizes and menu check states that the main window binds to. Each
 * one is a property that raises a change notice on every set. No property holds logic or derives
 * from another, so values change only when outside code assigns them. The constructor publishes
 * itself through the static Instance, so other code can reach this object without getting a
 * reference from the view.
 */
using GalaSoft.MvvmLight;
using NordaRo.Models;


namespace NordaRo.ViewModel
{
    public class MainWindow_ViewModel : ViewModelBase
    {
        /// <summary>
        /// Each construction overwrites this, so it points to the last instance built. It stays
        /// null until the first one is built.
        /// </summary>
        public static MainWindow_ViewModel Instance { get; set; }

        public MainWindow_ViewModel()
        {
            // Set before any property is assigned, so code reached through Instance sees zero
            // sizes and false flags until something writes them.
            Instance = this;
        }

        /// <summary>
        /// Setters do not compare with the old value, so assigning the same number still raises
        /// PropertyChanged and makes bound layout update again.
        /// </summary>
        double windowWidth;

        public double WindowWidth
        {
            get { return windowWidth; }
            set { windowWidth = value; RaisePropertyChanged("WindowWidth"); }
        }

        double windowHeight;

        public double WindowHeight
        {
            get { return windowHeight; }
            set { windowHeight = value; RaisePropertyChanged("WindowHeight"); }
        }


        double logo_Border;

        public double Logo_Border
        {
            get { return logo_Border; }
            set { logo_Border = value; RaisePropertyChanged("Logo_Border"); }
        }

        double logo_Height;

        public double Logo_Height
        {
            get { return logo_Height; }
            set { logo_Height = value; RaisePropertyChanged("Logo_Height"); }
        }

        double logo_FontSize;

        public double Logo_FontSize
        {
            get { return logo_FontSize; }
            set { logo_FontSize = value; RaisePropertyChanged("Logo_FontSize"); }
        }

        double treeView_ItemHeight;

        public double TreeView_ItemHeight
        {
            get { return treeView_ItemHeight; }
            set { treeView_ItemHeight = value; RaisePropertyChanged("TreeView_ItemHeight"); }
        }

        double treeViewItemIcon_Width;

        public double TreeViewItemIcon_Width
        {
            get { return treeViewItemIcon_Width; }
            set { treeViewItemIcon_Width = value; RaisePropertyChanged("TreeViewItemIcon_Width"); }
        }

        double treeViewItemInnerIcon_Width;

        public double TreeViewItemInnerIcon_Width
        {
            get { return treeViewItemInnerIcon_Width; }
            set { treeViewItemInnerIcon_Width = value; RaisePropertyChanged("TreeViewItemInnerIcon_Width"); }
        }

        double treeViewItemContent_FontSize;

        public double TreeViewItemContent_FontSize
        {
            get { return treeViewItemContent_FontSize; }
            set { treeViewItemContent_FontSize = value; RaisePropertyChanged("TreeViewItemContent_FontSize"); }
        }

        double treeViewItemInnerContent_FontSize;

        public double TreeViewItemInnerContent_FontSize
        {
            get { return treeViewItemInnerContent_FontSize; }
            set { treeViewItemInnerContent_FontSize = value; RaisePropertyChanged("TreeViewItemInnerContent_FontSize"); }
        }

        double toggleButton_FontSize;

        public double ToggleButton_FontSize
        {
            get { return toggleButton_FontSize; }
            set { toggleButton_FontSize = value; RaisePropertyChanged("ToggleButton_FontSize"); }
        }

        double image_Height;

        public double Image_Height
        {
            get { return image_Height; }
            set { image_Height = value; RaisePropertyChanged("Image_Height"); }
        }

        double image_Width;

        public double Image_Width
        {
            get { return image_Width; }
            set { image_Width = value; RaisePropertyChanged("Image_Width"); }
        }

        double tabControl_FontSize;

        public double TabControl_FontSize
        {
            get { return tabControl_FontSize; }
            set { tabControl_FontSize = value; RaisePropertyChanged("TabControl_FontSize"); }
        }

        double image_Margin;

        public double Image_Margin
        {
            get { return image_Margin; }
            set { image_Margin = value; RaisePropertyChanged("Image_Margin"); }
        }


        double companyContent;

        /// <summary>
        /// Like the sizes around it, this is a plain double that the view reads. It is not computed
        /// from any other property here.
        /// </summary>
        public double CompanyContent
        {
            get { return companyContent; }
            set { companyContent = value; RaisePropertyChanged("CompanyContent"); }
        }
        /// <summary>
        /// The check states below are stored independently. Nothing in this class makes them
        /// mutually exclusive, so setting one to true leaves the others as they were.
        /// </summary>
        bool sBSB_IsChecked;

        public bool SBSB_IsChecked
        {
            get
            {
                return sBSB_IsChecked;
            }
            set
            {
                sBSB_IsChecked = value;
                // The lambda form takes the property name from the expression itself, so a
                // compiler-driven rename keeps the notice in step with the property.
                RaisePropertyChanged(() => SBSB_IsChecked);

            }
        }

        bool sBCX_IsChecked;

        public bool SBCX_IsChecked
        {
            get
            {
                return sBCX_IsChecked;
            }
            set
            {
                sBCX_IsChecked = value;
                RaisePropertyChanged(() => SBCX_IsChecked);

            }
        }

        bool sBJC_IsChecked;
        public bool SBJC_IsChecked
        {
            get
            {
                return sBJC_IsChecked;
            }
            set
            {
                sBJC_IsChecked = value;
                // This property and SBJC_Report_IsChecked pass the name as a string. That raises
                // the same notice, but the string must be edited by hand if the property is
                // renamed, or bindings stop receiving updates.
                RaisePropertyChanged("SBJC_IsChecked");
            }
        }

        bool sBJC_Report_IsChecked;
        public bool SBJC_Report_IsChecked
        {
            get
            {
                return sBJC_Report_IsChecked;
            }
            set
            {
                sBJC_Report_IsChecked = value;
                RaisePropertyChanged("SBJC_Report_IsChecked");
            }
        }

        bool cXLS_IsChecked;

        public bool CXLS_IsChecked
        {
            get
            {
                return cXLS_IsChecked;
            }
            set
            {
                cXLS_IsChecked = value;
                RaisePropertyChanged(() => CXLS_IsChecked);

            }
        }

        bool registry_IsChecked;

        public bool Registry_IsChecked
        {
            get
            {
                return registry_IsChecked;
            }
            set
            {
                registry_IsChecked = value;
                RaisePropertyChanged(() => Registry_IsChecked);

            }
        }

        bool log_IsChecked;

        public bool Log_IsChecked
        {
            get
            {
                return log_IsChecked;
            }
            set
            {
                log_IsChecked = value;
                RaisePropertyChanged(() => Log_IsChecked);

            }
        }

        bool checkUpdate_IsChecked;

        public bool CheckUpdate_IsChecked
        {
            get
            {
                return checkUpdate_IsChecked;
            }
            set
            {
                checkUpdate_IsChecked = value;
                RaisePropertyChanged(() => CheckUpdate_IsChecked);

            }
        }
        /// <summary>
        /// Setting this only stores and announces the value. No code in this class reacts to it.
        /// </summary>
        bool logOut_IsChecked;
        public bool LogOut_IsChecked
        {
            get
            {
                return logOut_IsChecked;
            }
            set
            {
                logOut_IsChecked = value;
                RaisePropertyChanged(() => LogOut_IsChecked);

            }
        }
    }
}
