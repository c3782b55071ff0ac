/*
 * Tests that exercise the report rules in MainForm, RevisionReportParser and ExcelSheetWriter
 * without showing a window. Most tests build a MainForm whose constructor never ran, set by
 * reflection just the private fields the method under test reads, and call that private method by
 * name. Output is read back from a StreamWriter over a MemoryStream, from a temporary file, or
 * from a field the method fills. Tests that write files or change environment variables undo this
 * in a finally block, so a failed assertion leaves no files and no changed variables for later
 * tests.
 */
using System;
using System.Collections;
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
        /// <summary>
        /// Each row gives a unit code for StringTable.Decode, the raw value, the decimals and the
        /// expected result. For example, "2.5" with code 0 and zero decimals becomes 3 because it
        /// is rounded away from zero; banker's rounding would give 2.
        /// </summary>
        [Theory]
        [InlineData(69677, "12345", 2, 12.35)]  // divided by 1000, midpoint away from zero
        [InlineData(69666, "1250", 0, 125.0)]   // divided by 10
        [InlineData(0, "2.5", 0, 3.0)]          // unknown unit: rounded only
        public void FormatRoundedValueScalesByUnitAndRoundsAwayFromZero(int unitId, string value, int decimals, double expected)
        {
            // The parser gets no form, so this test depends on FormatRoundedValue not reading one.
            RevisionReportParser parser = new RevisionReportParser(null);

            // Both sides are compared as strings, so the expected double goes through ToString as
            // well: 125.0 becomes "125" and 3.0 becomes "3".
            Assert.Equal(expected.ToString(), parser.FormatRoundedValue(StringTable.Decode(unitId), value, decimals));
            // Text that does not parse as a number comes back unchanged, whatever the unit and
            // decimals.
            Assert.Equal("abc", parser.FormatRoundedValue(StringTable.Decode(unitId), "abc", decimals));
        }

        /// <summary>
        /// The old z is 1000, so the first row is 0.0004 away and the second is 0.5 away. The
        /// tolerance lies between these two differences.
        /// </summary>
        [Theory]
        [InlineData("1000.0004", "NoChange;")]
        [InlineData("1000.5", "\"changed\";")]
        public void PartLogRowFlagsLocalGeometryChangeBeyondTolerance(string newZ, string expected)
        {
            // The text parts report (MainForm.PartLogHeader.cs) compares old and new coordinates of a part.
            MainForm form = UnbuiltForm();
            // On an unbuilt form csLocalization starts out null, so one is given here before the
            // method runs.
            form.csLocalization = new pelnovel.CSLocalization("none");
            List<string> columns = new List<string> { "U_GEOMETRY_LOCAL" };
            // PartHeader takes the column list by ref. The geometryLocal flag is then set by hand,
            // next to the U_GEOMETRY_LOCAL column.
            PartHeader header = new PartHeader(ref columns);
            header.geometryLocal = true;
            StreamWriter writer = new StreamWriter(new MemoryStream());
            List<int> oldIds = new List<int>();
            // Arguments in the method's order: writer, new x/y/z, columns, header, an id list,
            // oldIds, old x/y/z, the number 1, and a parser bound to this form.
            object[] arguments = { writer, new List<string> { "0", "0", newZ }, columns, header, new List<int>(), oldIds,
                new List<string> { "0", "0", "1000" }, 1, new RevisionReportParser(form) };
            // The method is private, so it is found by name through reflection. Any exception it
            // throws reaches the test wrapped in a TargetInvocationException.
            typeof(MainForm).GetMethod("CreatePartLogHeader", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);

            // Flush first so that buffered text reaches the MemoryStream, then rewind it. Only the
            // first written line is checked.
            writer.Flush();
            writer.BaseStream.Position = 0;
            Assert.Equal(expected, new StreamReader(writer.BaseStream).ReadLine());
        }

        [Fact]
        public void ExcelSheetWriterFillsRowsWithStyledCells()
        {
            // Each write goes to the next column of the current row. NextRow starts again at the
            // first column of the following row, so "c" lands in cell (2,1).
            ExcelSheetWriter writer = new ExcelSheetWriter();
            writer.WriteCell("a", ExcelSheetWriter.CellStyle.Bold, ExcelSheetWriter.CellStyle.BottomBorder);
            writer.WriteHighlightedCell("b", true);
            writer.NextRow();
            writer.WriteCell("c");

            // Excel ranges are indexed from 1, row first and then column.
            Excel.Range first = writer.Worksheet.Cells[1, 1];
            Excel.Range second = writer.Worksheet.Cells[1, 2];
            Excel.Range third = writer.Worksheet.Cells[2, 1];
            Assert.Equal(new object[] { "a", "b", "c" }, new[] { first.Value, second.Value, third.Value });
            Assert.True(first.Font.Bold);
            // Excel reports colours as OLE values, so the expected black is converted the same
            // way. Only the bottom edge has a colour; the top edge stays null.
            Assert.Equal(ColorTranslator.ToOle(Color.Black), first.Borders[Excel.XlBordersIndex.xlEdgeBottom].Color);
            Assert.Null(first.Borders[Excel.XlBordersIndex.xlEdgeTop].Color);
            // WriteHighlightedCell with true fills the cell yellow.
            Assert.Equal(ColorTranslator.ToOle(Color.Yellow), second.Interior.Color);
        }

        // A form whose constructor never ran, for the methods under test; it is kept from the
        // finalizer, whose WinForms teardown would run against window state that was never made.
        private static MainForm UnbuiltForm()
        {
            // GetUninitializedObject runs no constructor and no field initializer, so every field
            // starts as null, zero or false.
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            GC.SuppressFinalize(form);
            return form;
        }

        // An unbuilt form with the localization, the model and both session lists on one
        // session, as the report writers read them.
        private static MainForm SessionReportForm()
        {
            MainForm form = UnbuiltForm();
            form.csLocalization = new pelnovel.CSLocalization("none");
            SetField(form, "model", new Tekla.Structures.Model.Model());
            // Each box gets its own ListBox holding one session, selected at index 0.
            foreach (string box in new[] { "rightListBox", "leftListBox" })
            {
                System.Windows.Forms.ListBox list = new System.Windows.Forms.ListBox();
                list.Items.Add("2024-01-01 10:00:00");
                list.SelectedIndex = 0;
                SetField(form, box, list);
            }
            return form;
        }

        private static void SetField(object target, string name, object value)
        {
            // Public and non-public fields of MainForm are both found. If no field has this name,
            // GetField returns null and SetValue throws.
            typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void RevisionReportWithoutWorkbookReadsTheChangedPartsTemplateValue()
        {
            // The parts report when the report file cannot be opened (createWorkbook false): the
            // text rows of changed parts still take their template value from the end of each row,
            // one before the row's last field, as the workbook's header count gives it.
            MainForm form = UnbuiltForm();
            form.csLocalization = new pelnovel.CSLocalization("none");
            // Every list this method touches is given empty, so only the pending rows feed the
            // report.
            form.boltsIdParts = new List<int>();
            form.newParts = new ArrayList();
            form.deletedParts = new ArrayList();
            form.saveSessionProgressBar = new System.Windows.Forms.ProgressBar();
            System.Windows.Forms.ListBox sessions = new System.Windows.Forms.ListBox();
            sessions.Items.Add("2024-01-01 10:00:00");
            sessions.SelectedIndex = 0;
            SetField(form, "rightListBox", sessions);
            // Both session boxes share one ListBox, so old and new point to the same session.
            SetField(form, "leftListBox", sessions);
            SetField(form, "statusLabel2", new System.Windows.Forms.Label());
            SetField(form, "openReportCheckBox", new System.Windows.Forms.CheckBox());
            ArrayList oldRow = new ArrayList();
            ArrayList newRow = new ArrayList();
            // Each row has 24 fields of "1", then a grade and a last "x", 26 fields in all. The
            // template value one before the last field is therefore the grade at index 24.
            for (int i = 0; i < 24; i++)
            {
                oldRow.Add("1");
                newRow.Add("1");
            }
            oldRow.AddRange(new object[] { "old grade", "x" });
            newRow.AddRange(new object[] { "new grade", "x" });
            // The old row comes first and the new row second.
            SetField(form, "pendingRows", new ArrayList { oldRow, newRow });

            // Arguments: file name, report name, createWorkbook set to false, and one template
            // column for GRADE.
            typeof(MainForm).GetMethod("WriteRevisionReport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form,
                new object[] { "parts.xls", "parts", false, new List<string> { StringTable.Decode(19104) + "GRADE" } });

            ArrayList sections = (ArrayList)typeof(MainForm).GetField("reportSections", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // The first section is one string: "1", the decoded piece, the new row's grade, then
            // the same piece again. The old grade does not appear.
            Assert.Equal(new List<string> { "1" + StringTable.Decode(7748) + "new grade" + StringTable.Decode(7748) }, sections[0]);
        }

        [Fact]
        public void RevisionFileIsWrittenWhenTheOutputFolderOptionIsNotSet()
        {
            // The revisions text file goes to the model folder when the output folder option has
            // no dot (here: it is not set at all).
            string folder = Path.Combine(Path.GetTempPath(), "garbetia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The previous TS_MODEL_PATH is kept so that the finally block can restore it.
            string modelPath = Environment.GetEnvironmentVariable("TS_MODEL_PATH");
            Environment.SetEnvironmentVariable("TS_MODEL_PATH", folder);
            // The option variable named by the decoded string is set to the model folder itself,
            // which has no dot in its path.
            Environment.SetEnvironmentVariable(StringTable.Decode(6695), folder);
            try
            {
                MainForm form = UnbuiltForm();
                SetField(form, "model", new Tekla.Structures.Model.Model());
                // reportSections holds two line lists followed by a plain string.
                SetField(form, "reportSections", new ArrayList { new List<string> { "BEAM 1" }, new List<string> { "COLUMN 2" }, "Model" });

                // ExportRevisionFile takes no parameters, so Invoke gets null for its arguments.
                typeof(MainForm).GetMethod("ExportRevisionFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);

                string text = File.ReadAllText(Path.Combine(folder, StringTable.Decode(20007)));
                Assert.Contains("BEAM 1", text);
                Assert.Contains("COLUMN 2", text);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TS_MODEL_PATH", modelPath);
                Environment.SetEnvironmentVariable(StringTable.Decode(6695), null);
                // Deleting recursively removes the written file along with the folder.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AssemblyTextReportWritesWeldChangedCellWithoutChangedColumn()
        {
            // The assembly text report (MainForm.ExportRevisionReport.cs) with only the weld-changed column chosen:
            // a changed assembly's second line gets that column's cell.
            MainForm form = SessionReportForm();
            SetField(form, "advancedCheckBox", new System.Windows.Forms.CheckBox());
            // This field is named with a capital O, separately from openReportCheckBox.
            SetField(form, "OpenReportCheckBox", new System.Windows.Forms.CheckBox());
            // The row has 15 fields: id "7" at index 0, "MARK-1" at index 5 and a decoded flag at
            // index 12. All other fields are empty.
            ArrayList row = new ArrayList { "7", "", "", "", "", "MARK-1", "", "", "", "", "", "", StringTable.Decode(10447), "", "" };
            SetField(form, "pendingRows", new ArrayList { row });
            // The lists of all, new and deleted assemblies are empty, so only the pending changed
            // row is written.
            SetField(form, "allAssembly", new ArrayList());
            SetField(form, "newAssembly", new ArrayList());
            SetField(form, "deleteAssembly", new ArrayList());
            string file = Path.GetTempFileName();
            try
            {
                typeof(MainForm).GetMethod("ExportRevisionReport", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { file, "assemblies", new List<string> { StringTable.Decode(19663) } });

                string[] lines = File.ReadAllLines(file);
                string separator = StringTable.Decode(5256);
                // The changed assembly's first line is the mark followed by two empty cells; its
                // second line carries the weld-changed column's cell.
                Assert.Contains("MARK-1" + separator + separator, lines);
                Assert.Contains("MARK-1" + separator + StringTable.Decode(19348) + StringTable.Decode(19350) + StringTable.Decode(19359), lines);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TextPartsReportWritesANewPartRowWithATemplateColumnAfterTheStandardOnes()
        {
            // The text parts report's row for a new part (MainForm.PartTextSections.cs): a template column comes
            // after the nineteen standard ones, its value is the last of the part's fourteen values.
            MainForm form = UnbuiltForm();
            // The header starts from an empty list. The template flag and its column are then
            // added by hand, after the standard columns.
            List<string> columns = new List<string>();
            PartHeader header = new PartHeader(ref columns);
            header.template = true;
            columns.Add(StringTable.Decode(19104) + "ZONE");
            // There are fourteen values with id 5 first and "Z1" last. The template column takes
            // the value "Z1".
            ArrayList values = new ArrayList { 5, "P", "A", 1, "HEA200", "S355", 6000, 250, 0.03, 8.5, "BEAM", "PAINT", 3, "Z1" };
            form.newParts = new ArrayList { values };
            MainForm.ReportData data = new MainForm.ReportData();
            data.SubNames.Add("P1");
            data.FooterNames.Add("P1");
            // Part id 5 belongs to the one sub group, named "P1".
            data.SubGroups.Add(new List<int> { 5 });
            StreamWriter writer = new StreamWriter(new MemoryStream());
            object[] arguments = { writer, columns, header, new RevisionReportParser(form), data, "P1" };
            typeof(MainForm).GetMethod("WriteAndRemoveParts", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);

            writer.Flush();
            writer.BaseStream.Position = 0;
            // The first line written is the decoded string on its own.
            Assert.Equal(StringTable.Decode(5256), new StreamReader(writer.BaseStream).ReadLine());
            // The name "P1" is removed from SubNames once its parts have been written.
            Assert.Empty(data.SubNames);
        }

        [Theory]
        [InlineData(new[] { 45660, 45657 }, "X1\tY1", "X2\tY2")]  // no id column
        [InlineData(new[] { 18914, 45794, 45660 }, "7\ts19340\tY1", "\ts19340\tY2")]  // washer 2 without washer 1
        [InlineData(new[] { 18914, 45712, 45660 }, "7\tX1\tY1", "\tX2\tY2")]  // part 1 without the part bolted to
        public void BoltWorkbookWritesAChangedPairFieldByField(int[] columns, string oldRow, string newRow)
        {
            // The Excel bolt report (MainForm.BoltExcelReport.cs): a changed bolt's old row, then its new row.
            MainForm form = SessionReportForm();
            SetField(form, "includeDeletedCheckBox", new System.Windows.Forms.CheckBox());
            List<string> names = new List<string>();
            BoltHeader header = new BoltHeader(ref names);
            // Each column code is decoded into a name. ParseBoltHeader then turns the names into
            // header flags and fills the names list.
            new RevisionReportParser(form).ParseBoltHeader(ref header, ref names, new List<int>(columns).ConvertAll<string>(StringTable.Decode));
            SetField(form, "boltHeader", header);
            SetField(form, "attributeNames2", names);
            // The changed bolt is a pair of rows: old first, new second, both with id 7.
            form.changedBolts = new ArrayList { new ArrayList { "7", "X1", "Y1" }, new ArrayList { "7", "X2", "Y2" } };
            form.newBolts = new ArrayList();
            form.deletedBolts = new ArrayList();
            string file = Path.GetTempFileName();
            try
            {
                // ExportReport is overloaded, so the parameter types are given to pick the
                // overload that takes a BoltHeader.
                typeof(MainForm).GetMethod("ExportReport", BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new[] { typeof(string), typeof(string), typeof(List<string>), typeof(BoltHeader) }, null).Invoke(form, new object[] { file, "bolts", names, header });

                // Trailing tabs are trimmed so that the expected rows need not count empty cells
                // at the end.
                List<string> rows = new List<string>(File.ReadAllLines(file)).ConvertAll(row => row.TrimEnd('\t'));
                Assert.Contains(oldRow, rows);
                Assert.Contains(newRow, rows);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TextPartsReportCountsTheDeletedGroupsParts()
        {
            // The text parts report's group of deleted parts (MainForm.PartTextGroups.cs): three ids
            // of one mark; the part count column gives their number on both of the group's lines.
            MainForm form = SessionReportForm();
            List<string> columns = new List<string>();
            PartHeader header = new PartHeader(ref columns);
            header.partCount = true;
            columns.Add("Original Part Count:");
            // deletedParts holds one empty row, so the deleted group has something to be written
            // from.
            form.deletedParts = new ArrayList { new ArrayList() };
            MainForm.ReportData data = new MainForm.ReportData();
            data.MainNames.Add("B1");
            data.HeaderNames.Add("B1");
            // The one deleted group of mark "B1" holds ids 5, 6 and 7, so the count is 3.
            data.MainGroups.Add(new List<int> { 5, 6, 7 });
            // An in-memory SQLite database exists only while its connection is open. Its Partlist
            // table is created empty.
            System.Data.SQLite.SQLiteConnection connection = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:");
            connection.Open();
            new System.Data.SQLite.SQLiteCommand("CREATE TABLE Partlist (id TEXT, mark TEXT, headerId INTEGER)", connection).ExecuteNonQuery();
            SetField(form, "dbConnection", connection);
            SetField(form, "excludedMarks", new List<string>());
            StreamWriter writer = new StreamWriter(new MemoryStream());
            object[] arguments = { writer, columns, header, new RevisionReportParser(form), data, new List<int> { 1 } };
            typeof(MainForm).GetMethod("WriteReportGroup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);

            writer.Flush();
            writer.BaseStream.Position = 0;
            StreamReader lines = new StreamReader(writer.BaseStream);
            // Both lines of the group show the count 3 followed by one tab.
            Assert.Equal(new[] { "3\t", "3\t" }, new[] { lines.ReadLine(), lines.ReadLine() });
            connection.Close();
        }

        [Fact]
        public void TextWeldReportGivesTheMaterialColumnACellForNewAndDeletedWelds()
        {
            // The text weld report (MainForm.WeldTextReport.cs) with the material column before the
            // size column: new and deleted welds show their size in the size column's cell.
            MainForm form = SessionReportForm();
            SetField(form, "changedCheckBox", new System.Windows.Forms.CheckBox());
            SetField(form, "clearOnStartCheck", new System.Windows.Forms.CheckBox());
            SetField(form, "newCheckBox", new System.Windows.Forms.CheckBox { Checked = true });
            SetField(form, "deletedCheckBox", new System.Windows.Forms.CheckBox { Checked = true });
            // skipTokens and the WeldHeader are built from the same list object.
            List<string> tokens = new List<string> { "FIELD_TSUPDATED" };
            SetField(form, "skipTokens", tokens);
            SetField(form, "weldHeader", new WeldHeader(ref tokens));
            // The material column comes before the size column.
            SetField(form, "activeColumns", new List<string> { "MATERIAL", "SIZE" });
            form.changedWelds = new ArrayList();
            // The size sits at index 3: "6" for the new weld and "8" for the deleted weld.
            form.newWelds = new ArrayList { new ArrayList { "S355", "E70", "1", "6", "x" } };
            form.deletedWelds = new ArrayList { new ArrayList { "S355", "E70", "1", "8" } };
            string file = Path.GetTempFileName();
            try
            {
                typeof(MainForm).GetMethod("WriteReport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { file });

                string[] lines = File.ReadAllLines(file);
                // Each of these lines holds only the size, between bars.
                Assert.Contains("|6|", lines);
                Assert.Contains("|8|", lines);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TextBoltReportKeepsTheLinesBeforeTheId()
        {
            // The text bolt report (MainForm.BoltTextReport.cs) with the profile listed before the ID.
            MainForm form = UnbuiltForm();
            form.csLocalization = new pelnovel.CSLocalization("none");
            List<string> names = new List<string>();
            BoltHeader header = new BoltHeader(ref names);
            header.size = true;
            header.id = true;
            SetField(form, "boltHeader", header);
            // The column names put the profile before the ID.
            SetField(form, "attributeNames2", new List<string> { "Profile", "ID" });
            // The first argument is a string that the method appends to. Invoke copies ref values
            // back into the array, so arguments[0] holds the result afterwards.
            object[] arguments = { string.Empty, string.Empty, new RevisionReportParser(form), new ArrayList { "M20", 7 }, true };
            typeof(MainForm).GetMethod("AppendReportLines", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);

            // The size line comes first, then the labelled id, each ending with a newline.
            Assert.Equal("M20\nBolt_ID 7\n", arguments[0]);
        }
    }
}
