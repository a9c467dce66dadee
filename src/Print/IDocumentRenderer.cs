/*
 * Contract for filling a loaded FlowDocument template with data when printing.
 */
using System.Windows.Documents;

namespace NordaRo.Print
{
    /// <summary>
    /// 打印模板的数据渲染器：把数据填入加载好的流文档
    /// </summary>
    public interface IDocumentRenderer
    {
        void Render(FlowDocument doc, object data);
    }
}
