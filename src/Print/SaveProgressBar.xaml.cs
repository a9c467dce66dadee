/*
 * Progress window that keeps its most recently constructed instance in a static property, which
 * the report renderer creates on demand, resets, shows and hides.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using NordaRo.Class;
using NordaRo.ViewModel;

namespace NordaRo.Print
{
    /// <summary>
    /// SaveProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class SaveProgressBar : Panuon.UI.Silver.WindowX
    {
        public static SaveProgressBar Instance { get; set; }
        public SaveProgressBar()
        {
            InitializeComponent();
            Instance = this;
        }
    }
}
