// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel); there is no Excel here.
// It keeps the cells the code writes (values and styles) and, on SaveAs, writes every sheet to the
// file as tab-separated rows, so a run can read them back. Only the members 005 calls.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlBordersIndex
    {
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10
    }

    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143
    }

    public enum XlSaveAsAccessMode
    {
        xlExclusive = 3
    }

    public class Application
    {
        public Workbooks Workbooks = new Workbooks();

        // There is no Excel process to end.
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        public string Author;
        public string Title;
        /// <summary>
        /// The worksheet list counts from 0, so the first sheet is Worksheets[0]. Excel's
        /// Worksheets collection counts from 1. ActiveSheet here is always that first sheet, even
        /// though Excel's active sheet can change.
        /// </summary>
        public List<Worksheet> Worksheets = new List<Worksheet>();

        public Workbook()
        {
            Worksheets.Add(new Worksheet(this));
        }

        public Worksheet ActiveSheet
        {
            get { return Worksheets[0]; }
        }

        /// <summary>
        /// The file format, passwords, access mode and the other arguments are ignored. Only cell
        /// values are written, as text; Font, Interior and Borders settings are never saved. Excel
        /// instead writes a workbook in the requested format, with its formatting.
        /// </summary>
        public void SaveAs(object fileName, object fileFormat, object password, object writeResPassword, object readOnlyRecommended,
            object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage,
            object textVisualLayout, object local)
        {
            StringBuilder text = new StringBuilder();
            foreach (Worksheet sheet in Worksheets)
            {
                sheet.AppendRows(text);
            }
            File.WriteAllText((string)fileName, text.ToString());
        }

        public void Close(object saveChanges, object fileName, object routeWorkbook)
        {
        }
    }

    public class Worksheet
    {
        public string Name;
        public Workbook Workbook;
        public Range Cells;

        public Worksheet(Workbook workbook)
        {
            Workbook = workbook;
            Cells = new Range();
        }

        internal void AppendRows(StringBuilder text)
        {
            int lastRow = 0;
            int lastColumn = 0;
            foreach (KeyValuePair<int, int> key in Cells.cells.Keys)
            {
                lastRow = System.Math.Max(lastRow, key.Key);
                lastColumn = System.Math.Max(lastColumn, key.Value);
            }
            for (int r = 1; r <= lastRow; r++)
            {
                for (int c = 1; c <= lastColumn; c++)
                {
                    Range cell;
                    if (c > 1)
                        text.Append('\t');
                    if (Cells.cells.TryGetValue(new KeyValuePair<int, int>(r, c), out cell) && cell.Value != null)
                        text.Append(cell.Value);
                }
                text.AppendLine();
            }
        }
    }

    /// <summary>The sheet's cells (indexed by row and column from 1) or one cell.</summary>
    public class Range
    {
        internal Dictionary<KeyValuePair<int, int>, Range> cells = new Dictionary<KeyValuePair<int, int>, Range>();

        public object Value;
        public Font Font = new Font();
        public Interior Interior = new Interior();
        public Borders Borders = new Borders();

        public dynamic this[object row, object column]
        {
            get { return GetCell(row, column); }
            set { GetCell(row, column).Value = value; }
        }

        private Range GetCell(object row, object column)
        {
            KeyValuePair<int, int> key = new KeyValuePair<int, int>(System.Convert.ToInt32(row), System.Convert.ToInt32(column));
            Range cell;
            if (!cells.TryGetValue(key, out cell))
            {
                cell = new Range();
                cells[key] = cell;
            }
            return cell;
        }
    }

    public class Font
    {
        public bool Bold;
    }

    public class Interior
    {
        public object Color;
    }

    public class Border
    {
        public object Color;
    }

    public class Borders
    {
        private Dictionary<XlBordersIndex, Border> borders = new Dictionary<XlBordersIndex, Border>();

        public Border this[XlBordersIndex index]
        {
            get
            {
                Border border;
                if (!borders.TryGetValue(index, out border))
                {
                    border = new Border();
                    borders[index] = border;
                }
                return border;
            }
        }
    }
}
