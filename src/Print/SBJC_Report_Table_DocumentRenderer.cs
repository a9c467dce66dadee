/*
 * Fills a report FlowDocument in two steps. First it copies the company, issue and contact fields
 * from the report view model into labels and text blocks found by name. Then it appends one table
 * row per query result to the RowsDetails group, while a shared progress window shows how many
 * rows are done. Each row holds a running number, a mark image downloaded on a worker thread, the
 * mark class and the detail name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using NordaRo.Class;
using NordaRo.Models;

namespace NordaRo.Print
{
    class SBJC_Report_Table_DocumentRenderer : IDocumentRenderer
    {

        /// <summary>
        /// The template must define every name looked up here, because a missing one gives null
        /// from the as-cast and the next assignment then throws.
        /// </summary>
        public void Render(FlowDocument doc, object data)
        {
            var labelName = doc.FindName("CompanyNameLbl") as Label;
            labelName.Content = ViewModel.SBJC_Report_ViewModel.Instance.GetDetailResult.CompanyName;

            labelName = doc.FindName("IssueLbl") as Label;
            labelName.Content = ViewModel.SBJC_Report_ViewModel.Instance.GetDetailResult.Issue;

            labelName = doc.FindName("TargetEnterpriseLbl") as Label;
            labelName.Content = ViewModel.SBJC_Report_ViewModel.Instance.GetDetailResult.TargetEnterprise;

            TextBlock tb = doc.FindName("ContactNameTbx") as TextBlock;
            tb.Text = ViewModel.SBJC_Report_ViewModel.Instance.GetDetailResult.ContactName;

            tb = doc.FindName("ContactNumberTbx") as TextBlock;
            tb.Text = ViewModel.SBJC_Report_ViewModel.Instance.GetDetailResult.ContactNumber;

            tb = doc.FindName("ContactWeChatTbx") as TextBlock;
            tb.Text = ViewModel.SBJC_Report_ViewModel.Instance.GetDetailResult.ContactWeChat;


            // The constructor stores the new window in Instance, so creating one is enough to make
            // Instance non-null for the lines below.
            if (SaveProgressBar.Instance == null)
                new SaveProgressBar();
            // Resets the bar to 0 before any rows are added, so each render starts from empty
            // rather than from the previous run's value.
            SaveProgressBar.Instance.pbar.Dispatcher.Invoke(new Action<DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue), DispatcherPriority.Background, RangeBase.ValueProperty, 0.0);


            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                SaveProgressBar.Instance.Show();
            }));

            // data must be a sequence of QueryResult_Model. Count() walks it once and the foreach
            // walks it again; with no items the loop is skipped and nothing divides by total.
            var items = (IEnumerable<QueryResult_Model>)data;
            int i = 1;
            int total = items.Count();
            double progress = 0.0;
            var detailRows = doc.FindName("RowsDetails") as TableRowGroup;
            var tableBorder = doc.Resources["BorderedCell"] as Style;
            foreach (var item in items)
            {
                TableRow tr = new TableRow();
                tr.FontWeight = FontWeights.Bold;

                //序号
                var paragrap = new Paragraph(new Run(i.ToString()));
                var tableCell = new TableCell(paragrap) { Style = tableBorder };
                tr.Cells.Add(tableCell);

                Image image = new Image();
                // The image is fetched and decoded off the calling thread, but GetResult waits for
                // the task, so rows are still built one after another in order.
                var task = Task.Run(() =>
                {
                    byte[] bytes = ChangePic.GetImageFromResponse(item.MarkImagePath, null);
                    // When no bytes come back the task yields null, Source is set to null and the
                    // image cell stays empty.
                    if (bytes != null)
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
                        //创建BitmapImage(调用系统的图片处理类)
                        BitmapImage objBitmapImage = new BitmapImage();
                        //开始初始化BitmapImage
                        objBitmapImage.BeginInit();
                        //BitmapImage加载图片方式:加载时一次读入内存
                        objBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        //将MemoryStream的值赋给BitmapImage.StreamSource
                        objBitmapImage.StreamSource = ms;
                        //结束初始化
                        objBitmapImage.EndInit();
                        // Freezing lets a bitmap built on the worker thread be used by the Image
                        // on the thread that assigns Source. OnLoad caching has already read the
                        // whole stream at EndInit.
                        objBitmapImage.Freeze();
                        return objBitmapImage;
                    }
                    else return null;
                });
                image.Source = task.GetAwaiter().GetResult();

                BlockUIContainer container = new BlockUIContainer(image);
                tableCell = new TableCell(container) { Style = tableBorder };
                tr.Cells.Add(tableCell);
                // Fraction of rows finished: with 4 items it goes 0.25, 0.5, 0.75 and reaches 1.0
                // on the last row.
                progress = (double)i / total;
                SaveProgressBar.Instance.pbar.Dispatcher.Invoke(new Action<DependencyProperty, object>(SaveProgressBar.Instance.pbar.SetValue), DispatcherPriority.Background, RangeBase.ValueProperty, progress);


                paragrap = new Paragraph(new Run(item.MarkClass));
                paragrap.TextAlignment = TextAlignment.Center;
                tableCell = new TableCell(paragrap);
                tableCell.Style = tableBorder;
                tr.Cells.Add(tableCell);

                paragrap = new Paragraph(new Run(item.DetailName));
                paragrap.TextAlignment = TextAlignment.Left;
                tableCell = new TableCell(paragrap);
                tableCell.Style = tableBorder;
                tr.Cells.Add(tableCell);


                // The row is added only after all four cells exist, so the column order is number,
                // image, class, detail name.
                detailRows.Rows.Add(tr);
                i++;
            }
            // Hidden rather than closed, so the same Instance is shown again on the next render.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                SaveProgressBar.Instance.Hide();
            }));
        }
    }
}
