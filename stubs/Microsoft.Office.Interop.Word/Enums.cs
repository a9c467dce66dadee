// Stand-in for Word's interop enums: only the values ExportToWord names.
namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Each enum holds only the listed members; Word's own enums have many more.
    /// </summary>
    public enum WdPaperSize { wdPaperA4 }

    public enum WdOrientation { wdOrientPortrait }

    public enum WdHeaderFooterIndex { wdHeaderFooterEvenPages }

    public enum WdPageNumberStyle { wdPageNumberStyleNumberInDash }

    public enum WdPageNumberAlignment { wdAlignPageNumberCenter }

    public enum WdUnits { wdLine, wdStory }

    public enum WdMovementType { wdExtend }

    public enum WdParagraphAlignment { wdAlignParagraphLeft, wdAlignParagraphCenter }

    public enum WdRowHeightRule { wdRowHeightAtLeast }

    public enum WdCellVerticalAlignment { wdCellAlignVerticalCenter }

    public enum WdLineStyle { wdLineStyleSingle }

    public enum WdSaveFormat { wdFormatDocument }
}
