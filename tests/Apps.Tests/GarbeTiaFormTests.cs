using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarbeTia;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// 005_GarbeTia's window, behind the licence check (Launcher.Main refuses there), on a stand-in
    /// model holding parts, bolts, a weld, a rebar and their assemblies. Message boxes are read
    /// and closed as the user would.
    /// </summary>
    public sealed class GarbeTiaWindow : IDisposable
    {
        // MainForm names the thread it is built on (as the program's main thread), so it is built once.
        private static MainForm shared;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "garbetia-" + Guid.NewGuid().ToString("N"), "Tower");
        public readonly List<string> Messages = new List<string>();
        public MainForm Form;
        private System.Windows.Forms.Timer closer;

        public GarbeTiaWindow()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("TS_MODEL_PATH", Folder);
            Beam column = new Beam(new Point(0, 0, 0), new Point(0, 0, 3000)) { Name = "COLUMN" };
            column.Profile.ProfileString = "300*300";
            column.Insert();
            Beam beam = new Beam(new Point(0, 0, 3000), new Point(6000, 0, 3000)) { Name = "BEAM" };
            beam.Profile.ProfileString = "200*400";
            beam.Insert();
            BoltArray bolts = new BoltArray { PartToBeBolted = column, PartToBoltTo = beam, FirstPosition = new Point(0, 0, 3000), SecondPosition = new Point(100, 0, 3000) };
            bolts.AddBoltDistX(0);
            bolts.AddBoltDistY(0);
            bolts.Insert();
            new Weld { MainObject = column, SecondaryObject = beam }.Insert();
            SingleRebar rebar = new SingleRebar { Father = beam, Size = "12" };
            rebar.Polygon.Points.Add(new Point(100, 0, 3100));
            rebar.Polygon.Points.Add(new Point(5900, 0, 3100));
            rebar.Insert();

            Run(() =>
            {
                closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += CloseMessageBoxes;
                closer.Start();
                if (shared == null)
                {
                    shared = new MainForm();
                }
                Form = shared;
                Form.Show();
                GarbeTiaFormTests.Wait(() => false, 1);
            });
        }

        public void Run(Action job)
        {
            WindowThread.Run(() =>
            {
                Environment.SetEnvironmentVariable("TS_MODEL_PATH", Folder);
                Messages.Clear();
                job();
            });
        }

        public void Dispose()
        {
            Run(() =>
            {
                closer.Stop();
                Form.Hide();
            });
        }

        private void CloseMessageBoxes(object sender, EventArgs e)
        {
            foreach (Form open in GarbeTiaFormTests.OpenForms().ToList())
            {
                if (open.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Messages.Add(text == null ? open.Text : (string)text.GetValue(open));
                    open.BeginInvoke(new MethodInvoker(open.Close));
                }
            }
        }
    }

    [Collection("Tekla model")]
    public class GarbeTiaFormTests : IClassFixture<GarbeTiaWindow>
    {
        private readonly GarbeTiaWindow window;
        private readonly MainForm form;
        private readonly List<string> messages;
        private readonly string folder;

        public GarbeTiaFormTests(GarbeTiaWindow window)
        {
            this.window = window;
            form = window.Form;
            messages = window.Messages;
            folder = window.Folder;
        }

        private void Run(Action job)
        {
            window.Run(job);
        }

        [Fact]
        public void SaveSessionCollectsTheModelThenStopsAtTheHiddenSchema()
        {
            // After collecting every object the session insert (hidden SQL) fails inside the
            // session's transaction; the saving thread has no handler, so nothing is committed and
            // GarbeTia.exe ends there (this test host outlives the thread's exception).
            Run(() =>
            {
                Click("runButton");
                Wait(() => Field<Thread>("dataThread") != null && !Field<Thread>("dataThread").IsAlive, 60);
                Assert.Equal("s73684", Field<Control>("statusLabel2").Text);
                Assert.True(File.Exists(Path.Combine(folder, "Towerrevision.db-journal")));
                // The ended program would release the session's open transaction; this host does
                // it, so the database is not left locked for the tests that follow.
                Field<SQLiteConnection>("dbConnection").Close();
            });
        }

        [Fact]
        public void DeleteSessionEndsInTheHiddenSessionQuery()
        {
            // The deletes and the session list are hidden SQL; the list reload shows SQLite's error.
            Run(() =>
            {
                AddSessions();
                Click("deleteDateButton");
                Wait(() => messages.Count > 0, 20);
                Assert.Contains(messages, message => message.Contains("SQLiteException") && message.Contains("s59507"));
            });
        }

        [Fact]
        public void PartsReportWritesTheWorkbookAndOpensTheGrid()
        {
            // The workbook holds its headers; then ReportForm.PopulateReport meets a null
            // newParts on the compare thread, which ends GarbeTia.exe (not this test host).
            Run(() =>
            {
                AddSessions();
                Field<TextBox>("outputPathTextBox").Text = "parts.xls";
                Click("stopButton");
                Wait(() => !Field<Thread>("compareThread").IsAlive, 60);
                Assert.Contains("Tower", ReportText("parts"));
                Assert.Contains(OpenForms(), open => open is ReportForm && open.Visible);
            });
        }

        // Bolts, welds and rebars: the comparing step reads the session rows through hidden SQL, so
        // here it fails; the user is shown its error and no report is written from the empty results.
        [Theory]
        [InlineData("filePathTextBox", "bolts.txt", "browseButton2", "CompareBolts")]
        [InlineData("modelPathTextBox", "welds.xls", "actionButton2", "LoadWeldChanges")]
        [InlineData("aboutFileTextBox", "rebars.xls", "aboutExportButton", "ProcessReinforcements")]
        public void ReportShowsTheFailedComparisonAndWritesNoFile(string nameBox, string name, string start, string step)
        {
            Run(() =>
            {
                AddSessions();
                Field<TextBox>(nameBox).Text = name;
                Click(start);
                WaitForWorker();
                Wait(() => messages.Count > 0, 20);
                Assert.Contains(messages, message => message.Contains(step));
                Assert.Empty(ReportText(name.Split('.')[0]));
            });
        }

        [Fact]
        public void AssemblyReportShowsAFailedSessionQuery()
        {
            // The assembly report's last reading pass (ExecuteRevisionQueries) on sessions whose
            // tables are missing: the user is shown SQLite's error.
            Run(() =>
            {
                AddSessions();
                Field<List<string>>("selectedNames").Clear();
                SQLiteConnection connection = Field<SQLiteConnection>("dbConnection");
                connection.Open();
                object[] arguments = { new List<int> { 1, 2 }, new List<int>(), new List<MainForm.RevisionGroup>(), new List<string>() };
                typeof(MainForm).GetMethod("ExecuteRevisionQueries", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);
                connection.Close();
                Assert.Contains(messages, message => message.Contains("no such table"));
            });
        }

        [Fact]
        public void UdaReportMarksEachDeletedObject()
        {
            // The UDA report with "only objects with revision": two sessions (PARTS) and two objects deleted
            // between them (snapshots_objects), put into the database as a saved session would;
            // each deleted object gets a marker beam with its key and the deleted mark.
            string database = "Data Source=" + Path.Combine(folder, "Towerrevision.db");
            Sql(database, "CREATE TABLE PARTS (ADATE INTEGER); CREATE TABLE snapshots_objects (key INTEGER, date INTEGER, exist INTEGER, minx REAL, miny REAL, minz REAL, maxx REAL, maxy REAL, maxz REAL)");
            string insertDate = "INSERT INTO PARTS VALUES (@p0)";
            Sql(database, insertDate, 1);
            Sql(database, insertDate, 2);
            string insertObject = "INSERT INTO snapshots_objects VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)";
            Sql(database, insertObject, 41, 2, 0, 0, 0, 0, 1000, 0, 0);
            Sql(database, insertObject, 42, 2, 0, 0, 500, 0, 1000, 500, 0);
            Run(() =>
            {
                AddSessions();
                // Saving a session and the parts report end the program but leave this host's connection
                // open.
                Field<SQLiteConnection>("dbConnection").Close();
                Field<CheckBox>("exportCheckBox").Checked = true;
                Field<TextBox>("outputPathBox").Text = "NEW_REVISION";
                Field<TextBox>("reportTextBox").Text = "REVISION";
                List<ModelObject> markers = Field<List<ModelObject>>("modelObjects");
                int before = markers.Count;
                Click("udaRunButton");
                Wait(() => Field<Control>("deleteDateButton").Enabled, 60);
                List<string> keys = new List<string>();
                foreach (ModelObject marker in markers.Skip(before))
                {
                    ModelObject stored = new Model().SelectModelObject(marker.Identifier);
                    string key = string.Empty, mark = string.Empty;
                    stored.GetUserProperty("NEW_REVISION", ref key);
                    stored.GetUserProperty("REVISION", ref mark);
                    Assert.Equal(StringTable.Decode(60198), mark);
                    keys.Add(key);
                }
                Assert.Equal(new[] { "41", "42" }, keys);
                Assert.Empty(messages);
                Click("exportOpenButton");
            });
            Sql(database, "DROP TABLE PARTS; DROP TABLE snapshots_objects");
        }

        [Fact]
        public void ValueColumnTakesItsUnitAndDecimalsFromTheUnitDialog()
        {
            // Adding a value attribute asks for its unit and decimals; editing asks again,
            // starting from the entry's own.
            Run(() =>
            {
                Field<TextBox>("sessionNameTextBox").Text = string.Empty;
                object saveLoad = Field<object>("saveLoad");
                ((EventHandler)saveLoad.GetType().GetField("AttributesLoaded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(saveLoad))(saveLoad, EventArgs.Empty);
                string value = form.csLocalization.GetText("IntegerVàlùé");
                ListBox chosen = Field<ListBox>("reportItemsList");
                Field<ListBox>("availableItemsList").SelectedItem = value;
                List<string> shown = new List<string>();
                using (AnswerUnitDialog(1, 2, shown))
                {
                    Click("udaClearButton");
                }
                Assert.Equal(value + ";cm;2", chosen.Items[chosen.Items.Count - 1]);
                chosen.SelectedIndex = chosen.Items.Count - 1;
                using (AnswerUnitDialog(2, 1, shown))
                {
                    typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chosen, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
                }
                Assert.Equal(new[] { "mm;0", "cm;2" }, shown);
                Assert.Equal(value + ";m;1", chosen.Items[chosen.Items.Count - 1]);
            });
        }

        [Fact]
        public void RemoveMarkersDeletesTheMarkerBeams()
        {
            Run(() =>
            {
                Part marker = form.CreateDeletedPart(new Point(0, 0, 0), new Point(1000, 0, 0));
                Field<List<ModelObject>>("modelObjects").Add(marker);
                Click("exportOpenButton");
                Assert.Null(new Model().SelectModelObject(marker.Identifier));
            });
        }

        [Fact]
        public void ColumnListKeepsTheOrderTheUserGives()
        {
            // Settings loaded with the bar fill the part columns (their list index is one the
            // shorter lists do not hold); moving one down is saved back.
            Run(() =>
            {
                Directory.CreateDirectory(Path.Combine(folder, "attributes"));
                File.WriteAllLines(Path.Combine(folder, "attributes", "columns.MainForm"), new[] { "Session Name=0,1", "UserDefinedAttributesLISTBOX=5" });
                Control bar = Field<Control>("saveLoad").Controls[0];
                bar.Controls.OfType<ComboBox>().First().Text = "columns";
                Button load = bar.Controls.OfType<Button>().First(button => button.Text == "Load");
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(load, new object[] { EventArgs.Empty });
                ListBox chosen = Field<ListBox>("reportItemsList");
                Assert.Equal(2, chosen.Items.Count);
                object first = chosen.Items[0];
                chosen.SelectedIndex = 0;
                Click("sessionHistoryButton");
                Assert.Equal(first, chosen.Items[1]);
                Assert.Equal("1,0,", Field<TextBox>("sessionNameTextBox").Text);
            });
        }

        [Fact]
        public void ReportGridListsNewAndDeletedReinforcement()
        {
            Run(() =>
            {
                ReportForm grid = Field<ReportForm>("reportForm");
                ArrayList added = new ArrayList { new ArrayList { "7" } };
                ArrayList deleted = new ArrayList { new ArrayList { "8" } };
                grid.BuildReport(new ArrayList(), added, deleted, new Model(), new List<string>());
                Assert.Equal(2, grid.reportGrid.Rows.Count);
                Assert.Equal("albl_New_reinforcement", grid.reportGrid.Rows[0].HeaderCell.Value);
                Assert.Equal("albl_Deleted_reinforcement", grid.reportGrid.Rows[1].HeaderCell.Value);
            });
        }

        [Fact]
        public void ReportGridGivesNoCellToAColumnItDoesNotShow()
        {
            // Catalog name and class are chosen but have no grid column: their values stay out of
            // the one column shown, the face object.
            Run(() =>
            {
                ReportForm grid = Field<ReportForm>("reportForm");
                ArrayList added = new ArrayList { new ArrayList { "7", "B500", "A" } };
                grid.BuildReport(new ArrayList(), added, new ArrayList(), new Model(), new List<string> { StringTable.Decode(50724), StringTable.Decode(19013) });
                Assert.Equal(new object[] { string.Empty }, grid.reportGrid.Rows[0].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
            });
        }

        private static void Sql(string database, string sql, params object[] values)
        {
            using (SQLiteConnection connection = new SQLiteConnection(database))
            {
                connection.Open();
                SQLiteCommand command = new SQLiteCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }

        // Answers the unit dialog as the user would: records the unit and decimals it starts on,
        // then picks the unit at the given place and the decimals and presses OK.
        private static System.Windows.Forms.Timer AnswerUnitDialog(int unit, int decimals, List<string> shown)
        {
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
            answer.Tick += (sender, e) =>
            {
                foreach (Form open in OpenForms().ToList())
                {
                    if (open is UnitDialog && open.Visible)
                    {
                        answer.Stop();
                        ComboBox units = (ComboBox)open.Controls["comboBox1"];
                        NumericUpDown places = (NumericUpDown)open.Controls["numericUpDown1"];
                        shown.Add(units.Text + ";" + places.Value);
                        units.SelectedIndex = unit;
                        places.Value = decimals;
                        ((Button)open.Controls["buttonOk"]).PerformClick();
                    }
                }
            };
            answer.Start();
            return answer;
        }

        // The report the run wrote: its name holds the name the user gave (the rest of the name
        // is made of hidden pieces).
        private string ReportText(string userName)
        {
            string text = string.Empty;
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(folder), "*", SearchOption.AllDirectories))
            {
                if (Path.GetFileName(file).Contains(userName))
                {
                    text += File.ReadAllText(file);
                }
            }
            return text;
        }

        private void WaitForWorker()
        {
            FieldInfo worker = typeof(MainForm).GetField("backgroundWorker", BindingFlags.Static | BindingFlags.NonPublic);
            Wait(() => !((System.ComponentModel.BackgroundWorker)worker.GetValue(null)).IsBusy, 60);
            Wait(() => false, 1);
        }

        // Two saved sessions as LoadRevisionDates lists them (their query is hidden, so none are
        // listed here): the old one picked on the right, the new one on the left.
        private void AddSessions()
        {
            List<string> names = Field<List<string>>("listNames");
            names.Clear();
            Field<ListBox>("rightListBox").Items.Clear();
            Field<ListBox>("leftListBox").Items.Clear();
            Field<ComboBox>("oldUDADatecomboBox").Items.Clear();
            Field<ComboBox>("newUDADatecomboBox").Items.Clear();
            foreach (string session in new[] { "2024-01-01 10:00:00", "2024-01-02 11:00:00" })
            {
                names.Add(session);
                Field<ListBox>("rightListBox").Items.Add(session);
                Field<ListBox>("leftListBox").Items.Add(session);
                Field<ComboBox>("oldUDADatecomboBox").Items.Add(session);
                Field<ComboBox>("newUDADatecomboBox").Items.Add(session);
            }
            Field<ListBox>("rightListBox").SelectedIndex = 0;
            Field<ListBox>("leftListBox").SelectedIndex = 1;
            Field<ComboBox>("oldUDADatecomboBox").SelectedIndex = 0;
            Field<ComboBox>("newUDADatecomboBox").SelectedIndex = 1;
        }

        private void Click(string control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<Control>(control), new object[] { EventArgs.Empty });
        }

        private T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        internal static void Wait(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        internal static IEnumerable<Form> OpenForms()
        {
            foreach (Form open in Application.OpenForms)
            {
                yield return open;
            }
        }

        [Fact]
        public void ReportGridLabelsTheRowsAfterAPairWhoseIdsDiffer()
        {
            // An old/modified pair whose two ids differ adds no row; the rows after it keep their
            // own labels (the reinforcement grid and the bolt grid).
            Run(() =>
            {
                ReportForm grid = Field<ReportForm>("reportForm");
                grid.BuildReport(Pairs(), new ArrayList { new ArrayList { "8" } }, new ArrayList(), new Model(), new List<string>());
                Assert.Equal(new object[] { "albl_Changed_reinforcement", "albl_New_reinforcement" }, RowHeaders(grid));
                grid.BuildBoltReport(Pairs(), new ArrayList { new ArrayList { "8" } }, new ArrayList(), new Model(), new List<string>());
                Assert.Equal(new object[] { form.csLocalization.GetText(StringTable.Decode(45185)), form.csLocalization.GetText(StringTable.Decode(41558)) }, RowHeaders(grid));
            });
        }

        [Fact]
        public void AssemblyGridKeepsTheComparedRowsValuesInTheirColumns()
        {
            // A modified assembly matched by a shorter compared row, with the bolt-change and a
            // template column chosen: the bolt cell stays empty and the template cell shows the
            // compared row's last value, not an appended flag.
            Run(() =>
            {
                ReportForm grid = Field<ReportForm>("reportForm");
                ArrayList modified = new ArrayList { new ArrayList { "10", "m1", "m2", "m3", "m4", "m5", "m6", "m7", "m8", "m9", "m10", "m11", "m12", "m13", "m14" } };
                ArrayList compared = new ArrayList { new ArrayList { "10", "c1", "c2", "c3", "c4", "c5", "c6", "TEMPLATE" }, new ArrayList { "10" } };
                grid.FillReportGrid(modified, compared, new ArrayList(), new ArrayList(), new Model(), new List<string> { StringTable.Decode(19676), StringTable.Decode(19104) + "_TEMPLATE" });
                Assert.Equal(new object[] { string.Empty, "TEMPLATE", string.Empty }, grid.reportGrid.Rows[0].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
            });
        }

        private static ArrayList Pairs()
        {
            return new ArrayList { new ArrayList { "5" }, new ArrayList { "6" }, new ArrayList { "7" }, new ArrayList { "7" } };
        }

        private static IEnumerable<object> RowHeaders(ReportForm grid)
        {
            return grid.reportGrid.Rows.Cast<DataGridViewRow>().Select(row => row.HeaderCell.Value).ToList();
        }
    }
}

