/*
 * Fills one Excel worksheet cell by cell through Excel's COM automation, then saves it to disk and
 * shuts Excel down. A row and column cursor starts at the top-left cell. Each write lands at the
 * cursor and moves it one column right, and NextRow moves it to column 1 of the next row. Callers
 * write cells, call NextRow between lines, and call SaveWorkbook once at the end. After that the
 * Excel objects are released and the writer cannot be used again.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;

using Excel = Microsoft.Office.Interop.Excel;

class ExcelSheetWriter
{

    #region Private variables
    public Excel.Workbook Workbook;
    public Excel.Worksheet Worksheet;

    // Current column
    private int column = 1;
    /// <summary>
    /// The Excel instance started by the constructor stays running until SaveWorkbook quits and
    /// releases it.
    /// </summary>
    private Excel.Application excelApp;

    // Missing argument value
    private object missing = System.Reflection.Missing.Value;

    // Current row
    private int row = 1;

    // Cell format
    public enum CellStyle
    {
        None,
        Text,
        Bold,
        TopBorder,
        BottomBorder,
        LeftBorder,
        RightBorder,
        // Further formats the report writers pass; WriteCell applies none of them.
        AlignLeft,
        AlignRight,
        Border,
        Center,
        Centered,
        Italic,
        JustifyLeft,
        N9,
        N9B,
        New,
        Normal,
        Number,
        Numeric,
        Right,
        Subscript
    }

    #endregion

    /// <summary>
    /// Opens a new workbook in Excel; its first sheet is the one written.
    /// </summary>
    public ExcelSheetWriter()
    {
        excelApp = new Excel.Application();
        Workbook = excelApp.Workbooks.Add(missing);
        Worksheet = (Excel.Worksheet)Workbook.ActiveSheet;
    }

    #region Next column
    /// <summary>
    /// Move to the next column
    /// </summary>
    public void NextColumn()
    {
        column++;
    }
    #endregion

    #region Add text
    /// <summary>
    /// Add text
    /// </summary>
    /// <param name="text">Text</param>
    /// <param name="styles">Formatting</param>
    public void WriteCell(string text, params CellStyle[] styles)
    {
        // Excel cells are 1-based, so the first write of a new writer goes to the top-left cell.
        Worksheet.Cells[row, column] = text;

        // Each style acts on the cell just written, because column is advanced only after this
        // loop.
        foreach (CellStyle style in styles)
        {
            switch (style)
            {
                case CellStyle.Bold:
                    Worksheet.Cells[row, column].Font.Bold = true;
                    break;
                case CellStyle.BottomBorder:
                    Worksheet.Cells[row, column].Borders[Excel.XlBordersIndex.xlEdgeBottom].Color = ColorTranslator.ToOle(Color.Black);
                    break;
                case CellStyle.LeftBorder:
                    Worksheet.Cells[row, column].Borders[Excel.XlBordersIndex.xlEdgeLeft].Color = ColorTranslator.ToOle(Color.Black);
                    break;
                case CellStyle.RightBorder:
                    Worksheet.Cells[row, column].Borders[Excel.XlBordersIndex.xlEdgeRight].Color = ColorTranslator.ToOle(Color.Black);
                    break;
                case CellStyle.TopBorder:
                    Worksheet.Cells[row, column].Borders[Excel.XlBordersIndex.xlEdgeTop].Color = ColorTranslator.ToOle(Color.Black);
                    break;
                case CellStyle.Text:
                    object textCell = Worksheet.Cells[row, column];
                    // Sets a cell property, named by a StringTable entry, to a value from another
                    // StringTable entry through late binding.
                    textCell.GetType().InvokeMember(StringTable.Decode(5548), BindingFlags.SetProperty, null, textCell, new object[] { StringTable.Decode(5553) });
                    break;
            }
        }

        // For example, three writes starting at column 1 leave column at 4, ready for the next
        // cell.
        column++;
    }
    #endregion

    #region Add text with highlighting
    public void WriteHighlightedCell(string text, bool highlight, params CellStyle[] styles)
    {
        if (highlight)
            Worksheet.Cells[row, column].Interior.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Yellow);

        WriteCell(text, styles);
    }
    #endregion

    #region Next row
    /// <summary>
    /// New line
    /// </summary>
    public void NextRow()
    {
        row++;
        column = 1;
    }
    #endregion

    #region End (close file)
    public void SaveWorkbook(string path)
    {
        FileInfo file = new FileInfo(path);
        if (file.Exists)
        {
            FileInfo existing = file;
            // Deleting a read-only file fails, so the flag is cleared first.
            existing.IsReadOnly = false;
            existing.Delete();
        }

        Workbook.SaveAs(path, Excel.XlFileFormat.xlWorkbookNormal, missing, missing, missing, missing, Excel.XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, missing);
        Workbook.Close(true, missing, missing);
        excelApp.Quit();

        // Released from the innermost object outward, after Excel has quit.
        ReleaseObject(Worksheet);
        ReleaseObject(Workbook);
        ReleaseObject(excelApp);
    }
    #endregion

    #region Release resources
    private void ReleaseObject(object comObject)
    {
        try
        {
            Marshal.ReleaseComObject(comObject);
            comObject = null;
        }
        catch
        {
            comObject = null;
        }
        finally
        {
            // Runs whether or not the release threw, so a collection follows every release.
            GC.Collect();
        }
    }
    #endregion

}
