/*
 * Copies a DataTable into a new, visible Excel workbook through COM interop, and reformats two
 * known columns on the way. SendDataToExcel writes the header row and then every cell one at a
 * time. It then takes the sheet's UsedRange to bold the header, auto-fit and shade each header
 * column, draw borders and center the text. SetHeaderBold and AutoFitColumn carry out the bold and
 * width steps for it.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Reflection;
using Form_DatePicker;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;


namespace Energe_Demand_PC_Software
{
    /// <summary>
    /// Holds no state; each export call starts its own Excel instance.
    /// </summary>
    class Class_ExcelExport
    {
        /// <summary>
        /// Writes the table to a new visible Excel workbook: row 1 holds the column names and data
        /// starts on row 2, and every DataTable row is written.
        /// </summary>
        public void SendDataToExcel(System.Data.DataTable dgv, string sheetName)
        {
  
            //引用Microsoft.Office.Interop.Excel.dll  以下是輸出到Excel格式
            //實例化Excel應用程序 需要引入命名空間using Microsoft.Office.Interop.Excel;
            Microsoft.Office.Interop.Excel.Application myExcel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            // Adds a workbook with Excel's default sheets to the new Application.
            Microsoft.Office.Interop.Excel.Workbook myBook = myExcel.Workbooks.Add(Type.Missing);
            // The window is shown before any cell is filled, so the rows appear as they are
            // written.
            myExcel.Visible = true;
            Microsoft.Office.Interop.Excel.Worksheet mySheet = myBook.Sheets["Sheet1"] as Microsoft.Office.Interop.Excel.Worksheet;
            // The active sheet of the fresh workbook is the one that gets renamed and filled.
            mySheet = myBook.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            mySheet.Name = sheetName;
            int columnIndex = 0;
                // Excel cells are 1-based, so i runs from 1 to Count and reads DataTable column
                // i-1.
                for (int i = 1; i < dgv.Columns.Count + 1; i++)
                {
                    columnIndex++;
                    mySheet.Cells[1, columnIndex] = dgv.Columns[i - 1].ColumnName;//替换导出的excel中的列名
                }
            
            //填充表格内容
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                // The column counter restarts for each row, so it matches j+1.
                columnIndex = 0;
                for (int j = 0; j < dgv.Columns.Count; j++)
                {
                    columnIndex++;
                    // A 12-character dt_date is read as yyyyMMddHHmm, so "202403150930" becomes
                    // "2024-03-15 09:30".
                    if (dgv.Columns[j].ColumnName == "dt_date" && dgv.Rows[i][j].ToString().Count() == 12)
                    {

                        mySheet.Cells[i + 2, columnIndex] = dgv.Rows[i][j].ToString().Substring(0, 4) + "-" + dgv.Rows[i][j].ToString().Substring(4, 2) + "-" + dgv.Rows[i][j].ToString().Substring(6, 2) + " " + dgv.Rows[i][j].ToString().Substring(8, 2) + ":" + dgv.Rows[i][j].ToString().Substring(10, 2);
                    }
                    else if (dgv.Columns[j].ColumnName == "dt_date" && dgv.Rows[i][j].ToString().Count() == 10)
                    {

                        mySheet.Cells[i + 2, columnIndex] = dgv.Rows[i][j].ToString().Substring(0, 4) + "-" + dgv.Rows[i][j].ToString().Substring(4, 2) + "-" + dgv.Rows[i][j].ToString().Substring(6, 2) + " " + dgv.Rows[i][j].ToString().Substring(8, 2) + ":00";
                    }
                    else if (dgv.Columns[j].ColumnName == "tmpr" && dgv.Rows[i][j].ToString().Count() == 3)
                    {
                        // A 3-character tmpr gets a point before its last digit, so "253" becomes
                        // "25.3". Other lengths fall through unchanged.
                        mySheet.Cells[i + 2, columnIndex] = dgv.Rows[i][j].ToString().Substring(0, 2)+"."+dgv.Rows[i][j].ToString().Substring(2, 1);
                    }
                    else
                    {
                        // All other values are written as their ToString text, so a DBNull cell
                        // comes out empty.
                        mySheet.Cells[i + 2, columnIndex] = dgv.Rows[i][j].ToString();
                    }
                }
            }
           

            // UsedRange covers the header row and the data rows. The border and alignment steps
            // below apply to that block.
            Range range = mySheet.UsedRange;
            //获取Cell对象
            Microsoft.Office.Interop.Excel.Range c1 = mySheet.Cells[range.Row, range.Column] as Microsoft.Office.Interop.Excel.Range;
            Microsoft.Office.Interop.Excel.Range c2 = mySheet.Cells[(range.Row + range.Rows.Count), (range.Column + range.Columns.Count)] as Microsoft.Office.Interop.Excel.Range;
            object str1 = c1.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
            object str2 = c2.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
            //设置表头（第一行）粗体
            this.SetHeaderBold(mySheet, 1);

            //设置自动调整单元格宽度和颜色
            for (int columnIndex1 = 0; columnIndex1 < range.Columns.Count; columnIndex1++)
            {
                // Walks the used columns 1-based, so column 1 is A.
                this.AutoFitColumn(mySheet, columnIndex1 + 1);
                mySheet.Cells[1, columnIndex1 + 1].Interior.ColorIndex = 15;//第一行的顏色代入值
            }
            //设置边框实线
            range.Borders.LineStyle = 1;
            range.Borders.ColorIndex =1;
            

            range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
            // Releases this method's hold on the Application object. Nothing here closes the
            // workbook or quits Excel, so the window stays with the user.
            Marshal.ReleaseComObject(myExcel);
            Marshal.FinalReleaseComObject(myExcel);

        }
        /// <summary>
        /// 设置指定行列表头的粗体
        /// </summary>
        public void SetHeaderBold(Microsoft.Office.Interop.Excel.Worksheet worksheet, int row)
        {
            (worksheet.Cells[row, 1] as Microsoft.Office.Interop.Excel.Range).EntireRow.Font.Bold = true;
        }
        /// <summary>
        /// 设置Excel列宽
        /// </summary>
        public void SetColumnWidth(Microsoft.Office.Interop.Excel.Worksheet worksheet, int col, int width)
        {
            (worksheet.Cells[1, col] as Microsoft.Office.Interop.Excel.Range).EntireColumn.ColumnWidth = width;
        }
        /// <summary>
        /// 指定列自动调整显示格式
        /// </summary>
        public void AutoFitColumn(Microsoft.Office.Interop.Excel.Worksheet worksheet, int col)
        {
            (worksheet.Cells[1, col] as Microsoft.Office.Interop.Excel.Range).EntireColumn.AutoFit();
        }
    }
}
