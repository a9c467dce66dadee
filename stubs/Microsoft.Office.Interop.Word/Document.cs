// Stand-in for Word's Document, Range and paragraph types: text, tables and picture names are
// kept in order, and SaveAs writes them as plain UTF-8 text.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        /// <summary>Paragraphs and tables in document order; the last one is always a paragraph.</summary>
        internal readonly List<object> Blocks = new List<object> { new Paragraph() };

        internal Document(Application application)
        {
            Application = application;
            Paragraphs = new Paragraphs(this);
            Content = new Range(this);
            Tables = new Tables(this);
            InlineShapes = new InlineShapes(application);
        }

        public Application Application { get; }

        public PageSetup PageSetup { get; } = new PageSetup();

        public Paragraphs Paragraphs { get; }

        public Range Content { get; }

        public Tables Tables { get; }

        public InlineShapes InlineShapes { get; }

        /// <summary>
        /// Writes the document to FileName as UTF-8 text: one line per paragraph, one line per
        /// table row with its cells tab-separated, and "[图片] path" for each picture. The other
        /// arguments (format and save options) are ignored.
        /// </summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object option3, ref object option4,
            ref object option5, ref object option6, ref object option7, ref object option8, ref object option9,
            ref object option10, ref object option11, ref object option12, ref object option13, ref object option14,
            ref object option15, ref object option16)
        {
            var lines = new List<string>();
            foreach (object block in Blocks)
            {
                if (block is Paragraph paragraph)
                {
                    lines.Add(paragraph.Range.Text);
                    lines.AddRange(paragraph.Range.Pictures.Select(p => "[图片] " + p));
                }
                else
                {
                    lines.AddRange(((Table)block).RowLines());
                }
            }
            File.WriteAllLines((string)FileName, lines, new UTF8Encoding(false));
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class PageSetup
    {
        public WdPaperSize PaperSize { get; set; }

        public WdOrientation Orientation { get; set; }

        public float TopMargin { get; set; }

        public float BottomMargin { get; set; }

        public float LeftMargin { get; set; }

        public float RightMargin { get; set; }

        public float HeaderDistance { get; set; }
    }

    public class Paragraphs
    {
        private readonly Document document;

        internal Paragraphs(Document document)
        {
            this.document = document;
        }

        public Paragraph Last => document.Blocks.OfType<Paragraph>().Last();
    }

    public class Paragraph
    {
        public Range Range { get; } = new Range();
    }

    /// <summary>
    /// The range of a paragraph, a cell, a row or a table, or a document's Content. Formatting is
    /// kept but not saved.
    /// </summary>
    public class Range
    {
        private readonly Document document;
        private string text = "";

        internal Range()
        {
        }

        internal Range(Document document)
        {
            this.document = document;
        }

        internal List<string> Pictures { get; } = new List<string>();

        public string Text
        {
            get => text;
            set => text = value ?? "";
        }

        public Font Font { get; } = new Font();

        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();

        public Cells Cells { get; } = new Cells();

        /// <summary>
        /// On a document's Content, appends to the last paragraph and starts a new paragraph at
        /// each line break; elsewhere appends to this range's text.
        /// </summary>
        public void InsertAfter(string Text)
        {
            if (document == null)
            {
                this.Text += Text;
                return;
            }
            string[] parts = (Text ?? "").Replace("\r\n", "\n").Split('\r', '\n');
            document.Paragraphs.Last.Range.Text += parts[0];
            foreach (string part in parts.Skip(1))
            {
                var paragraph = new Paragraph();
                paragraph.Range.Text = part;
                document.Blocks.Add(paragraph);
            }
        }

        /// <summary>Text and pictures on one line, as a table cell is saved.</summary>
        internal string CellText()
        {
            var parts = new List<string>();
            if (text.Length > 0)
                parts.Add(text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' '));
            parts.AddRange(Pictures.Select(p => "[图片] " + p));
            return string.Join(" ", parts);
        }

        /// <summary>Takes over another range's text and pictures, as merging cells does.</summary>
        internal void Append(Range other)
        {
            if (other.text.Length > 0)
                text = text.Length > 0 ? text + " " + other.text : other.text;
            Pictures.AddRange(other.Pictures);
        }
    }

    public class Font
    {
        public string Name { get; set; }

        public int Bold { get; set; }

        public float Size { get; set; }
    }

    public class ParagraphFormat
    {
        public float LineSpacing { get; set; }

        public float FirstLineIndent { get; set; }

        public WdParagraphAlignment Alignment { get; set; }
    }

    public class InlineShapes
    {
        private readonly Application application;

        internal InlineShapes(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Records the picture's file name (or URL) in Range, or at the selection when Range is not
        /// a Range. The file itself is not read.
        /// </summary>
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            Range target = Range as Range ?? application.Selection.Range;
            target.Pictures.Add(FileName);
            return new InlineShape();
        }
    }

    public class InlineShape
    {
    }
}
