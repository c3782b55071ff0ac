using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using GarbeTia;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Apps.Tests
{
    // 005_GarbeTia: the rules its reports rest on, behind the licence check and without a window.
    public class GarbeTiaTests
    {
        [Theory]
        [InlineData(69677, "12345", 2, 12.35)]  // divided by 1000, midpoint away from zero
        [InlineData(69666, "1250", 0, 125.0)]   // divided by 10
        [InlineData(0, "2.5", 0, 3.0)]          // unknown unit: rounded only
        public void FormatRoundedValueScalesByUnitAndRoundsAwayFromZero(int unitId, string value, int decimals, double expected)
        {
            RevisionReportParser parser = new RevisionReportParser(null);

            Assert.Equal(expected.ToString(), parser.FormatRoundedValue(StringTable.Decode(unitId), value, decimals));
            Assert.Equal("abc", parser.FormatRoundedValue(StringTable.Decode(unitId), "abc", decimals));
        }

        [Theory]
        [InlineData("1000.0004", "NoChange;")]
        [InlineData("1000.5", "\"changed\";")]
        public void PartLogRowFlagsLocalGeometryChangeBeyondTolerance(string newZ, string expected)
        {
            // The text parts report (mainform.17.cs) compares old and new coordinates of a part.
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            form.csLocalization = new pelnovel.CSLocalization("none");
            List<string> columns = new List<string> { "U_GEOMETRY_LOCAL" };
            PartHeader header = new PartHeader(ref columns);
            header.geometryLocal = true;
            StreamWriter writer = new StreamWriter(new MemoryStream());
            List<int> oldIds = new List<int>();
            object[] arguments = { writer, new List<string> { "0", "0", newZ }, columns, header, new List<int>(), oldIds,
                new List<string> { "0", "0", "1000" }, 1, new RevisionReportParser(form) };
            typeof(MainForm).GetMethod("CreatePartLogHeader", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);

            writer.Flush();
            writer.BaseStream.Position = 0;
            Assert.Equal(expected, new StreamReader(writer.BaseStream).ReadLine());
        }

        [Fact]
        public void ExcelSheetWriterFillsRowsWithStyledCells()
        {
            ExcelSheetWriter writer = new ExcelSheetWriter();
            writer.WriteCell("a", ExcelSheetWriter.CellStyle.Bold, ExcelSheetWriter.CellStyle.BottomBorder);
            writer.WriteHighlightedCell("b", true);
            writer.NextRow();
            writer.WriteCell("c");

            Excel.Range first = writer.Worksheet.Cells[1, 1];
            Excel.Range second = writer.Worksheet.Cells[1, 2];
            Excel.Range third = writer.Worksheet.Cells[2, 1];
            Assert.Equal(new object[] { "a", "b", "c" }, new[] { first.Value, second.Value, third.Value });
            Assert.True(first.Font.Bold);
            Assert.Equal(ColorTranslator.ToOle(Color.Black), first.Borders[Excel.XlBordersIndex.xlEdgeBottom].Color);
            Assert.Null(first.Borders[Excel.XlBordersIndex.xlEdgeTop].Color);
            Assert.Equal(ColorTranslator.ToOle(Color.Yellow), second.Interior.Color);
        }
    }
}
