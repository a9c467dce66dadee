/*
 * Builds a Word document through Office interop for one export kind, fills one table and saves it
 * to the given path. SetRecordWord starts a hidden Word instance, deletes any file already at the
 * path, then sets the page layout, page numbering and paragraph format. The switch on toWordType
 * sets the title, the table size and the data source in local variables. The shared title and
 * table setup reads those locals, and then one fill branch per kind writes the cells. The SBDA
 * branch lays a single record out as a grid of label and value cells, with merged cells and an
 * image. The document is saved, then closed, and then Word is quit, in that order.
 */
using System;
using System.IO;
using System.Reflection;
using static NordaRo.Class.Enum;
using NordaRo.ViewModel;
using Application = Microsoft.Office.Interop.Word.Application;
using Range = Microsoft.Office.Interop.Word.Range;

namespace NordaRo.ExportWord
{
    /// <summary>
    /// <see cref="ExportToWord" />
    /// 导出Word
    /// </summary>
    public partial class ExportToWord
    {
        /// <summary>
        /// path is typed as object because SaveAs takes it by ref; it is cast to string for the
        /// existence check and the delete. toWordType selects the title, the table size, the data
        /// and the fill branch used below.
        /// </summary>
        private static void SetRecordWord(object path, ToWordType toWordType)
        {
            // These locals are set per export kind by the switch and read later. row and column
            // give the table size passed to Tables.Add, headers supplies the row-1 labels in the
            // list branches, and dataObj holds either the source collection or the single record.
            var title = "";
            var row = 0;
            var column = 0;
            string[] headers = null;
            dynamic dataObj = null;
            // Word stays hidden for the whole export, and Quit at the end of the method ends this
            // instance.
            var wordApp = new Application
            {
                //获取或设置一个值，该值指示Word是否为用户可见
                Visible = false
            };

            //判断文件是否存在并删除
            if (File.Exists((string) path)) File.Delete((string) path);
            // Missing.Value stands in each optional COM argument passed by ref, so Word applies
            // its default for that argument.
            object missing = Missing.Value;
            //添加word文档
            var document = wordApp.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            //设置文档的一些页面样式
            document.PageSetup.PaperSize = Microsoft.Office.Interop.Word.WdPaperSize.wdPaperA4;
            document.PageSetup.Orientation = Microsoft.Office.Interop.Word.WdOrientation.wdOrientPortrait;
            // Margins and header distance are in points, the unit that PageSetup uses.
            document.PageSetup.TopMargin = 57;
            document.PageSetup.BottomMargin = 57;
            document.PageSetup.LeftMargin = 57;
            document.PageSetup.RightMargin = 57;
            document.PageSetup.HeaderDistance = 30;

            #region 添加页码

            // Page-number settings are taken from the even-pages header of the first section:
            // dash-style numbers with no chapter prefix. The Add call below then places a centred
            // number in the even-pages footer.
            var page = wordApp.Selection.Sections[1].Headers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages].PageNumbers;
            page.NumberStyle = Microsoft.Office.Interop.Word.WdPageNumberStyle.wdPageNumberStyleNumberInDash;
            page.HeadingLevelForChapter = 0;
            page.IncludeChapterNumber = false;
            page.RestartNumberingAtSection = false;
            page.StartingNumber = 0;
            object pagePos = Microsoft.Office.Interop.Word.WdPageNumberAlignment.wdAlignPageNumberCenter;
            // Passing firstPage as true asks Add to put a number on the section's first page as
            // well.
            object firstPage = true;
            wordApp.Selection.Sections[1].Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages].PageNumbers.Add(ref pagePos, ref firstPage);

            #endregion

            //设置段落的格式
            wordApp.Selection.ParagraphFormat.LineSpacing = 16;
            // Line spacing and first-line indent are in points and apply to the current selection,
            // which is the new document's empty paragraph.
            wordApp.Selection.ParagraphFormat.FirstLineIndent = 30;
            switch (toWordType)
            {
                case ToWordType.QueryResult:
                    break; //  结束 switch 中包含的语句块。
                case ToWordType.SWLC:
                    break; //  结束 switch 中包括的语句块。
                case ToWordType.SBGG:
                    break; //  结束 switch 中包括的语句块。
                case ToWordType.SPFW:
                    break; //  结束 switch 中包括的语句块。
                // The SBDA case sets a 15-by-5 table, which matches the fifteen rows and five
                // columns that its fill branch addresses, and it takes a single record as dataObj.
                case ToWordType.SBDA:
                    title = "商标档案"; //设置标题的内容
                    row = 15;
                    column = 5;

                    // dataObj is dynamic, so every member read from it below is bound at run time.
                    // A missing member throws a RuntimeBinderException at that line rather than
                    // failing at compile time.
                    dataObj = QueryResult_ViewModel.Instance.MarkCodeInfo;
                    break; //  结束 switch 中包括的语句块。
                case ToWordType.SBDAfw:
                    break; //  结束 switch 中包括的语句块。
            }

            // wdStory makes EndKey move the selection to the end of the whole document.
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
            //Word合辑标题格式
            document.Paragraphs.Last.Range.Font.Name = "微软雅黑";
            // The font is set on the last paragraph before its text is assigned, so the title text
            // written below takes this formatting.
            document.Paragraphs.Last.Range.Font.Bold = 3;
            document.Paragraphs.Last.Range.Font.Size = 20;
            wordApp.Selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            document.Paragraphs.Last.Range.Text = title;
            // The newline starts a fresh paragraph after the title, and EndKey moves the selection
            // into it. The table is therefore added below the title instead of replacing it.
            document.Content.InsertAfter("\n");
            //切换到下一行
            wordApp.Selection.EndKey(ref unit, ref missing);

            //Word单栏表格标题编辑
            wordApp.Selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphLeft;

            //创建一个word表格
            var table = document.Tables.Add(wordApp.Selection.Range, row, column, ref missing, ref missing);
            // Enable = 1 turns the table borders on; the line styles set further down make the
            // outside and inside borders single lines.
            table.Borders.Enable = 1;
            table.Rows.HeightRule = Microsoft.Office.Interop.Word.WdRowHeightRule.wdRowHeightAtLeast;
            // Rows are at least 0.8 cm high, converted to points. Parsing with the invariant
            // culture keeps "." as the decimal separator under any system locale. For the list
            // kinds, a later loop replaces this with 20 points per row.
            table.Rows.Height = wordApp.CentimetersToPoints(Convert.ToSingle("0.8", System.Globalization.CultureInfo.InvariantCulture)); //指定行高 
            table.Range.Font.Size = (float) 7.5;
            table.Range.Font.Bold = 0;
            table.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            //垂直居中    
            table.Range.Cells.VerticalAlignment = Microsoft.Office.Interop.Word.WdCellVerticalAlignment.wdCellAlignVerticalCenter;
            table.Borders.OutsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle; //外部单线       
            table.Borders.InsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle; //内部单线 

            //添加此主题显示数据
            if (toWordType == ToWordType.QueryResult)
            {
                // irow counts items from 1, and item n goes to table row n+1 because row 1 holds
                // the headers. The headers are written only while irow is 1. For example, the
                // third item fills row 4.
                var irow = 1;
                foreach (var item in dataObj as dynamic)
                {
                    for (var j = 1; j <= column; j++)
                    {
                        if (irow == 1)
                            table.Cell(irow, j).Range.Text = headers[j - 1];
                        // Columns 1 to 7 take Id, MarkClass, MarkNo, the image, Applicant,
                        // RegistrationDate and Status. Any column past 7 stays empty.
                        if (j == 1)
                            table.Cell(irow + 1, j).Range.Text = item.Id.ToString();
                        else if (j == 2)
                            table.Cell(irow + 1, j).Range.Text = item.MarkClass.ToString();
                        else if (j == 3)
                            table.Cell(irow + 1, j).Range.Text = item.MarkNo;
                        else if (j == 4)
                        {
                            // Any exception while reading the image path or inserting the picture
                            // is caught here, and the cell is left empty. A single bad image
                            // therefore does not stop the rest of the export.
                            try
                            {
                                string pic = item.TradeMark_Img;

                                // The picture is embedded in the document rather than linked to
                                // its file. The range argument places the picture inline in this
                                // cell, and ActiveDocument is the document added above.
                                object linkToFile = false;
                                object saveWithDocument = true;
                                object range = table.Cell(irow + 1, j).Range; //图片生成
                                wordApp.Application.ActiveDocument.InlineShapes.AddPicture(pic, ref linkToFile, ref saveWithDocument, ref range);
                            }
                            catch (Exception)
                            {
                                table.Cell(irow + 1, j).Range.Text = "";
                            }
                        }
                        else if (j == 5)
                            table.Cell(irow + 1, j).Range.Text = item.Applicant;
                        else if (j == 6)
                            table.Cell(irow + 1, j).Range.Text = item.RegistrationDate;
                        else if (j == 7)
                            table.Cell(irow + 1, j).Range.Text = item.Status;
                    }

                    irow++;
                }
            }
            else
            {
                if (toWordType == ToWordType.SWLC)
                {
                    // This uses the same header-then-data layout as the QueryResult branch, with
                    // Id, LiuchengDate, XiangMu, StepName and Inference in columns 1 to 5.
                    var irow = 1;
                    foreach (var item in dataObj as dynamic)
                    {
                        for (var j = 1; j <= column; j++)
                        {
                            if (irow == 1)
                                table.Cell(irow, j).Range.Text = headers[j - 1];
                            if (j == 1)
                                table.Cell(irow + 1, j).Range.Text = item.Id.ToString();
                            else if (j == 2)
                                table.Cell(irow + 1, j).Range.Text = item.LiuchengDate;
                            else if (j == 3)
                                table.Cell(irow + 1, j).Range.Text = item.XiangMu;
                            else if (j == 4)
                                table.Cell(irow + 1, j).Range.Text = item.StepName;
                            else if (j == 5)
                                table.Cell(irow + 1, j).Range.Text = item.Inference;
                        }

                        irow++;
                    }
                }
                else if (toWordType == ToWordType.SBGG)
                {
                    // Same layout again, with PublicationDate, AnnouncementNumber and
                    // AnnouncementMatters in columns 1 to 3.
                    var irow = 1;
                    foreach (var item in dataObj as dynamic)
                    {
                        for (var j = 1; j <= column; j++)
                        {
                            if (irow == 1)
                                table.Cell(irow, j).Range.Text = headers[j - 1];
                            if (j == 1)
                                table.Cell(irow + 1, j).Range.Text = item.PublicationDate;
                            else if (j == 2)
                                table.Cell(irow + 1, j).Range.Text = item.AnnouncementNumber.ToString();
                            else if (j == 3)
                                table.Cell(irow + 1, j).Range.Text = item.AnnouncementMatters;
                        }

                        irow++;
                    }
                }
                else if (toWordType == ToWordType.SPFW || toWordType == ToWordType.SBDAfw)
                {
                    // These two kinds share one fill: Id, GoodsName and MarkGroup in columns 1 to
                    // 3.
                    var irow = 1;
                    foreach (var item in dataObj as dynamic)
                    {
                        for (var j = 1; j <= column; j++)
                        {
                            if (irow == 1)
                                table.Cell(irow, j).Range.Text = headers[j - 1];
                            if (j == 1)
                                table.Cell(irow + 1, j).Range.Text = item.Id.ToString();
                            else if (j == 2)
                                table.Cell(irow + 1, j).Range.Text = item.GoodsName;
                            else if (j == 3)
                                table.Cell(irow + 1, j).Range.Text = item.MarkGroup;
                        }

                        irow++;
                    }
                }
                else if (toWordType == ToWordType.SBDA)
                {
                    // Columns 1 and 3 hold labels and columns 2 and 4 hold values. Column 5 of
                    // rows 1 to 7 becomes a single merged cell for the picture.
                    table.Cell(1, 1).Range.Text = "申请/注册号";
                    table.Cell(1, 2).Range.Text = dataObj.MarkNo;
                    table.Cell(1, 3).Range.Text = "国际分类";
                    table.Cell(1, 4).Range.Text = dataObj.MarkClass.ToString();

                    string pic = dataObj.MarkImagePath;

                    object linkToFile = false;
                    object saveWithDocument = true;
                    // The picture is inserted into cell (1,5) before the merge, so it ends up in
                    // the merged cell.
                    object range = table.Cell(1, 5).Range; //图片生成
                    wordApp.Application.ActiveDocument.InlineShapes.AddPicture(pic, ref linkToFile, ref saveWithDocument, ref range);

                    //合并第五列的第一行到第七行
                    table.Cell(1, 5).Select();
                    // Cell (1,5) is selected and the selection is extended six lines down, which
                    // reaches row 7. The merge then joins rows 1 to 7 of column 5.
                    object lineUnit = Microsoft.Office.Interop.Word.WdUnits.wdLine; //按行移动 
                    object count = 6;
                    object extend = Microsoft.Office.Interop.Word.WdMovementType.wdExtend;
                    wordApp.Selection.MoveDown(ref lineUnit, ref count, ref extend);
                    wordApp.Selection.Cells.Merge();

                    table.Cell(2, 1).Range.Text = "商标名称";
                    table.Cell(2, 2).Range.Text = dataObj.MarkShowName;
                    // Row 2's name spans columns 2 to 4, because column 5 of row 2 already belongs
                    // to the merged picture cell.
                    table.Cell(2, 2).Merge(table.Cell(2, 4));
                    
                    table.Cell(3, 1).Range.Text = "申请日期";
                    table.Cell(3, 2).Range.Text = dataObj.ApplicationDate;
                    table.Cell(3, 3).Range.Text = "优先权日";
                    table.Cell(3, 4).Range.Text = dataObj.PriorityDate;
                    table.Cell(4, 1).Range.Text = "国际注册日";
                    table.Cell(4, 2).Range.Text = dataObj.InternationalRegisterDate;
                    table.Cell(4, 3).Range.Text = "后期指定日";
                    table.Cell(4, 4).Range.Text = dataObj.SubsequentDate;
                    
                    table.Cell(5, 1).Range.Text = "初审公告期号";
                    table.Cell(5, 2).Range.Text = dataObj.PreliminaryPublishIssue;
                    table.Cell(5, 3).Range.Text = "初审公告日";
                    table.Cell(5, 4).Range.Text = dataObj.PreliminaryPublishDate;
                    table.Cell(6, 1).Range.Text = "注册公告期号";
                    table.Cell(6, 2).Range.Text = dataObj.RegisterPublishIssue;
                    table.Cell(6, 3).Range.Text = "注册公告日";
                    table.Cell(6, 4).Range.Text = dataObj.RegisterPublishDate;
                    table.Cell(7, 1).Range.Text = "商标类型";
                    table.Cell(7, 2).Range.Text = dataObj.MarkType;
                    table.Cell(7, 3).Range.Text = "是否共有商标";
                    table.Cell(7, 4).Range.Text = dataObj.IsCommon;
                    
                    table.Cell(8, 1).Range.Text = "注册人名称";
                    table.Cell(8, 2).Range.Text = dataObj.HolderNameCn;
                    // From row 8 down, the picture column is free, so each value is merged across
                    // columns 2 to 5.
                    table.Cell(8, 2).Merge(table.Cell(8, 5));
                    
                    table.Cell(9, 1).Range.Text = "注册人地址";
                    table.Cell(9, 2).Range.Text = dataObj.HolderAddrCn;
                    table.Cell(9, 2).Merge(table.Cell(9, 5));
                    table.Cell(10, 1).Range.Text = "专用权期限";
                    table.Cell(10, 2).Range.Text = dataObj.StartEndDate;
                    table.Cell(10, 2).Merge(table.Cell(10, 5));
                    table.Cell(11, 1).Range.Text = "代理/办理机构";
                    table.Cell(11, 2).Range.Text = dataObj.AgentName;
                    table.Cell(11, 2).Merge(table.Cell(11, 5));
                    table.Cell(12, 1).Range.Text = "类似群";
                    table.Cell(12, 2).Range.Text = dataObj.MarkGroup;
                    table.Cell(12, 2).Merge(table.Cell(12, 5));
                    table.Cell(13, 1).Range.Text = "商品/服务名称";
                    // Both cells of row 13 are set to 150 points to leave room for the goods text.
                    table.Cell(13, 1).Height = 150;
                    table.Cell(13, 2).Range.Text = dataObj.Goods;
                    table.Cell(13, 2).Height = 150;
                    table.Cell(13, 2).Merge(table.Cell(13, 5));
                    table.Cell(14, 1).Range.Text = "商标状态";
                    table.Cell(14, 2).Range.Text = dataObj.IsValid;
                    // In rows 14 and 15, the status label and its value are each merged down over
                    // row 15. Columns 3 to 5 of those rows keep separate entries for the last
                    // announcement and the last process.
                    table.Cell(14, 1).Select(); //选中需合并的单元格，向下扩展一行后合并 
                    lineUnit = Microsoft.Office.Interop.Word.WdUnits.wdLine; //移动一个行 
                    count = 1;
                    extend = Microsoft.Office.Interop.Word.WdMovementType.wdExtend;
                    wordApp.Selection.MoveDown(ref lineUnit, ref count, ref extend);
                    wordApp.Selection.Cells.Merge();
                    table.Cell(14, 2).Select(); //选中需合并的单元格，向下扩展一行后合并 
                    lineUnit = Microsoft.Office.Interop.Word.WdUnits.wdLine; //移动一个行 
                    count = 1;
                    extend = Microsoft.Office.Interop.Word.WdMovementType.wdExtend;
                    wordApp.Selection.MoveDown(ref lineUnit, ref count, ref extend);
                    wordApp.Selection.Cells.Merge();
                    table.Cell(14, 3).Range.Text = "最后公告";
                    table.Cell(14, 4).Range.Text = dataObj.LastPublishName;
                    // Each of these last two rows merges the value cell in column 4 with column 5.
                    // Cells (14,3) and (15,3) keep the labels.
                    table.Cell(14, 4).Merge(table.Cell(14, 5));
                    table.Cell(15, 3).Range.Text = "最后流程";
                    table.Cell(15, 4).Range.Text = dataObj.LastProcessName;
                    table.Cell(15, 4).Merge(table.Cell(15, 5));
                    
                }
            }

            // Bold 8.5-point headers and a fixed 20-point height for each of the first row rows
            // apply only to the list kinds. SBDA keeps the 0.8 cm minimum height and the 150-point
            // row 13.
            if (toWordType != ToWordType.SBDA)
            {
                table.Rows[1].Range.Font.Bold = 1;
                table.Rows[1].Range.Font.Size = (float) 8.5;
                for (var i = 1; i <= row; i++)
                    //表中行高
                    table.Rows[i].Height = 20;
            }
            // For QueryResult, every column from 2 to column gets a width of 65 points. Column 1
            // keeps the width that Tables.Add gave it.
            if (toWordType == ToWordType.QueryResult)
                for (var i = 2; i <= column; i++)
                    //列宽
                    table.Columns[i].Width = 65;

            //下一行
            wordApp.Selection.EndKey(ref unit, ref missing);
            // wdFormatDocument saves in Word's binary document format, whatever extension path
            // carries.
            object format = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocument;
            document.SaveAs(ref path, ref format, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing);

            // The document is closed with default arguments before Quit ends the hidden Word
            // instance started at the top of the method.
            document.Close(ref missing, ref missing, ref missing);
            wordApp.Quit(ref missing, ref missing, ref missing);
        }
    }
}
