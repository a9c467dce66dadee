/*
 * Code-behind for a Panuon WindowX window; its constructor only loads its XAML content through
 * InitializeComponent.
 */
using Panuon.UI.Silver;

namespace NordaRo.PageUIForQueryResultEdit
{
    /// <summary>
    /// SBDA_AttachedPage.xaml 的交互逻辑
    /// </summary>
    public partial class SBDA_AttachedPage : WindowX
    {
        public SBDA_AttachedPage()
        {
            InitializeComponent();
        }
    }
}
