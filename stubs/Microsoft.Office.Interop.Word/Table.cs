// Stand-in for Word's table types: a grid of cell ranges; merged cells pass their content to the
// first cell and drop out of the saved row.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class Tables
    {
        private readonly Document document;

        internal Tables(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Inserts the table before the paragraph that holds Range, which then follows the table;
        /// for any other range the table goes at the end, followed by a new empty paragraph.
        /// </summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            var table = new Table(document, NumRows, NumColumns);
            // Only a paragraph's own Range object is matched, by reference, and both ref behaviour
            // arguments are ignored; Word instead puts the table at the given range, replacing
            // that range's text when it isn't collapsed.
            int at = document.Blocks.FindIndex(b => b is Paragraph p && p.Range == Range);
            if (at >= 0)
            {
                document.Blocks.Insert(at, table);
            }
            else
            {
                document.Blocks.Add(table);
                document.Blocks.Add(new Paragraph());
            }
            return table;
        }
    }

    public class Table
    {
        private readonly Cell[,] cells;

        internal Table(Document document, int rows, int columns)
        {
            Document = document;
            cells = new Cell[rows, columns];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                    cells[r, c] = new Cell(this, r + 1, c + 1);
            Rows = new Rows(rows);
            Columns = new Columns(columns);
        }

        internal Document Document { get; }

        public Borders Borders { get; } = new Borders();

        public Rows Rows { get; }

        public Columns Columns { get; }

        /// <summary>
        /// An empty range of its own: unlike Word's Table.Range, it holds none of the cells' text
        /// and is not saved.
        /// </summary>
        public Range Range { get; } = new Range();

        public Cell Cell(int Row, int Column) => cells[Row - 1, Column - 1];

        /// <summary>Merges the block of cells from (top, left) to (bottom, right) into the first.</summary>
        internal void Merge(int top, int left, int bottom, int right)
        {
            Cell first = Cell(top, left);
            for (int r = top; r <= bottom; r++)
            {
                for (int c = left; c <= right; c++)
                {
                    Cell cell = Cell(r, c);
                    if (cell == first || cell.MergedAway)
                        continue;
                    first.Range.Append(cell.Range);
                    cell.MergedAway = true;
                }
            }
        }

        internal IEnumerable<string> RowLines()
        {
            for (int r = 0; r < cells.GetLength(0); r++)
            {
                var row = new List<string>();
                for (int c = 0; c < cells.GetLength(1); c++)
                {
                    if (!cells[r, c].MergedAway)
                        row.Add(cells[r, c].Range.CellText());
                }
                yield return string.Join("\t", row);
            }
        }
    }

    public class Rows
    {
        private readonly Row[] rows;

        internal Rows(int count)
        {
            rows = Enumerable.Range(0, count).Select(_ => new Row()).ToArray();
        }

        internal int Count => rows.Length;

        public WdRowHeightRule HeightRule { get; set; }

        public float Height { get; set; }

        public Row this[int Index] => rows[Index - 1];
    }

    public class Row
    {
        /// <summary>
        /// Likewise empty and not saved, rather than the row's cells as in Word.
        /// </summary>
        public Range Range { get; } = new Range();

        public float Height { get; set; }
    }

    public class Columns
    {
        private readonly Column[] columns;

        internal Columns(int count)
        {
            columns = Enumerable.Range(0, count).Select(_ => new Column()).ToArray();
        }

        public Column this[int Index] => columns[Index - 1];
    }

    public class Column
    {
        public float Width { get; set; }
    }

    public class Cell
    {
        private readonly Table table;
        private readonly int row, column;

        internal Cell(Table table, int row, int column)
        {
            this.table = table;
            this.row = row;
            this.column = column;
        }

        internal bool MergedAway { get; set; }

        public Range Range { get; } = new Range();

        public float Height { get; set; }

        public void Select()
        {
            table.Document.Application.Selection.SelectCell(table, row, column);
        }

        public void Merge(Cell MergeTo)
        {
            table.Merge(row, column, MergeTo.row, MergeTo.column);
        }
    }

    /// <summary>Cells of a table range (formatting only) or of the selection (can be merged).</summary>
    public class Cells
    {
        private readonly Table table;
        private readonly int top, left, bottom, right;

        internal Cells()
        {
        }

        internal Cells(Table table, int top, int left, int bottom, int right)
        {
            this.table = table;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
        }

        public WdCellVerticalAlignment VerticalAlignment { get; set; }

        public void Merge()
        {
            // With no table, as for the Cells of a table's or row's Range, Merge does nothing,
            // while Word merges those cells.
            table?.Merge(top, left, bottom, right);
        }
    }

    public class Borders
    {
        public int Enable { get; set; }

        public WdLineStyle OutsideLineStyle { get; set; }

        public WdLineStyle InsideLineStyle { get; set; }
    }
}
