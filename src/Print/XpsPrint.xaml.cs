using System.Windows;
using System.IO.Packaging;
using System.Windows.Xps;
using Panuon.UI.Silver;

namespace NordaRo.Print
{
    /// <summary>
    /// XpsPrint.xaml 的交互逻辑
    /// </summary>
    public partial class XpsPrint : WindowX
    {

    }
}
