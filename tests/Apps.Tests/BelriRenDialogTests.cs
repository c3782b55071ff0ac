/*
 * Drives the dialog as a user would, through its private controls, which the helpers fetch by
 * field name with reflection. Click brings a button's tab page to the front before clicking it.
 * Pump runs the window message loop until a condition holds. Picked opens a dialog, inserts three
 * beams, selects them in the model and reads them into the part grid, and most tests start from
 * there before checking grid columns or model attributes. MainDialog.ToolType is static, so Open
 * sets it before each dialog is built, and the xUnit collection keeps these tests from running in
 * parallel with others in the same collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelriRen;
using Tekla.Structures.Model;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// 001's dialog behind the licence check, driven through its own controls on the window thread
    /// (WindowThread), on a stand-in model.
    /// </summary>
    [Collection("BelriRen")]
    public class BelriRenDialogTests
    {
        /// <summary>
        /// Looks up a non-public instance field on the object's runtime type and casts its value.
        /// With a wrong name, GetField returns null and the call throws; a field declared only in a
        /// base class is not found.
        /// </summary>
        private static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Polls done every 10 ms for at most 20 seconds, processing pending window messages in
        /// between. One more DoEvents after the loop handles messages queued by the last step, and
        /// the final assert fails the test if the condition never came true.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
            Assert.True(done());
        }

        private static MainDialog Open(MainDialog.TypeOfTool tool = MainDialog.TypeOfTool.TruckLoadTool)
        {
            // ToolType is a static setting, so it is set before the dialog is built, and it stays
            // set for any dialog opened later.
            MainDialog.ToolType = tool;
            MainDialog dialog = new MainDialog();
            // DoEvents right after Show lets the window messages queued by showing the form run
            // before the tests touch its controls.
            dialog.Show();
            Application.DoEvents();
            Get<TextBox>(dialog, "textBox9").Text = "WEIGHT";
            return dialog;
        }

        private static void Click(MainDialog dialog, string button)
        {
            // Button.PerformClick does nothing unless the button can be selected, and a button on
            // a tab page that is not shown is not visible. The walk up the parent chain therefore
            // finds its TabPage and selects it first. A button outside any tab page would walk
            // into a null parent and throw.
            Control control = Get<Button>(dialog, button);
            while (!(control is TabPage))
            {
                control = control.Parent;
            }
            Get<TabControl>(dialog, "tabControl1").SelectedTab = (TabPage)control;
            Get<Button>(dialog, button).PerformClick();
        }

        /// <summary>
        /// Raises a grid event as the grid does after a click or an edit.
        /// </summary>
        private static void Raise(DataGridView grid, string handler, int column, int row)
        {
            // Calls the grid's protected handler method by name. This raises the matching event
            // and runs the handlers the dialog attached to it, with no real mouse or keyboard
            // input.
            grid.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        private static DataGridView Parts(MainDialog dialog)
        {
            return Get<DataGridView>(dialog, "resultGrid");
        }

        private static List<string> Column(MainDialog dialog, string column)
        {
            // Finds the column through the dialog's field rather than by header, then reads that
            // cell from every row as text; Convert.ToString turns an empty cell into an empty
            // string.
            int index = Get<DataGridViewColumn>(dialog, column).Index;
            return Parts(dialog).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[index].Value)).ToList();
        }

        private static List<Beam> Beams(params string[] names)
        {
            List<Beam> beams = new List<Beam>();
            for (int i = 0; i < names.Length; i++)
            {
                // Spreads the beams out of name order: for three names the offsets are 20000 +
                // 3000 * (0, 2, 1), that is 20000, 26000 and 23000, which the sorting test relies
                // on.
                beams.Add(BelriRenTests.InsertBeam(names[i], 20000 + 3000 * ((i * 2) % names.Length)));
            }
            return beams;
        }

        private static void Select(IEnumerable<Beam> beams)
        {
            // Replaces the current model selection with exactly these beams; the tests select this
            // way before clicking a button, so the dialog takes its parts from the model
            // selection.
            new Tekla.Structures.Model.UI.ModelObjectSelector().Select(new ArrayList(beams.ToList()));
        }

        /// <summary>
        /// Opens the dialog with three picked beams in its part list.
        /// </summary>
        private static MainDialog Picked(out List<Beam> beams)
        {
            MainDialog dialog = Open();
            beams = Beams("P1", "P2", "P3");
            Select(beams);
            Click(dialog, "button1");
            // The row count is polled rather than read straight after the click, so a fill that
            // completes on a later message still counts.
            Pump(() => Parts(dialog).Rows.Count == 3);
            return dialog;
        }

        [Fact]
        public void PickedPartsFillTheGrid()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams;
                using (MainDialog dialog = Picked(out beams))
                {
                    Assert.Equal(new[] { "P1", "P2", "P3" }, Column(dialog, "column32"));
                    // Rows keep the pick order, and column27 holds each beam's GUID as text.
                    Assert.Equal(beams.Select(b => b.Identifier.GUID.ToString()), Column(dialog, "column27"));
                }
            });
        }

        [Fact]
        public void OrderSelectionSortsThePartsByX()
        {
            WindowThread.Run(() =>
            {
                using (MainDialog dialog = Open())
                {
                    Select(Beams("X1", "X2", "X3"));
                    Click(dialog, "button2");
                    // Three rows are not enough on their own: calcWorker must also have finished,
                    // so the order checked is the final one.
                    Pump(() => Parts(dialog).Rows.Count == 3 && !Get<System.ComponentModel.BackgroundWorker>(dialog, "calcWorker").IsBusy);
                    // With X at 20000, 26000 and 23000, sorting by X gives X1, X3, X2.
                    Assert.Equal(new[] { "X1", "X3", "X2" }, Column(dialog, "column32"));
                }
            });
        }

        [Fact]
        public void OrderAlongAGuideBeamSortsThePartsByTheirDistanceOnIt()
        {
            WindowThread.Run(() =>
            {
                using (MainDialog dialog = Open())
                {
                    Beam guide = BelriRenTests.InsertBeam("G1", -40000);
                    // The guide now ends at -30000, and the plates below sit 2000, 4000 or 6000
                    // beyond -40000 along X, so their distances on the guide differ by their
                    // offsets.
                    guide.EndPoint = new Tekla.Structures.Geometry3d.Point(-30000, 0, 0);
                    Assert.True(guide.Modify());
                    List<ContourPlate> plates = new List<ContourPlate>();
                    foreach (double x in new[] { 6000.0, 2000.0, 4000.0 })
                    {
                        // Each plate is a 200 by 1000 rectangle lying flat at z 0, with its near
                        // edge 6000, 2000 and 4000 past -40000 for S1, S2 and S3.
                        ContourPlate plate = new ContourPlate { Name = "S" + (plates.Count + 1) };
                        plate.Profile.ProfileString = "PL600";
                        foreach (double[] corner in new[] { new[] { 0.0, -500.0 }, new[] { 200.0, -500.0 }, new[] { 200.0, 500.0 }, new[] { 0.0, 500.0 } })
                        {
                            plate.AddContourPoint(new ContourPoint(new Tekla.Structures.Geometry3d.Point(-40000 + x + corner[0], corner[1], 0), null));
                        }
                        Assert.True(plate.Insert());
                        plates.Add(plate);
                    }
                    ArrayList selection = new ArrayList(plates);
                    selection.Add(guide);
                    // The guide is selected after the three plates, and the grid ends up holding
                    // only the three plates.
                    new Tekla.Structures.Model.UI.ModelObjectSelector().Select(selection);
                    Click(dialog, "button3");
                    Pump(() => Parts(dialog).Rows.Count == 3 && !Get<System.ComponentModel.BackgroundWorker>(dialog, "partWorker").IsBusy);
                    // Distances of 2000, 4000 and 6000 order the plates S2, S3, S1.
                    Assert.Equal(new[] { "S2", "S3", "S1" }, Column(dialog, "column32"));
                }
            });
        }

        [Fact]
        public void RenumberMoveAndCellEditChangeTheList()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams;
                using (MainDialog dialog = Picked(out beams))
                {
                    Get<TextBox>(dialog, "startTextBox").Text = "10";
                    Get<TextBox>(dialog, "stepTextBox").Text = "5";
                    Click(dialog, "button4");
                    // Renumbering from 10 in steps of 5 gives 10, 15 and 20 down the rows.
                    Assert.Equal(new[] { "10", "15", "20" }, Column(dialog, "column26"));

                    DataGridView grid = Parts(dialog);
                    grid.ClearSelection();
                    grid.Rows[0].Selected = true;
                    // With only the first row selected, button6 moves it down one place, so P1 and
                    // P2 trade places while P3 stays last.
                    Click(dialog, "button6");
                    Assert.Equal(new[] { "P2", "P1", "P3" }, Column(dialog, "column32"));

                    int number = Get<DataGridViewColumn>(dialog, "column26").Index;
                    grid[number, 2].Value = "42";
                    // The value goes straight into the cell and the end-edit event is raised as
                    // after a typed edit; the assert checks that the dialog's end-edit handling
                    // keeps 42.
                    Raise(grid, "OnCellEndEdit", number, 2);
                    Assert.Equal("42", Column(dialog, "column26")[2]);
                }
            });
        }

        [Fact]
        public void WriteAttributesAndRefreshGoThroughTheModel()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams;
                using (MainDialog dialog = Picked(out beams))
                {
                    // textBox1 names the user attribute the numbers are written to, as the
                    // DLG_NUMBER check below shows.
                    Get<TextBox>(dialog, "textBox1").Text = "DLG_NUMBER";
                    Get<TextBox>(dialog, "textBox6").Text = "DLG_GROUP";
                    Click(dialog, "button4");
                    // MessageBoxCloser dismisses any message box the click opens, so the click
                    // does not block the window thread.
                    using (MessageBoxCloser.Start())
                    {
                        Click(dialog, "button9");
                    }
                    int number = 0;
                    // Renumbering with the dialog's starting values gave the third part 3, and
                    // button9 stored that in the beam's DLG_NUMBER.
                    Assert.True(beams[2].GetUserProperty("DLG_NUMBER", ref number));
                    Assert.Equal(3, number);

                    beams[2].SetUserProperty("DLG_NUMBER", 77);
                    // After the attribute is changed in the model, button11 reads it back into the
                    // grid, so the third row shows 77.
                    Click(dialog, "button11");
                    Assert.Equal("77", Column(dialog, "column26")[2]);
                }
            });
        }

        [Fact]
        public void BuildSegmentsKeepsTheWeightLimitAndColoursThem()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams;
                using (MainDialog dialog = Picked(out beams))
                {
                    Get<NumericTextBox>(dialog, "numericTextBox1").Text = "1000";
                    Click(dialog, "button14");
                    DataGridView segments = Get<DataGridView>(dialog, "dataGridView1");
                    // With a limit of 1000, button14 puts the first two parts in segment 1 and the
                    // third in segment 2.
                    Assert.Equal(new[] { "1", "1", "2" }, Column(dialog, "column41"));
                    // The segment grid lists 1 and 2; its empty new-entry row is left out of the
                    // check.
                    Assert.Equal(new object[] { 1, 2 }, segments.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value));

                    Parts(dialog).ClearSelection();
                    Parts(dialog).Rows[2].Selected = true;
                    using (MessageBoxCloser.Start())
                    {
                        Click(dialog, "button15");
                    }
                    // The third part lies in segment 2, so selecting it and clicking button15
                    // colours that segment's row black.
                    Assert.Equal(Color.Black.ToArgb(), segments.Rows[1].Cells[0].Style.BackColor.ToArgb());

                    // The segment colour, then the parts of the selected segment are selected.
                    segments.ClearSelection();
                    segments.Rows[0].Selected = true;
                    using (MessageBoxCloser.Start())
                    {
                        Click(dialog, "button17");
                    }
                    Assert.Equal(Color.Black.ToArgb(), segments.Rows[0].Cells[0].Style.BackColor.ToArgb());
                    // Pump waits up to 20 seconds for two part rows to be selected; they must be
                    // rows 0 and 1, the parts of segment 1.
                    Pump(() => Parts(dialog).SelectedRows.Count == 2);
                    Assert.Equal(new[] { 0, 1 }, Parts(dialog).SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i));
                }
            });
        }

        [Fact]
        public void EditingASegmentTitleKeepsItsCategory()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams;
                using (MainDialog dialog = Picked(out beams))
                {
                    Click(dialog, "button14");
                    DataGridView segments = Get<DataGridView>(dialog, "dataGridView1");
                    DataGridViewComboBoxColumn category = Get<DataGridViewComboBoxColumn>(dialog, "column5");
                    int title = Get<DataGridViewColumn>(dialog, "column2").Index;
                    // The category is set to the third combo item before the title is edited.
                    segments[category.Index, 0].Value = category.Items[2];
                    segments[title, 0].Value = "Renamed";
                    Raise(segments, "OnCellEndEdit", title, 0);
                    // After the title's end-edit event, the manager still holds category 2, the
                    // index of the item chosen.
                    Assert.Equal(2, Get<PartManager>(dialog, "modelTools").Segments[0].Category);
                }
            });
        }

        [Fact]
        public void DroppingAFileOnThePartsMovesNothing()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams;
                using (MainDialog dialog = Picked(out beams))
                {
                    DataObject file = new DataObject(DataFormats.FileDrop, new[] { "parts.txt" });
                    // A drop carrying a file path and a Move effect goes through the grid's own
                    // drop handler, and the part order stays as picked.
                    Parts(dialog).GetType().GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Parts(dialog), new object[] { new DragEventArgs(file, 0, 0, 0, DragDropEffects.All, DragDropEffects.Move) });
                    Assert.Equal(new[] { "P1", "P2", "P3" }, Column(dialog, "column32"));
                }
            });
        }

        [Fact]
        public void RowAndModelSelectionFollowEachOther()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams;
                using (MainDialog dialog = Picked(out beams))
                {
                    DataGridView grid = Parts(dialog);
                    grid.ClearSelection();
                    grid.Rows[1].Selected = true;
                    // Selecting row 1 and raising the cell click selects that row's beam, P2, in
                    // the model.
                    Raise(grid, "OnCellClick", 0, 1);
                    ModelObjectEnumerator selected = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();
                    Assert.True(selected.MoveNext());
                    Assert.Equal(beams[1].Identifier.ID, selected.Current.Identifier.ID);

                    Select(new[] { beams[2] });
                    // Selecting the third beam in the model moves the grid selection to row 2
                    // alone, with no click in the grid.
                    Assert.Equal(new[] { 2 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
                }
            });
        }

        [Fact]
        public void OpenLoadsThePartAndSegmentListsFromTheirFiles()
        {
            WindowThread.Run(() =>
            {
                List<Beam> beams = Beams("F1", "F2");
                PartManager manager = new PartManager(new Model());
                AttributeWriter writer = BelriRenTests.Writer(new Dictionary<string, TextBox>());
                int index = 0;
                // Only the second beam goes into the manager, so a correct load shows F2 alone and
                // not F1.
                manager.AddPart(beams[1], 1, 1, ref index, false, writer);
                SequenceRecord segment = new SequenceRecord(6) { Title = "Load 6", TimeLabel = "9:00" };
                string parts = System.IO.Path.GetTempFileName();
                string segments = System.IO.Path.GetTempFileName();
                // The separator after each record is hidden text that the writer refuses (see
                // BelriRenTests), so the files are written here record by record.
                System.IO.File.WriteAllText(parts, "<" + ResourceLookup.LookupString(9253) + ">" + BelriRenTests.Written(w => Assert.Throws<ArgumentException>(() => manager.Parts[0].WriteXml(w))).ReadOuterXmlOfFirst() + "</" + ResourceLookup.LookupString(9253) + ">");
                // Each file is one record inside a root element named through ResourceLookup;
                // ReadOuterXmlOfFirst takes the first element's XML from what the writer produced
                // before it threw.
                System.IO.File.WriteAllText(segments, "<" + ResourceLookup.LookupString(10938) + ">" + BelriRenTests.Written(w => Assert.Throws<ArgumentException>(() => segment.WriteXml(w))).ReadOuterXmlOfFirst() + "</" + ResourceLookup.LookupString(10938) + ">");

                using (MainDialog dialog = Open())
                {
                    Get<TextBox>(dialog, "textBox11").Text = parts;
                    Get<TextBox>(dialog, "textBox12").Text = segments;
                    Get<CheckBox>(dialog, "checkBox7").Checked = true;
                    Get<CheckBox>(dialog, "checkBox8").Checked = true;
                    // Both paths are filled in and both check boxes ticked, so one click on
                    // button18 loads the part list and the segment list.
                    Click(dialog, "button18");
                    Assert.Equal(new[] { "F2" }, Column(dialog, "column32"));
                    DataGridView grid = Get<DataGridView>(dialog, "dataGridView1");
                    // The first segment row shows the number 6 and the title, read back from the
                    // segment file.
                    Assert.Equal(new object[] { 6, "Load 6" }, new[] { grid.Rows[0].Cells[0].Value, grid.Rows[0].Cells[1].Value });
                }
            });
        }

        [Fact]
        public void WindowLayoutIsSavedAtCloseAndRestored()
        {
            WindowThread.Run(() =>
            {
                MainDialog first = Open();
                first.Width = 1234;
                Get<CheckBox>(first, "checkBox3").Checked = false;
                Get<ComboBox>(first, "comboBox8").SelectedIndex = 1;
                // Closing the first dialog saves its width, check state and combo choice.
                first.Close();
                // The palette file's name is made from hidden text, so here it is the user.config file
                // itself, which the palette XML then spoils for the next start; it is removed.
                System.IO.File.Delete(Get<string>(first, "settingsFilePath"));
                // The second dialog is opened as the sequencer tool and must still get the width,
                // check state and combo index the first one saved.
                using (MainDialog second = Open(MainDialog.TypeOfTool.SequencerTool))
                {
                    Assert.Equal(1234, second.Width);
                    Assert.False(Get<CheckBox>(second, "checkBox3").Checked);
                    Assert.Equal(1, Get<ComboBox>(second, "comboBox8").SelectedIndex);
                    // The sequencer tool moves the number cell into the place of the hidden angle cell.
                    Assert.Equal(Get<Control>(second, "tlpReduceAssemblyCost").Location, Get<Control>(second, "tlpNestingCostTable").Location);
                }
            });
        }
    }
}
