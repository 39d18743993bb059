// Stand-in for Microsoft.Office.Interop.Excel: the interfaces, members and enums that
// Class_ExcelExport calls, so that it compiles. Excel is a host program that these machines
// lack and Mono has no COM, so nothing here implements them and the export is not run.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        Workbooks Workbooks { get; }
        bool Visible { get; set; }
    }

    public interface Workbooks
    {
        Workbook Add(object Template);
    }

    public interface Workbook
    {
        Sheets Sheets { get; }
        object ActiveSheet { get; }
    }

    public interface Sheets
    {
        object this[object Index] { get; }
    }

    public interface Worksheet
    {
        string Name { get; set; }
        Range Cells { get; }
        Range UsedRange { get; }
    }

    public interface Range
    {
        dynamic this[object RowIndex, object ColumnIndex] { get; set; }
        int Row { get; }
        int Column { get; }
        int Count { get; }
        Range Rows { get; }
        Range Columns { get; }
        Range EntireRow { get; }
        Range EntireColumn { get; }
        Font Font { get; }
        Borders Borders { get; }
        object HorizontalAlignment { get; set; }
        object ColumnWidth { get; set; }
        object AutoFit();
        string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo);
    }

    public interface Font
    {
        object Bold { get; set; }
    }

    public interface Borders
    {
        object LineStyle { get; set; }
        object ColorIndex { get; set; }
    }

    public enum XlReferenceStyle
    {
        xlA1 = 1
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108
    }
}
