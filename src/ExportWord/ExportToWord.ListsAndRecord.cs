/*
 * Builds a Word report through Office COM interop from the data held by the QueryResult, SWLC,
 * SBGG and SPFW view-model singletons. It starts a hidden Word instance, removes any file already
 * at the target path, and sets up an A4 portrait page with margins, line spacing and footer page
 * numbers. A switch on ToWordType then picks the title, table size, column widths, header texts
 * and data source. After that it writes a centred title and adds a bordered table below it, filled
 * either as a fixed 15-row record sheet (SBDA) or as one header row plus one row per item. Finally
 * it saves the document to the path as a .doc file and quits Word.
 */
using static NordaRo.Class.Enum;
using NordaRo.ViewModel;
using Microsoft.Office.Interop.Word;
using System;
using System.IO;
using System.Linq;

namespace NordaRo.ExportWord
{
    /// <summary>
    /// 导出报表到Word
    /// </summary>
    public partial class ExportToWord
    {
        /// <summary>
        /// Word设置
        /// </summary>
        private static void SetWord(object path, ToWordType toWordType)
        {
            // The switch below fills these locals. If toWordType matches no case, rows and cols
            // stay 0, wname stays empty and table_head stays null.
            string wname = "";
            int rows = 0, cols = 0;
            string[] table_head = null;
            // Each report reads a different item type through dynamic. Property names such as
            // MarkNo or GoodsName are bound only at run time, so a wrong name throws during the
            // export rather than at compile time.
            dynamic source = null;
            //新建Word对象
            Microsoft.Office.Interop.Word.Application word = new Microsoft.Office.Interop.Word.Application();
            // Word runs hidden, so the user sees only the saved file and never the document being
            // built.
            word.Visible = false;

            // Any existing file is deleted first, so SaveAs writes to a free path.
            if (File.Exists((string)path))
                File.Delete((string)path);

            //创建文档
            Document doc = word.Documents.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            #region 设置页面大小为A4
            // The margins are 57 points, which is about 2.01 cm (57 / 72 × 2.54).
            doc.PageSetup.PaperSize = WdPaperSize.wdPaperA4;
            doc.PageSetup.Orientation = WdOrientation.wdOrientPortrait; //纵向 WdOrientation.wdOrientLandscape 横向
            doc.PageSetup.TopMargin = 57f;
            doc.PageSetup.BottomMargin = 57f;
            doc.PageSetup.LeftMargin = 57f;
            doc.PageSetup.RightMargin = 57f;
            // HeaderDistance is 30 points, about 1.06 cm from the page top to the header.
            doc.PageSetup.HeaderDistance = 30f; //页眉位置
            #endregion

            #region 页码
            // The page numbers use the dash style, so page 3 prints as "- 3 -", with no chapter
            // prefix.
            PageNumbers pageNumbers = word.Selection.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterEvenPages].PageNumbers;
            pageNumbers.NumberStyle = WdPageNumberStyle.wdPageNumberStyleNumberInDash;
            pageNumbers.HeadingLevelForChapter = 0;
            pageNumbers.IncludeChapterNumber = false;
            pageNumbers.RestartNumberingAtSection = false;
            pageNumbers.StartingNumber = 0;
            object pageNumberAlignment = WdPageNumberAlignment.wdAlignPageNumberCenter;
            // Passing true for firstPage makes the first page show a number as well.
            object firstPage = true;
            //页码位于页脚最底端，前面空一行（段下边界）
            word.Selection.Sections[1].Footers[WdHeaderFooterIndex.wdHeaderFooterEvenPages].PageNumbers.Add(ref pageNumberAlignment, ref firstPage);
            #endregion

            #region 段落样式
            // columnWidths holds one width in points per table column. It stays null only if no
            // case below matches, and then the width loop is skipped.
            int[] columnWidths = null;
            // These settings apply to the selection paragraph at the document start: 16-point line
            // spacing and a 30-point first-line indent.
            word.Selection.ParagraphFormat.LineSpacing = 16f; //行间距
            word.Selection.ParagraphFormat.FirstLineIndent = 30f; //首行缩进
            #endregion

            // Each case sets cols and columnWidths together, so columnWidths must hold at least
            // cols entries or the width loop below goes out of range. Apart from SBDA, rows is the
            // data count plus one header row.
            switch (toWordType)
            {
                case ToWordType.QueryResult:
                    wname = "商标查询结果列表";
                    //读取列表数据
                    var records = QueryResult_ViewModel.Instance.ToWordModel ? QueryResult_ViewModel.Instance.QueryResultList.Take(100) : QueryResult_ViewModel.Instance.QueryResultList.Where(v => v.IsCheck);
                    source = records;
                    rows = records.Count() + 1;
                    // With ExportWithImg set, column 5 holds the trademark picture and the table
                    // has 9 columns. The fill loop reads the same flag to choose which column each
                    // later field goes into.
                    if (QueryResult_ViewModel.Instance.ExportWithImg)
                    {
                        cols = 9;
                        columnWidths = new int[] { 27, 25, 60, 70, 50, 90, 65, 65, 50 };
                        table_head = new string[9] { "序号", "类别", "注册号", "商标名称", "商标图样", "注册/申请人", "申请日期", "注册日期", "商标状态" };
                    }
                    else
                    {
                        cols = 8;
                        columnWidths = new int[] { 30, 30, 65, 80, 100, 65, 65, 50 };
                        table_head = new string[8] { "序号", "类别", "注册号", "商标名称", "注册/申请人", "申请日期", "注册日期", "商标状态" };
                    }
                    break;
                case ToWordType.SWLC:
                    wname = "商标事务流程";
                    // Example: 12 process steps give a 13 × 5 table.
                    rows = SWLC_ViewModel.Instance.MarkCodeSW.Count() + 1;
                    cols = 5;
                    columnWidths = new int[] { 40, 80, 80, 200, 80 };
                    table_head = new string[5] { "序号", "日期", "业务名称", "环节名称", "结论" };
                    source = SWLC_ViewModel.Instance.MarkCodeSW;
                    break;
                case ToWordType.SBGG:
                    wname = "商标公告列表";
                    rows = SBGG_ViewModel.Instance.MarkCodeGG.BulletinInfoList.Count() + 1;
                    cols = 3;
                    columnWidths = new int[] { 150, 80, 250 };
                    table_head = new string[3] { "出版日期", "公告期号", "公告事项" };
                    source = SBGG_ViewModel.Instance.MarkCodeGG.BulletinInfoList;
                    break;
                case ToWordType.SPFW:
                    wname = "商品服务列表";
                    rows = SPFW_ViewModel.Instance.MarkCodeSP.Count() + 1;
                    cols = 3;
                    columnWidths = new int[] { 80, 250, 150 };
                    table_head = new string[3] { "序号", "商品/服务（中文）", "群组" };
                    source = SPFW_ViewModel.Instance.MarkCodeSP;
                    break;
                case ToWordType.SBDA:
                    wname = "商标档案";
                    // The SBDA sheet has a fixed size of 15 × 5 and no header row, so table_head
                    // stays null. The SBDA branch below never reads it.
                    rows = 15;
                    cols = 5;
                    columnWidths = new int[] { 80, 90, 80, 90, 150 };
                    // source here is a single record, not a list. The SBDA branch reads its fields
                    // directly.
                    source = QueryResult_ViewModel.Instance.MarkCodeInfo;
                    break;
                // This case uses the same data, widths and headers as SPFW and only the title
                // differs. Both are filled by the same branch further down.
                case ToWordType.SBDAfw:
                    wname = "商标服务列表";
                    rows = SPFW_ViewModel.Instance.MarkCodeSP.Count() + 1;
                    cols = 3;
                    columnWidths = new int[] { 80, 250, 150 };
                    table_head = new string[3] { "序号", "商品/服务（中文）", "群组" };
                    source = SPFW_ViewModel.Instance.MarkCodeSP;
                    break;
            }

            // Missing.Value fills the optional COM ref parameters, so Word uses its defaults for
            // them.
            object oMissing = System.Reflection.Missing.Value;
            object oEndOfDoc = WdUnits.wdStory;

            //设置中文字体
            doc.Paragraphs.Last.Range.Font.Name = "微软雅黑";
            // Font.Bold is given a non-zero value here, which turns bold on for the title.
            doc.Paragraphs.Last.Range.Font.Bold = 3;
            doc.Paragraphs.Last.Range.Font.Size = 20;
            // The title paragraph is centred. After the EndKey call below the alignment goes back
            // to left, so the table paragraph is not centred.
            word.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;//设置文字对齐方式

            //添加标题
            doc.Paragraphs.Last.Range.Text = wname;
            // The line break adds a new empty paragraph after the title. That paragraph becomes
            // the place where the table is inserted.
            doc.Content.InsertAfter("\n");

            //新建光标，表格出现的位置
            word.Selection.EndKey(oEndOfDoc, oMissing);
            // Word's EndKey with wdStory moves the cursor to the end of the document.
            word.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            // The table takes the range of the selection at the document end. Its size comes from
            // the rows and cols chosen in the switch.
            Microsoft.Office.Interop.Word.Table table = doc.Tables.Add(word.Selection.Range, rows, cols, ref oMissing, ref oMissing);
            //设置表格边框
            table.Borders.Enable = 1;
            // With the at-least rule, each row is at least the set height and grows when a cell's
            // text or picture needs more room.
            table.Rows.HeightRule = WdRowHeightRule.wdRowHeightAtLeast;
            // 0.8 cm is about 22.7 points. The string is parsed with the invariant culture so
            // "0.8" reads the same where the decimal separator is a comma.
            table.Rows.Height = word.CentimetersToPoints(float.Parse("0.8", System.Globalization.CultureInfo.InvariantCulture));
            //设置字符文字大小
            table.Range.Font.Size = 10;
            // Every cell starts non-bold, and only header or label cells are made bold later.
            table.Range.Font.Bold = 0;
            // Cell text is centred both across and down each cell.
            table.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            table.Range.Cells.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
            table.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
            table.Borders.InsideLineStyle = WdLineStyle.wdLineStyleSingle;

            //根据columnWidths中的数据修改表格的每列宽度（以磅为单位）
            if (columnWidths != null)
            {
                // Example: QueryResult with a picture column sets 9 widths that add up to 502
                // points.
                for (var i = 1; i <= cols; i++)
                {
                    // Word columns are 1-based while columnWidths is 0-based, and widths are in points.
                    table.Columns[i].Width = columnWidths[i - 1];
                }
            }

            // SBDA builds a label/value sheet: bold labels in columns 1 and 3, values in columns 2
            // and 4, and the picture in column 5 next to the upper rows.
            if (toWordType == ToWordType.SBDA)
            {
                table.Cell(1, 1).Range.Text = "申请/注册号";
                table.Cell(1, 1).Range.Font.Bold = 1;
                table.Cell(1, 2).Range.Text = ((string)source.MarkNo);
                table.Cell(1, 3).Range.Text = "国际分类";
                table.Cell(1, 3).Range.Font.Bold = 1;
                table.Cell(1, 4).Range.Text = source.MarkClass.ToString();
                object oFalse = false, oTrue = true;
                object range = table.Cell(1, 5).Range;
                // LinkToFile is false and SaveWithDocument is true, so the picture is embedded in
                // the file and placed inside cell (1,5). A failing picture path is not caught in
                // this branch.
                doc.Application.ActiveDocument.InlineShapes.AddPicture((string)source.MarkImagePath, ref oFalse, ref oTrue, ref range);
                table.Cell(1, 5).Select();
                object unit = WdUnits.wdLine, count = 6, extend = WdMovementType.wdExtend;
                // The selection extends six lines down from the picture cell before merging, so
                // column 5 becomes one tall cell. Rows 2 to 7 fill only columns 1 to 4.
                word.Selection.MoveDown(ref unit, ref count, ref extend);
                word.Selection.Cells.Merge();
                table.Cell(2, 1).Range.Text = "商标名称";
                table.Cell(2, 1).Range.Font.Bold = 1;
                table.Cell(2, 2).Range.Text = (string)source.MarkShowName;
                // The name spans columns 2 to 4 because column 5 in this row belongs to the
                // picture.
                table.Cell(2, 2).Merge(table.Cell(2, 4));
                table.Cell(3, 1).Range.Text = "申请日期";
                table.Cell(3, 1).Range.Font.Bold = 1;
                table.Cell(3, 2).Range.Text = (string)source.ApplicationDate;
                table.Cell(3, 3).Range.Text = "优先权日期";
                table.Cell(3, 3).Range.Font.Bold = 1;
                table.Cell(3, 4).Range.Text = (string)source.PriorityDate;
                table.Cell(4, 1).Range.Text = "国际注册日期";
                table.Cell(4, 1).Range.Font.Bold = 1;
                table.Cell(4, 2).Range.Text = (string)source.InternationalRegisterDate;
                table.Cell(4, 3).Range.Text = "后期指定日期";
                table.Cell(4, 3).Range.Font.Bold = 1;
                table.Cell(4, 4).Range.Text = (string)source.SubsequentDate;
                table.Cell(5, 1).Range.Text = "初审公告期号";
                table.Cell(5, 1).Range.Font.Bold = 1;
                table.Cell(5, 2).Range.Text = (string)source.PreliminaryPublishIssue;
                table.Cell(5, 3).Range.Text = "初审公告日期";
                table.Cell(5, 3).Range.Font.Bold = 1;
                table.Cell(5, 4).Range.Text = (string)source.PreliminaryPublishDate;
                table.Cell(6, 1).Range.Text = "注册公告期号";
                table.Cell(6, 1).Range.Font.Bold = 1;
                table.Cell(6, 2).Range.Text = (string)source.RegisterPublishIssue;
                table.Cell(6, 3).Range.Text = "注册公告日期";
                table.Cell(6, 3).Range.Font.Bold = 1;
                // Unlike the other fields, this dynamic value is assigned to Text without a string
                // cast.
                table.Cell(6, 4).Range.Text = source.RegisterPublishDate;
                table.Cell(7, 1).Range.Text = "商标类型";
                table.Cell(7, 1).Range.Font.Bold = 1;
                table.Cell(7, 2).Range.Text = (string)source.MarkType;
                table.Cell(7, 3).Range.Text = "是否共有商标";
                table.Cell(7, 3).Range.Font.Bold = 1;
                table.Cell(7, 4).Range.Text = (string)source.IsCommon;
                table.Cell(8, 1).Range.Text = "申请人名称";
                table.Cell(8, 1).Range.Font.Bold = 1;
                table.Cell(8, 2).Range.Text = (string)source.HolderNameCn;
                // From row 8 down, each value merges from column 2 through column 5, since the
                // picture block sits above these rows.
                table.Cell(8, 2).Merge(table.Cell(8, 5));
                table.Cell(9, 1).Range.Text = "申请人地址";
                table.Cell(9, 1).Range.Font.Bold = 1;
                table.Cell(9, 2).Range.Text = (string)source.HolderAddrCn;
                table.Cell(9, 2).Merge(table.Cell(9, 5));
                table.Cell(10, 1).Range.Text = "专用权期限";
                table.Cell(10, 1).Range.Font.Bold = 1;
                table.Cell(10, 2).Range.Text = (string)source.StartEndDate;
                table.Cell(10, 2).Merge(table.Cell(10, 5));
                table.Cell(11, 1).Range.Text = "代理/办理机构";
                table.Cell(11, 1).Range.Font.Bold = 1;
                table.Cell(11, 2).Range.Text = (string)source.AgentName;
                table.Cell(11, 2).Merge(table.Cell(11, 5));
                table.Cell(12, 1).Range.Text = "类似群";
                table.Cell(12, 1).Range.Font.Bold = 1;
                table.Cell(12, 2).Range.Text = (string)source.MarkGroup;
                table.Cell(12, 2).Merge(table.Cell(12, 5));
                table.Cell(13, 1).Range.Text = "商品/服务名称";
                table.Cell(13, 1).Range.Font.Bold = 1;
                // A height of 150 points (about 5.3 cm) gives the goods list room, and the
                // at-least rule still lets the row grow.
                table.Cell(13, 1).Height = 150;
                table.Cell(13, 2).Range.Text = (string)source.Goods;
                table.Cell(13, 2).Height = 150;
                table.Cell(13, 2).Merge(table.Cell(13, 5));
                table.Cell(14, 1).Range.Text = "商标状态";
                table.Cell(14, 1).Range.Font.Bold = 1;
                table.Cell(14, 2).Range.Text = (string)source.IsValid;
                // The selection moves down one line and the cells are merged, so the status label
                // spans rows 14 and 15. The same is done for its value at (14,2) just below.
                table.Cell(14, 1).Select();
                unit = WdUnits.wdLine;
                count = 1;
                extend = WdMovementType.wdExtend;
                word.Selection.MoveDown(ref unit, ref count, ref extend);
                word.Selection.Cells.Merge();
                table.Cell(14, 2).Select();
                unit = WdUnits.wdLine;
                count = 1;
                extend = WdMovementType.wdExtend;
                word.Selection.MoveDown(ref unit, ref count, ref extend);
                word.Selection.Cells.Merge();
                // The right side of rows 14 and 15 holds the last bulletin and the last process,
                // each merged across columns 4 and 5.
                table.Cell(14, 3).Range.Text = "最后公告";
                table.Cell(14, 3).Range.Font.Bold = 1;
                table.Cell(14, 4).Range.Text = (string)source.LastPublishName;
                table.Cell(14, 4).Merge(table.Cell(14, 5));
                table.Cell(15, 3).Range.Text = "最后流程";
                table.Cell(15, 3).Range.Font.Bold = 1;
                table.Cell(15, 4).Range.Text = (string)source.LastProcessName;
                table.Cell(15, 4).Merge(table.Cell(15, 5));
            }
            else
            {
                //设置标题格式
                table.Rows[1].Range.Font.Bold = 1;
                //填充表头
                for (var i = 1; i <= cols; i++) table.Cell(1, i).Range.Text = table_head[i - 1];
                // k counts the data items from 1, and item k is written to table row k + 1, just
                // below the header.
                int k = 1;
                if (toWordType == ToWordType.QueryResult)
                {
                    // The query table uses 9-point text instead of the 10 points set for all
                    // tables.
                    table.Range.Font.Size = 9;
                    //填充表格内容
                    foreach (var v in source)
                    {
                        //控制新增表格的高度
                        table.Rows[k + 1].Height = 50;
                        table.Cell(k + 1, 1).Range.Text = v.ID.ToString();
                        table.Cell(k + 1, 2).Range.Text = v.MarkClass.ToString();
                        table.Cell(k + 1, 3).Range.Text = (string)v.MarkNo;
                        table.Cell(k + 1, 4).Range.Text = (string)v.MarkShowName;
                        if (QueryResult_ViewModel.Instance.ExportWithImg)
                        {
                            // A picture that cannot be added leaves cell 5 blank for that row. The
                            // remaining cells of the row are still filled.
                            try
                            {
                                string imagePath = (string)v.MarkImagePath;
                                object oFalse = false, oTrue = true;
                                object range = table.Cell(k + 1, 5).Range;
                                doc.Application.ActiveDocument.InlineShapes.AddPicture(imagePath, ref oFalse, ref oTrue, ref range);
                            }
                            catch (Exception)
                            {
                                table.Cell(k + 1, 5).Range.Text = "";
                            }
                            // With the picture column, the holder and the later fields shift one
                            // column to the right, into columns 6 to 9.
                            table.Cell(k + 1, 6).Range.Text = (string)v.HolderNameCn;
                            table.Cell(k + 1, 7).Range.Text = (string)v.ApplicationDate;
                            table.Cell(k + 1, 8).Range.Text = (string)v.RegisterPublishDate;
                            table.Cell(k + 1, 9).Range.Text = (string)v.IsValid;
                        }
                        else
                        {
                            // Without the picture column, the same four fields go into columns 5
                            // to 8.
                            table.Cell(k + 1, 5).Range.Text = (string)v.HolderNameCn;
                            table.Cell(k + 1, 6).Range.Text = (string)v.ApplicationDate;
                            table.Cell(k + 1, 7).Range.Text = (string)v.RegisterPublishDate;
                            table.Cell(k + 1, 8).Range.Text = (string)v.IsValid;
                        }
                        k++;
                    }
                }
                else if (toWordType == ToWordType.SWLC)
                {
                    //填充表格内容
                    foreach (var v in source)
                    {
                        table.Cell(k + 1, 1).Range.Text = v.ID.ToString();
                        table.Cell(k + 1, 2).Range.Text = (string)v.LiuchengDate;
                        table.Cell(k + 1, 3).Range.Text = (string)v.XiangMu;
                        table.Cell(k + 1, 4).Range.Text = (string)v.StepName;
                        table.Cell(k + 1, 5).Range.Text = (string)v.Inference;
                        k++;
                    }
                }
                else if (toWordType == ToWordType.SBGG)
                {
                    //填充表格内容
                    foreach (var v in source)
                    {
                        table.Cell(k + 1, 1).Range.Text = (string)v.PublishDate;
                        // IssueNo is converted with ToString rather than cast, because a string is
                        // needed for the cell text.
                        table.Cell(k + 1, 2).Range.Text = v.IssueNo.ToString();
                        table.Cell(k + 1, 3).Range.Text = (string)v.PublishName;
                        k++;
                    }
                }
                else if (toWordType == ToWordType.SPFW || toWordType == ToWordType.SBDAfw)
                {
                    //填充表格内容
                    foreach (var v in source)
                    {
                        table.Cell(k + 1, 1).Range.Text = v.ID.ToString();
                        table.Cell(k + 1, 2).Range.Text = (string)v.GoodsName;
                        table.Cell(k + 1, 3).Range.Text = (string)v.MarkGroup;
                        k++;
                    }
                }
            }

            // Word keeps a paragraph after a table. Setting its font to 5 points keeps that empty
            // line small below the table.
            doc.Paragraphs.Last.Range.Font.Size = 5;
            word.Selection.EndKey(oEndOfDoc, oMissing);

            //设置文件保存类型、文件名称
            object format = WdSaveFormat.wdFormatDocument;
            // SaveAs takes the file name as a ref object, which is why path is typed as object.
            // wdFormatDocument writes the binary .doc format.
            doc.SaveAs(ref path, ref format, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing);

            // The document is closed before Word quits, so the hidden instance ends with no open
            // document.
            doc.Close(ref oMissing, ref oMissing, ref oMissing);
            word.Quit(ref oMissing, ref oMissing, ref oMissing);//退出程序

        }
    }
}
