/*
 * Turns row data into printable table rows and shows the result as a paginated, read-only preview.
 * XpsPrint loads a FlowDocument template by URI and sets the data as its DataContext. When given
 * an IDocumentRenderer, it lets the renderer append rows to the template's TableRowGroup named
 * RowsDetails, using a bordered-cell style from the template's resources. Once the dispatcher is
 * idle, LoadXps writes the filled flow document into an in-memory XPS package and hands its fixed
 * pages to DocViewer, and the PDF button can then print them to a PDF printer queue. Two renderers
 * report progress through the shared SaveProgressBar window while they fetch images: they reset it
 * to zero first and hide it at the end.
 */
using NordaRo.Class;
using NordaRo.Models;
using NordaRo.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using WPF_GF;

namespace NordaRo.Print
{
    #region 商标监测通告Table数据模板
    /// <summary>
    /// Holds a title and a list of rows. SCLC_Table_List has no setter and returns the public field
    /// below, so rows added through either name land in the same list.
    /// </summary>
    public class SCLC_Table_Print_Model
    {
        /// <summary>
        /// 标题 
        /// </summary>
        public string Title { set; get; }
        /// <summary>
        /// 申请/注册号列表
        /// </summary>
        public List<SCLC_Table_Model> SCLC_Table_List => sCLC_Table_Models;

        /// <summary>
        /// Created with the object, so the list starts empty rather than null; reassigning the
        /// field also changes what SCLC_Table_List returns.
        /// </summary>
        public List<SCLC_Table_Model> sCLC_Table_Models = new List<SCLC_Table_Model>();
    }

    /// <summary>
    /// One monitoring row: an integer Id plus five string columns, kept as text so dates appear
    /// exactly as supplied.
    /// </summary>
    public class SCLC_Table_Model
    {
        /// <summary>
        /// 监测申请/注册号 表的序号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        public string MarkNO_Items { set; get; }
        /// <summary>
        /// 商标名
        /// </summary>
        public string XiangMu { set; get; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public string LiuchengDate { set; get; }
        /// <summary>
        /// 公告日期
        /// </summary>
        public string StepName { set; get; }
        /// <summary>
        /// 领用日期
        /// </summary>
        public string Inference { set; get; }
    }
    #endregion


    #region 商标检测服务打印生成表格模板
    /// <summary>
    /// 将要显示的数据封装
    /// </summary>
    public class SBFW_Table_Print_Model
    {
        /// <summary>
        /// 标题名称
        /// </summary>
        public string Title { set; get; }
        /// <summary>
        /// 待打印的数据
        /// </summary>
        public List<SBFW_Table_Model> SBFW_Table_List => sBFW_Table_Models;

        /// <summary>
        /// Same pattern as the monitoring model: the list is created empty, and SBFW_Table_List
        /// reads this field directly.
        /// </summary>
        public List<SBFW_Table_Model> sBFW_Table_Models = new List<SBFW_Table_Model>();
    }

    /// <summary>
    /// One goods or service row: a sequence Id, the goods or service text, and its group text.
    /// </summary>
    public class SBFW_Table_Model
    {
        /// <summary>
        /// 监测申请/注册号 表的序号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 商品名称或服务项目
        /// </summary>
        public string GoodsName { set; get; }
        public string MarkGroup { get; set; }
    }
    #endregion


    #region 检测申请/注册号表格渲染器
    /// <summary>
    /// Renderer for query results. The data must be an IEnumerable&lt;QueryResult_Model&gt;, and
    /// each item becomes one bold row of text cells, with an image cell when images are exported.
    /// </summary>
    public class QueryResult_Table_DocumentRenderer : IDocumentRenderer
    {
        /// <summary>
        /// Runs synchronously: image fetches are awaited by blocking, and the bar is updated with
        /// Invoke on its dispatcher, so the method returns only after every row is built and the
        /// bar is hidden.
        /// </summary>
        public void Render(FlowDocument doc, object data)
        {
            // Template contract: the document must name a TableRowGroup RowsDetails and hold a
            // BorderedCell style. A missing group leaves null here, so the first Rows.Add throws;
            // a missing style only leaves cells unstyled.
            TableRowGroup tableRowGroup = doc.FindName("RowsDetails") as TableRowGroup;

            Style borderedCellStyle = doc.Resources["BorderedCell"] as Style;


            // Direct cast, so data of any other type throws InvalidCastException before the
            // progress bar appears.
            var queryResult = (IEnumerable<QueryResult_Model>)data;
            // When no bar instance exists, one is constructed; otherwise the existing bar is reset
            // to zero so a previous run's value does not show when it reappears.
            var bars = SaveProgressBar.Instance;
            if (bars == null)
                bars = new SaveProgressBar();
            else
                SaveProgressBar.Instance.pbar.Dispatcher.Invoke(
                                          System.Windows.Threading.DispatcherPriority.Background,
                                          new Action<System.Windows.DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue),
                                          System.Windows.Controls.Primitives.RangeBase.ValueProperty, 0.0);
            //保持显示在最上层
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Show is marshalled to the application's UI thread with a synchronous Invoke, so
                // the window is open before rows are built.
                SaveProgressBar.Instance.Show();
            });
            // Reset again after showing, which also covers the branch where the bar was just
            // constructed and was not reset above.
            SaveProgressBar.Instance.pbar.Dispatcher.Invoke(
                                       System.Windows.Threading.DispatcherPriority.Background,
                                       new Action<System.Windows.DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue),
                                       System.Windows.Controls.Primitives.RangeBase.ValueProperty, 0.0);
            // n is the 1-based row number printed in the first column, and also the numerator of
            // the progress fraction.
            int n = 1;
            // Count enumerates the sequence once before the loop enumerates it again. With zero
            // items the loop body never runs, so the division by count is never reached and the
            // bar is just shown and hidden.
            int count = queryResult.Count();
            double progress = 0;
            // Cell order is: number, class, mark number, display name, optional image, holder
            // name, application date, registration publication date and validity. The template's
            // header columns have to line up with this order.
            foreach (var item in queryResult)
            {
                var row1 = new TableRow();

                row1.FontWeight = System.Windows.FontWeights.Bold;
                var Paragraph = new Paragraph(new Run(n.ToString()));

                var cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.MarkClass.ToString()));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.MarkNo));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.MarkShowName));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                //是否导出图片
                if (QueryResult_ViewModel.Instance.ExportWithImg == true)
                {
                    // Only when ExportWithImg is true does the row get this extra cell, so rows
                    // have nine cells with images and eight without.
                    Image img = new Image();
                    // The fetch and decode run on a thread-pool thread, and GetResult blocks the
                    // rendering thread until they finish.
                    var results = Task.Run(() =>
                    {
                        //从本地或网址获取图片
                        var MarkImage = ChangePic.GetImageFromResponse(item.MarkImagePath);
                        if (MarkImage != null)
                        {
                            var ms = new MemoryStream(MarkImage);
                            var bmp = new BitmapImage();
                            bmp.BeginInit();
                            // OnLoad reads the whole stream during EndInit, so the bitmap no
                            // longer depends on the MemoryStream afterwards.
                            bmp.CacheOption = BitmapCacheOption.OnLoad;
                            bmp.StreamSource = ms;
                            bmp.EndInit();
                            // Freezing lets the bitmap be used from the thread that builds the
                            // document, not only from the pool thread that created it.
                            bmp.Freeze();
                            return bmp;
                        }
                        return null;
                    });
                    // A null result leaves the Image empty, but the cell is still added, so a row
                    // whose image could not be fetched keeps the same column layout.
                    img.Source = results.GetAwaiter().GetResult();

                    BlockUIContainer ins = new BlockUIContainer(img);
                    cell = new TableCell(ins);
                    cell.Style = borderedCellStyle;
                    row1.Cells.Add(cell);

                }
                //进度条
                progress = (double)n / count;
                // Progress is the fraction of rows done: with 4 items it goes 0.25, 0.5, 0.75,
                // 1.0. The cast to double avoids integer division, which would give 0 until the
                // last row.
                SaveProgressBar.Instance.pbar.Dispatcher.Invoke(
                                           System.Windows.Threading.DispatcherPriority.Background,
                                           new Action<System.Windows.DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue),
                                           System.Windows.Controls.Primitives.RangeBase.ValueProperty, progress);

                Paragraph = new Paragraph(new Run(item.HolderNameCn));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);
                Paragraph = new Paragraph(new Run(item.ApplicationDate));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.RegisterPublishDate));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.IsValid));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                // Rows are appended after any rows already in RowsDetails, so rows defined in the
                // template stay first.
                tableRowGroup.Rows.Add(row1);
                n++;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Hidden rather than closed, so the same instance can be reset and shown again by
                // the next render.
                SaveProgressBar.Instance.Hide();
            });
        }
    }
    #endregion


    #region 商标建档查询表格渲染器
    /// <summary>
    /// Renderer for the filing table. The data must be the print model, whose list items supply Id,
    /// goods name, group and class; each item becomes one bold four-cell row.
    /// </summary>
    public class SBDA_Table_DocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            TableRowGroup tableRowGroup = doc.FindName("RowsDetails") as TableRowGroup;
            Style borderedCellStyle = doc.Resources["BorderedCell"] as Style;

            // Unlike the query-result renderer, this one shows no progress and fetches nothing; it
            // only walks the list already in memory.
            var SBDA_Table_print = (SBDA_Table_Print_Model)data;
            var SBDA_Table_List = SBDA_Table_print.SBDA_Table_List;
            foreach (var item in SBDA_Table_List)
            {
                var row1 = new TableRow();
                row1.FontWeight = System.Windows.FontWeights.Bold;
                // The printed number is the item's own Id, not a running counter, so numbering
                // follows whatever the model assigned.
                var Paragraph = new Paragraph(new Run(item.Id.ToString()));
                var cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.GoodsName));
                // Only the goods column is set to left alignment; the other cells keep whatever
                // alignment the style or document gives them.
                Paragraph.TextAlignment = TextAlignment.Left;
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.MarkGroup));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.MarkClass.ToString()));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                tableRowGroup.Rows.Add(row1);
            }
        }
    }
    #endregion


    #region 商品服务项目渲染器 
    /// <summary>
    /// Renderer for goods and service items. The data must be exactly an
    /// ObservableCollection&lt;CommodityServiceModel&gt;, so a List or any other collection type
    /// fails the cast.
    /// </summary>
    public class SPFW_Table_DocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            TableRowGroup tableRowGroup = doc.FindName("RowsDetails") as TableRowGroup;
            Style borderedCellStyle = doc.Resources["BorderedCell"] as Style;
            var services = (System.Collections.ObjectModel.ObservableCollection<CommodityServiceModel>)data;
            foreach (var item in services)
            {
                var row1 = new TableRow();
                row1.FontWeight = System.Windows.FontWeights.Bold;
                var Paragraph = new Paragraph(new Run(item.ID.ToString()));
                var cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                // As in the filing renderer, the goods text is left-aligned while the ID and group
                // cells are not.
                Paragraph = new Paragraph(new Run(item.GoodsName));
                Paragraph.TextAlignment = TextAlignment.Left;
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.MarkGroup.ToString()));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);
                tableRowGroup.Rows.Add(row1);
            }
        }
    }
    #endregion


    #region 商标公告渲染器
    /// <summary>
    /// Renderer for trademark announcements. The data is one TrademarkAnnoModel, and each entry of
    /// its BulletinInfoList becomes a block of four single-cell rows.
    /// </summary>
    public class SBGG_Table_DocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            TableRowGroup tableRowGroup = doc.FindName("RowsDetails") as TableRowGroup;
            // This template uses its own cell style key, GG_Table_BorderedCell, instead of
            // BorderedCell.
            Style borderedCellStyle = doc.Resources["GG_Table_BorderedCell"] as Style;
            var sbgg_model = (TrademarkAnnoModel)data;
            var bars = SaveProgressBar.Instance;
            if (bars == null)
                bars = new SaveProgressBar();
            else
                SaveProgressBar.Instance.pbar.Dispatcher.Invoke(
                                          System.Windows.Threading.DispatcherPriority.Background,
                                          new Action<System.Windows.DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue),
                                          System.Windows.Controls.Primitives.RangeBase.ValueProperty, 0.0);
            //保持显示在最上层
            Application.Current.Dispatcher.Invoke(() =>
            {
                SaveProgressBar.Instance.Show();
            });
            SaveProgressBar.Instance.pbar.Dispatcher.Invoke(
                                       System.Windows.Threading.DispatcherPriority.Background,
                                       new Action<System.Windows.DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue),
                                       System.Windows.Controls.Primitives.RangeBase.ValueProperty, 0.0);
            int n = 1;
            // With an empty bulletin list the loop is skipped, and the bar is simply shown and
            // then hidden.
            int count = sbgg_model.BulletinInfoList.Count();
            double progress = 0;
            foreach (var item in sbgg_model.BulletinInfoList)
            {
                var row1 = new TableRow();
                // The heading comes from the model, not the item, so every block repeats the same
                // class and number; for example, class 25 and number 123 give 第25类 第123号.
                var paragraph1 = new Paragraph(new Run("第" + sbgg_model.MarkClass + "类 第" + sbgg_model.MarkNo + "号"));
                var cell1 = new TableCell(paragraph1) { Style = borderedCellStyle };
                row1.Cells.Add(cell1);
                var row2 = new TableRow();
                var paragraph2 = new Paragraph(new Run(item.PublishName.ToString()));
                var cell2 = new TableCell(paragraph2) { Style = borderedCellStyle };
                row2.Cells.Add(cell2);
                var row3 = new TableRow();
                var paragraph3 = new Paragraph(new Run("出版日期：" + item.PublishDate.ToString()));
                var cell3 = new TableCell(paragraph3) { Style = borderedCellStyle };
                row3.Cells.Add(cell3);

                //图片位置
                if (item.BulImage == null)
                {
                    // The task returns nothing and stores the frozen bitmap into item.BulImage.
                    // The blocking GetResult ensures that store has happened before row4 reads it.
                    var results = Task.Run(() =>
                 {
                     //从本地或网址获取图片
                     var BulImage = ChangePic.GetImageFromResponse(item.BulletinImage);
                     // A failed fetch returns early, leaving BulImage null and the image cell
                     // blank.
                     if (BulImage == null)
                         return;
                     var ms = new MemoryStream(BulImage);
                     var bmp = new BitmapImage();
                     bmp.BeginInit();
                     bmp.CacheOption = BitmapCacheOption.OnLoad;
                     bmp.StreamSource = ms;
                     bmp.EndInit();
                     bmp.Freeze();
                     item.BulImage = bmp;
                 });
                    results.GetAwaiter().GetResult();
                }



                // Progress counts bulletin entries, so 2 entries give 0.5 then 1.0. It is set
                // after the image fetch but before the image row is built.
                progress = (double)n / count;
                SaveProgressBar.Instance.pbar.Dispatcher.Invoke(
                                           System.Windows.Threading.DispatcherPriority.Background,
                                           new Action<System.Windows.DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue),
                                           System.Windows.Controls.Primitives.RangeBase.ValueProperty, progress);

                var row4 = new TableRow();
                // Each announcement image has a fixed height of 870 device-independent units. Its
                // cell gets no style, unlike the three text rows.
                var image = new Image() { Height = 870, Source = item.BulImage };
                BlockUIContainer ins = new BlockUIContainer(image);
                var cell4 = new TableCell(ins);
                row4.Cells.Add(cell4);
                // All four rows are added together, only after they are built, in the order
                // heading, publication name, date, image.
                tableRowGroup.Rows.Add(row1);
                tableRowGroup.Rows.Add(row2);
                tableRowGroup.Rows.Add(row3);
                tableRowGroup.Rows.Add(row4);
                n++;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                SaveProgressBar.Instance.Hide();
            });
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="item"></param>
        private async void GetImg(BulletinInfo item)
        {
            await Task.Run(() =>
            {
                //从本地或网址获取图片
                var BulImage = ChangePic.GetImageFromResponse(item.BulletinImage);
                var ms = new MemoryStream(BulImage);
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.StreamSource = ms;
                bmp.EndInit();
                bmp.Freeze();
                item.BulImage = bmp;
            });
        }
    }
    #endregion


    #region 商标业务流程查询渲染器
    /// <summary>
    /// Renderer for business-flow steps. It ignores the data argument and reads the mark number,
    /// class and step list from SWLC_ViewModel.Instance, so that view model must be filled before
    /// the preview is built.
    /// </summary>
    public class SWLC_Table_DocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            //在商标业务流程中动态设置表头名称   
            TextBlock tableHeader = doc.FindName("TableHeader") as TextBlock;
            // The template must name a TextBlock TableHeader, otherwise this assignment throws;
            // the heading embeds the current mark number and class.
            tableHeader.Text = $"申请/注册号{SWLC_ViewModel.Instance.MarkNo} 类别{ SWLC_ViewModel.Instance.MarkClass } 商标业务流程";
            TableRowGroup tableRowGroup = doc.FindName("RowsDetails") as TableRowGroup;
            Style borderedCellStyle = doc.Resources["BorderedCell"] as Style;
            // Each step gives one bold row: ID, date, item and step name (the last two
            // left-aligned), then inference.
            foreach (var item in SWLC_ViewModel.Instance.MarkCodeSW)
            {
                var row1 = new TableRow { FontWeight = System.Windows.FontWeights.Bold };
                var Paragraph = new Paragraph(new Run(item.ID.ToString()));
                var cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.LiuchengDate));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.XiangMu));
                Paragraph.TextAlignment = TextAlignment.Left;
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.StepName));
                Paragraph.TextAlignment = TextAlignment.Left;
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                Paragraph = new Paragraph(new Run(item.Inference));
                cell = new TableCell(Paragraph);
                cell.Style = borderedCellStyle;
                row1.Cells.Add(cell);

                tableRowGroup.Rows.Add(row1);
            }
        }
    }
    #endregion


    /// <summary>
    /// 只能解析Table表格
    /// </summary>
    public partial class XpsPrint
    {
        #region method   
        /// <summary>
        /// The filled flow document. It is built once in the constructor and read later by LoadXps
        /// for pagination.
        /// </summary>
        private readonly FlowDocument m_doc;

        /// <summary>
        /// xaml格式排版数据 数据渲染器
        /// </summary>
        /// <param name="strTmplName">数据模板</param>
        /// <param name="data">数据</param>
        /// <param name="renderer">数据渲染器</param>
        public XpsPrint(string strTmplName, object data, IDocumentRenderer renderer = null)
        {
            // InitializeComponent must run first so PdfBtn and DocViewer exist. After it, the PDF
            // button is shown only when the template name contains SBJC.
            InitializeComponent();
            //是否显示PDF按钮
            PdfBtn.Visibility = strTmplName.Contains("SBJC") ? Visibility.Visible : Visibility.Collapsed;
            // strTmplName is a component URI, relative or absolute, whose root element must be a
            // FlowDocument or the cast throws.
            m_doc = (FlowDocument)Application.LoadComponent(new Uri(strTmplName, UriKind.RelativeOrAbsolute));

            // A uniform page margin of 50 is set in code, overriding any padding the template
            // declares.
            m_doc.PagePadding = new Thickness(50);

            //数据上下文
            m_doc.DataContext = data;
            //渲染器
            if (renderer != null)
            {
                // Rendering happens before pagination, so rows added here appear in the XPS
                // output; with no renderer, only the template and its bindings show.
                renderer.Render(m_doc, data);

            }
            //生成xps文档
            Application.Current.Dispatcher.BeginInvoke(new LoadXpsMethod(LoadXps), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// This delegate type is used to post LoadXps. The constructor queues it at ApplicationIdle
        /// priority, so it runs only after the constructor returns and the dispatcher has cleared
        /// higher-priority work such as layout.
        /// </summary>
        private delegate void LoadXpsMethod();
        /// <summary>
        /// 将流文档的内容转化为XPS文档到函数窗口中
        /// </summary>
        public void LoadXps()
        {
            // Builds the XPS in memory: the package lives on a MemoryStream and is registered in
            // PackageStore under a fixed pack URI so the XpsDocument can resolve its parts.
            MemoryStream ms = new MemoryStream();
            Package package = Package.Open(ms, FileMode.Create, FileAccess.ReadWrite);
            Uri docUri = new Uri("pack://InMemoryDocument.xps");
            // Removal comes first because PackageStore.AddPackage throws when the URI is already
            // registered, as happens when another preview opens; each new preview replaces the
            // earlier registration.
            PackageStore.RemovePackage(docUri);
            PackageStore.AddPackage(docUri, package);
            XpsDocument xps = new XpsDocument(package, System.IO.Packaging.CompressionOption.Fast, docUri.AbsoluteUri);

            System.Windows.Xps.XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xps);
            // Writing the paginator lays the flow document out into fixed pages, so every renderer
            // row must already be in m_doc at this point.
            writer.Write(((IDocumentPaginatorSource)m_doc).DocumentPaginator);
            // The viewer's fixed document sequence is taken from the package before the
            // XpsDocument is closed.
            DocViewer.Document = xps.GetFixedDocumentSequence();
            xps.Close();
        }

        /// <summary>
        /// 将打印导出为pdf
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PdfBtn_Click(object sender, RoutedEventArgs e)
        {
            // Prints whatever DocViewer currently shows, so output exists only after LoadXps has
            // run.
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();

            // Matched as a substring against installed printer names, so any installed printer
            // whose name contains this text is accepted.
            string printPdfDevice = "Adobe PDF";//pdf虚拟打印机的名字
            PrintQueue queue = SelectedPrintServer(printPdfDevice);
            // A null queue means SelectedPrintServer has already shown its message, so nothing
            // more is done.
            if (queue != null)
            {
                printDialog.PrintQueue = queue;
                // The job name is a fixed prefix plus the current time as yyyyMMddHHmmss, so each
                // job name differs to the second.
                printDialog.PrintDocument(DocViewer.Document.DocumentPaginator, "商标监测报告 " + DateTime.Now.ToString("yyyyMMddHHmmss"));
            }
            return;
        }

        /// <summary>
        /// 列出所有打印机
        /// 如果找到了对应的打印机,返回对应的打印服务对象
        /// 如果没有找到,返回null,并弹出未安装打印机的提示
        /// </summary>
        /// <param name="PrinterName"></param>打印机名称
        /// <param name="printerServerName"></param>打印机共享服务器名称
        private PrintQueue SelectedPrintServer(string PrinterName, string printerServerName = "")
        {
            // Either the queue is returned from inside the try, or this holds a message that is
            // shown before null is returned.
            string resultStr;
            try
            {
                System.Drawing.Printing.PrinterSettings.StringCollection printers = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
                PrintServer printServer = null;
                // The first installed printer whose name contains PrinterName wins; PrinterName is
                // then replaced by that full name so GetPrintQueue receives the exact queue name.
                foreach (string Printer in printers)
                {
                    if (Printer.Contains(PrinterName))
                    {
                        // A blank server name means the local print server; otherwise a UNC name
                        // is formed, so server01 becomes \\server01.
                        printServer = string.IsNullOrWhiteSpace(printerServerName) ? new PrintServer() : new PrintServer("\\\\" + printerServerName);
                        PrinterName = Printer;
                        break;
                    }
                }
                if (printServer == null)
                {
                    // No match: the message names the printer and lists the Control Panel steps
                    // for adding it.
                    resultStr = $"当前设备未安装{PrinterName}！\r\n请在本机电脑按如下操作后重试：\r\n“控制面板——打印机——添加打印机——添加{PrinterName}”";
                }
                else
                    return printServer.GetPrintQueue(PrinterName);
            }
            catch (Exception)
            {
                // Any exception, including one thrown by GetPrintQueue, collapses into this
                // generic retry message.
                resultStr = "操作出错，请稍后重试！";
            }
            if (!string.IsNullOrWhiteSpace(resultStr))
            {
                // IsMaskVisible is raised before the message box and lowered after it returns.
                IsMaskVisible = true;
                Public_Class.MessageBoxShow(resultStr, true);
                IsMaskVisible = false;
            }
            return null;
        }

        #endregion

    }
}
