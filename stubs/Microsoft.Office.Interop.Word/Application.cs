// Stand-in for Word's Application, Documents and Selection: no Word runs; documents live in memory.
using System;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Holds Application.Application, which a class cannot declare under its own name.
    /// </summary>
    public abstract class _Application
    {
        public Application Application => (Application)this;
    }

    public class Application : _Application
    {
        public Application()
        {
            Documents = new Documents(this);
            Selection = new Selection(this);
        }

        public bool Visible { get; set; }

        public Documents Documents { get; }

        public Selection Selection { get; }

        public Document ActiveDocument { get; internal set; }

        public float CentimetersToPoints(float Centimeters) => Centimeters * 72f / 2.54f;

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Documents
    {
        private readonly Application application;

        internal Documents(Application application)
        {
            this.application = application;
        }

        public Document Add(object Template, object NewTemplate, object DocumentType, object Visible)
        {
            return Add(ref Template, ref NewTemplate, ref DocumentType, ref Visible);
        }

        /// <summary>A new empty document, made the active one, with the selection at its start.</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var document = new Document(application);
            application.ActiveDocument = document;
            application.Selection.SelectRange(document.Paragraphs.Last.Range);
            return document;
        }
    }

    /// <summary>
    /// Either a paragraph's range or, after Cell.Select, a run of cells in one column of a table
    /// that MoveDown can extend.
    /// </summary>
    public class Selection
    {
        private readonly Application application;
        private Table table;
        private int top, bottom, column;

        internal Selection(Application application)
        {
            this.application = application;
        }

        public Sections Sections { get; } = new Sections();

        public Range Range { get; private set; } = new Range();

        public ParagraphFormat ParagraphFormat => Range.ParagraphFormat;

        public Cells Cells => table == null ? new Cells() : new Cells(table, top, column, bottom, column);

        public void EndKey(object Unit, object Extend)
        {
            EndKey(ref Unit, ref Extend);
        }

        /// <summary>Goes to the end of the active document (the callers pass wdStory).</summary>
        public void EndKey(ref object Unit, ref object Extend)
        {
            SelectRange(application.ActiveDocument.Paragraphs.Last.Range);
        }

        /// <summary>In a table, extends the selection Count rows down (wdExtend) or moves it.</summary>
        public void MoveDown(ref object Unit, ref object Count, ref object Extend)
        {
            if (table == null)
                return;
            bottom = Math.Min(bottom + Convert.ToInt32(Count), table.Rows.Count);
            if (!Equals(Extend, WdMovementType.wdExtend))
                top = bottom;
            Range = table.Cell(top, column).Range;
        }

        internal void SelectRange(Range range)
        {
            table = null;
            Range = range;
        }

        internal void SelectCell(Table table, int row, int column)
        {
            this.table = table;
            top = bottom = row;
            this.column = column;
            Range = table.Cell(row, column).Range;
        }
    }

    public class Sections
    {
        private readonly Section section = new Section();

        public Section this[int Index] => section;
    }

    public class Section
    {
        public HeaderFooters Headers { get; } = new HeaderFooters();

        public HeaderFooters Footers { get; } = new HeaderFooters();
    }

    public class HeaderFooters
    {
        private readonly HeaderFooter headerFooter = new HeaderFooter();

        public HeaderFooter this[WdHeaderFooterIndex Index] => headerFooter;
    }

    public class HeaderFooter
    {
        public PageNumbers PageNumbers { get; } = new PageNumbers();
    }

    /// <summary>Settings are kept; page numbers are not written to the saved text.</summary>
    public class PageNumbers
    {
        public WdPageNumberStyle NumberStyle { get; set; }

        public int HeadingLevelForChapter { get; set; }

        public bool IncludeChapterNumber { get; set; }

        public bool RestartNumberingAtSection { get; set; }

        public int StartingNumber { get; set; }

        public void Add(ref object PageNumberAlignment, ref object FirstPage)
        {
        }
    }
}
