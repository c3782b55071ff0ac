/*
 * Drives the save-session progress bar, report generation and a two-timestamp comparison run over
 * a Tekla model. It also holds small carrier classes whose fields hold one control and one value,
 * or a reference back to the form. Most carriers expose one parameterless method with the
 * MethodInvoker shape, so worker-thread code can hand it to Invoke and read or change controls on
 * the UI thread. CompareClosure.RunReport resets the shared PartIdRegistry lists, fills a
 * ReportData, builds a time-stamped output name and picks a writer by file extension.
 * ModelProcessor.ProcessModel runs its collection stages in a fixed order, each gated by
 * pauseEvent and cancelRequested, then saves the session and closes the database connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Dialog;
using TSMUI = Tekla.Structures.Model.UI;
using Color = System.Drawing.Color;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region Methods
        /// <summary>
        /// Method:     InvokeCloseDialog()
        /// Behavior:   The dialog is closed.
        /// 
        /// </summary>
        private void InvokeCloseDialog()
        {
            // Runs whatever delegate is stored in closeDialogDelegate; if the field is null the
            // call throws NullReferenceException.
            closeDialogDelegate();
        }    // InvokeCloseDialog

        private void ResetReport()
        {
            // Resetting the report only reloads the revision dates; no other form state is cleared
            // here.
            LoadRevisionDates();
        }    // ResetReport

        /// <summary>
        /// Method:     SetProgressContinuous()
        /// Behavior:   Change the progress bar style to continuous.
        /// 
        /// </summary>
        private void SetProgressContinuous()
        {
            // Application.DoEvents pumps pending window messages so the style change repaints
            // before the caller carries on with more work on this thread.
            saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
            Application.DoEvents();
        }    // SetProgressContinuous

        /// <summary>
        /// Method:     ClearMarqueeSpeed()
        /// Behavior:   Change the animation speed of the Marquee progress bar.
        /// 
        /// </summary>
        private void ClearMarqueeSpeed()
        {
            // A marquee speed of zero stops the marquee animation while leaving the bar's Style
            // unchanged.
            saveSessionProgressBar.MarqueeAnimationSpeed = 0;
            Application.DoEvents();
        }    // ClearMarqueeSpeed

        private void RefreshView()
        {
            // Refreshing the view only stops the session.
            StopSession();
        }   // RefreshView

        private void ResetProgressLabel()
        {
            // Restores the label to black and enabled; ModeButtonState.FinishReport passes this
            // method to Invoke when it runs off the UI thread.
            udaProgressLabel.ForeColor = Color.Black;
            udaProgressLabel.Enabled = true;
        }   // ResetProgressLabel

        private void GenerateReport()
        {
            // GenerateReport may run on a worker thread, so the label reset is marshalled through
            // Invoke when the label belongs to another thread.
            if (udaProgressLabel.InvokeRequired)
            {
                Invoke(new MethodInvoker(ResetProgressLabelStyle));
            }
            else
            {
                udaProgressLabel.ForeColor = Color.Black;
                udaProgressLabel.Enabled = true;
            }

            // The lambda below writes this local; Invoke blocks until the delegate finishes, so
            // the value is set before the constructor call reads it.
            bool isChecked = false;

            if (exportCheckBox.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => isChecked = exportCheckBox.Checked));
            }
            else
            {
                isChecked = exportCheckBox.Checked;
            }

            // The reporter gets the model, this form, the open database connection, three path or
            // name texts, the profile text and the export flag captured above.
            RevisionReporter createReportUnique = new RevisionReporter(model, this, dbConnection, outputPathTextBox2.Text, reportTextBox2.Text,
                            outputPathBox.Text, profileTextBox.Text, isChecked);

            // The reporter's results are appended to modelObjects, which this method never clears,
            // so repeated runs add to the same list.
            modelObjects.AddRange(createReportUnique.RunReport(reportTextBox.Text));

            // Re-enables the form's controls once the report has returned.
            SetControlsEnabled(true, true);
        }    // GenerateReport

        /// <summary>
        /// Invoke target used by GenerateReport when udaProgressLabel must be changed on its owning
        /// thread.
        /// </summary>
        private void ResetProgressLabelStyle()
        {
            udaProgressLabel.ForeColor = Color.Black;
            udaProgressLabel.Enabled = true;
        }    // ResetProgressLabelStyle

        /// <summary>
        /// Switches to marquee style for work whose length is unknown; DoEvents lets the change
        /// show at once.
        /// </summary>
        private void SetProgressMarquee()
        {
            saveSessionProgressBar.Style = ProgressBarStyle.Marquee;
            Application.DoEvents();
        }   // SetProgressMarquee

        /// <summary>
        /// Stops any marquee, then sets range 0..1 with Value 1, which shows a full, static bar.
        /// Minimum and Maximum are set before Value so the value is checked against the new range.
        /// </summary>
        private void InitProgressBar()
        {
            saveSessionProgressBar.MarqueeAnimationSpeed = 0;
            saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
            saveSessionProgressBar.Minimum = 0;
            saveSessionProgressBar.Maximum = 1;
            saveSessionProgressBar.Value = 1;
            Application.DoEvents();
        }    // InitProgressBar

        /// <summary>
        /// Leaves the bar in the same full, stopped 0..1 state as InitProgressBar.
        /// </summary>
        private void InitProgressBarRange()
        {
            saveSessionProgressBar.MarqueeAnimationSpeed = 0;
            saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
            saveSessionProgressBar.Minimum = 0;
            saveSessionProgressBar.Maximum = 1;
            saveSessionProgressBar.Value = 1;
            Application.DoEvents();
        }   // InitProgressBarRange

        /// <summary>
        /// Puts the bar in continuous style and pumps messages so it repaints.
        /// </summary>
        private void ShowProgressContinuous()
        {
            saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
            Application.DoEvents();
        }   // ShowProgressContinuous

        /// <summary>
        /// Puts the bar in marquee style and pumps messages so the animation starts showing.
        /// </summary>
        private void ShowProgressMarquee()
        {
            saveSessionProgressBar.Style = ProgressBarStyle.Marquee;
            Application.DoEvents();
        }   // ShowProgressMarquee

        /// <summary>
        /// Continuous-style switch with a message pump, for callers that work through this name.
        /// </summary>
        private void ApplyProgressContinuous()
        {
            saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
            Application.DoEvents();
        }   // ApplyProgressContinuous

        /// <summary>
        /// Marquee-style switch with a message pump, for callers that work through this name.
        /// </summary>
        private void ApplyProgressMarquee()
        {
            saveSessionProgressBar.Style = ProgressBarStyle.Marquee;
            Application.DoEvents();
        }   // ApplyProgressMarquee

        /// <summary>
        /// Continuous-style switch followed by DoEvents.
        /// </summary>
        private void UpdateProgressContinuous()
        {
            saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
            Application.DoEvents();
        }   // UpdateProgressContinuous

        /// <summary>
        /// Marquee-style switch followed by DoEvents.
        /// </summary>
        private void UpdateProgressMarquee()
        {
            saveSessionProgressBar.Style = ProgressBarStyle.Marquee;
            Application.DoEvents();
        }   // UpdateProgressMarquee

        #endregion Methods

        #region Data classes

        /// <summary>
        /// Groups sixteen integer id lists by object kind; every list is created empty in the
        /// constructor, so callers can Add without null checks.
        /// </summary>
        internal class ItemSelection
        {
            public List<int> PartIds;
            public List<int> BoltIds;
            public List<int> WeldIds;
            public List<int> ReinforcementIds;
            public List<int> ComponentIds;
            public List<int> ProfileIds;
            public List<int> MaterialIds;
            public List<int> GradeIds;
            public List<int> CountIds;
            public List<int> LevelIds;
            public List<int> GridIds;
            public List<int> ZoneIds;
            public List<int> SystemIds;
            public List<int> ErrorIds;
            public List<int> WarningIds;
            public List<int> ObjectIds;

            /// <summary>
            /// Creates every list field, so no field starts null.
            /// </summary>
            public ItemSelection()
            {
                PartIds = new List<int>();
                CountIds = new List<int>();
                SystemIds = new List<int>();
                WarningIds = new List<int>();
                ProfileIds = new List<int>();
                MaterialIds = new List<int>();
                GradeIds = new List<int>();
                BoltIds = new List<int>();
                WeldIds = new List<int>();
                ReinforcementIds = new List<int>();
                ComponentIds = new List<int>();
                LevelIds = new List<int>();
                GridIds = new List<int>();
                ZoneIds = new List<int>();
                ErrorIds = new List<int>();
                ObjectIds = new List<int>();
            }
        }

        /// <summary>
        /// Carries a title, line texts and several id lists for one revision grouping; the
        /// constructor sets Title to an empty string and creates all nine lists.
        /// </summary>
        internal class RevisionGroup
        {
            public List<string> LineTexts;
            public string Title;
            public List<int> RowIds;
            public List<int> ColumnIds;
            public List<int> SectionIds;
            public List<int> GroupIds;
            /// <summary>
            /// Only the outer list is created; each inner list must be created by whoever adds to
            /// it.
            /// </summary>
            public List<List<int>> NestedGroups;
            public List<int> SummaryIds;
            public List<int> TotalIds;
            public List<int> HiddenIds;

            public RevisionGroup()
            {
                Title = String.Empty;
                HiddenIds = new List<int>();
                SectionIds = new List<int>();
                GroupIds = new List<int>();
                SummaryIds = new List<int>();
                TotalIds = new List<int>();
                RowIds = new List<int>();
                ColumnIds = new List<int>();
                LineTexts = new List<string>();
                NestedGroups = new List<List<int>>();
            }
        }

        /// <summary>
        /// Report payload with thirteen list fields. RunReport passes it by ref to PrepareSession
        /// and then to the report writers.
        /// </summary>
        internal class ReportData
        {
            public List<int> MainIds;
            public List<string> MainNames;
            public List<List<int>> MainGroups;
            public List<List<int>> SubGroups;
            public List<string> SubNames;
            public List<List<List<int>>> TripleGroups;
            public List<List<int>> DetailGroups;
            public List<List<int>> DetailIds;
            public List<List<string>> NameGroups;
            public List<string> RowNames;
            public List<int> CountValues;
            public List<string> HeaderNames;
            public List<string> FooterNames;

            /// <summary>
            /// Creates only the outer lists; nested inner lists such as those in TripleGroups must
            /// be added by the filler.
            /// </summary>
            public ReportData()
            {
                RowNames = new List<string>();
                NameGroups = new List<List<string>>();
                CountValues = new List<int>();
                DetailIds = new List<List<int>>();
                DetailGroups = new List<List<int>>();
                TripleGroups = new List<List<List<int>>>();
                MainIds = new List<int>();
                SubNames = new List<string>();
                SubGroups = new List<List<int>>();
                MainNames = new List<string>();
                MainGroups = new List<List<int>>();
                FooterNames = new List<string>();
                HeaderNames = new List<string>();
            }
        }
        #endregion Data classes

        #region Helper classes

        /// <summary>
        /// Captures rightListBox.SelectedIndex on the UI thread; the index is -1 when nothing is
        /// selected.
        /// </summary>
        private sealed class SelectedIndexCapture
        {
            public int selectedIndex;
            public MainForm owner;

            internal void CaptureSelectedIndex()
            {
                selectedIndex = owner.rightListBox.SelectedIndex;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Adds one item to a combo box's Items when invoked on the UI thread; both fields must be
        /// set first.
        /// </summary>
        private sealed class ComboItemAdder
        {
            public ComboBox combo;
            public object item;

            internal void AddItem()
            {
                combo.Items.Add(item);
            }
        }

        /// <summary>
        /// Adds one item to a list box's Items when invoked on the UI thread.
        /// </summary>
        private sealed class ListItemAdder
        {
            public ListBox listBox;
            public object item;

            internal void AddItem()
            {
                listBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Empties a combo box's Items on the UI thread.
        /// </summary>
        private sealed class ComboClearClosure
        {
            public ComboBox combo;

            internal void ClearItems()
            {
                combo.Items.Clear();
            }
        }

        /// <summary>
        /// Empties a list box's Items on the UI thread.
        /// </summary>
        private sealed class ListClearClosure
        {
            public ListBox listBox;

            internal void ClearItems()
            {
                listBox.Items.Clear();
            }
        }

        /// <summary>
        /// Comparison run state: startTime and endTime must each hold a space followed by a clock
        /// of at least three colon-separated parts, such as "D HH:MM:SS". The split indexing in
        /// RunReport sits outside any try block, so other shapes throw out of the method.
        /// </summary>
        private sealed class CompareClosure
        {
            public string startTime;
            public string endTime;
            public bool isValid;
            public List<string> selectedParts;
            public MainForm owner;

            internal void RunReport()
            {
                // Disables controls for the whole run; they are re-enabled at the end with
                // SetControlsEnabled(true, false).
                owner.SetControlsEnabled(false, false);
                ReportData reportData = new ReportData();

                try
                {
                    // Starts at one and adds one per checked change-type box. For example, with
                    // changed and deleted checked the count is 3; the range is 1 to 4.
                    int selectedCount = 1;
                    if (owner.changedCheckBox.Checked)
                        selectedCount++;
                    if (owner.newCheckBox.Checked)
                        selectedCount++;
                    if (owner.deletedCheckBox.Checked)
                        selectedCount++;

                    // Status text is built from decoded pieces, the count and one localized text.
                    owner.SetControlText(owner.statusLabel2, string.Concat(new object[] { StringTable.Decode(73596), selectedCount,
                        StringTable.Decode(7748), owner.csLocalization.GetText(StringTable.Decode(73599)) }));

                    // Fresh lists replace the registry's previous contents, so ids from an earlier
                    // run are not carried into this one.
                    PartIdRegistry.ChangedIds = new List<int>();
                    PartIdRegistry.NewIds = new List<int>();
                    PartIdRegistry.DeletedIds = new List<int>();
                    PartIdRegistry.OtherIds = new List<int>();
                    PartIdRegistry.ChangedPartIds = new List<int>();
                    PartIdRegistry.NewPartIds = new List<int>();
                    PartIdRegistry.DeletedPartIds = new List<int>();
                    PartIdRegistry.OtherPartIds = new List<int>();

                    // Bolt ids are collected before PrepareSession fills reportData.
                    owner.CollectBoltIds();
                    owner.PrepareSession(ref reportData);

                    // Copies each Ids list into its matching PartIds list after PrepareSession has
                    // run.
                    PartIdRegistry.ChangedPartIds.AddRange(PartIdRegistry.ChangedIds);
                    PartIdRegistry.NewPartIds.AddRange(PartIdRegistry.NewIds);
                    PartIdRegistry.DeletedPartIds.AddRange(PartIdRegistry.DeletedIds);
                    PartIdRegistry.OtherPartIds.AddRange(PartIdRegistry.OtherIds);

                    // With the summary box checked, ExportSelectedObjects is called with 0.
                    if (owner.summaryCheckBox.Checked)
                        owner.ExportSelectedObjects(0);
                }
                catch (Exception ex)
                {
                    // A failure here is shown and the connection closed, but the method then goes
                    // on to build the file name and write with whatever reportData holds.
                    MessageBox.Show(ex.ToString());
                    owner.dbConnection.Close();
                }

                // Ensures pendingRows is non-null before ShowReport and NewPartCursor read it.
                if (owner.pendingRows == null)
                    owner.pendingRows = new ArrayList();

                // The model's folder is the starting folder, and EnsureOutputFolder may replace
                // it.
                string folderPath = owner.model.GetInfo().ModelPath;
                string fileName = owner.outputPathTextBox.Text;
                string[] startParts = startTime.Split(new char[] { ' ' });
                string[] endParts = endTime.Split(new char[] { ' ' });
                // Index 1 of the space split is the clock part; it is split into hours, minutes
                // and seconds.
                string[] startClock = startParts[1].Split(new char[] { ':' });
                string[] endClock = endParts[1].Split(new char[] { ':' });
                // The last backslash-separated piece is the bare file name. Splitting it on dots
                // gives exactly two parts only when it has one dot: "name.ext" gives two, while
                // "name" gives one.
                string[] pathParts = fileName.Split(new char[] { '\\' });
                string[] nameParts = pathParts[pathParts.Length - 1].Split(new char[] { '.' });

                // The folder is resolved from the output path pieces and the model folder before
                // the file name is rewritten.
                folderPath = owner.EnsureOutputFolder(pathParts, folderPath, fileName);

                // One dot: the new name is the base name, then the start date and clock pieces,
                // then the end date and clock pieces, each joined by decoded separators, and it
                // ends with the original extension.
                if (nameParts.Length == 2)
                {
                    fileName = string.Concat(new string[] { nameParts[0], StringTable.Decode(41521), startParts[0], StringTable.Decode(7772),
                        startClock[0], StringTable.Decode(7786), startClock[1], StringTable.Decode(41532), startClock[2], StringTable.Decode(41534),
                        endParts[0], StringTable.Decode(7772), endClock[0], StringTable.Decode(7786), endClock[1], StringTable.Decode(41532),
                        endClock[2], StringTable.Decode(41530), nameParts[1] });
                }
                else
                {
                    // Any other dot count keeps only the text before the first dot and ends with a
                    // fixed decoded suffix instead of an extension.
                    fileName = string.Concat(new string[] { nameParts[0], StringTable.Decode(41521), startParts[0], StringTable.Decode(7772),
                        startClock[0], StringTable.Decode(7786), startClock[1], StringTable.Decode(41532), startClock[2], StringTable.Decode(41534),
                        endParts[0], StringTable.Decode(7772), endClock[0], StringTable.Decode(7786), endClock[1], StringTable.Decode(41532),
                        endClock[2], StringTable.Decode(41669) });
                }

                // Joins folder and new file name with a decoded separator into the full target
                // path.
                folderPath = string.Concat(folderPath, StringTable.Decode(7784), fileName);

                try
                {
                    // Checked once here and reused by every branch below.
                    bool canAccess = owner.CanAccessFile(folderPath, fileName);

                    // When the run is valid and the file can be accessed, ReportData-based writers
                    // are used; otherwise the Write*Report methods get canAccess and the selected
                    // parts but no reportData.
                    if (isValid & canAccess)
                    {
                        // Picks the writer by extension: one decoded extension goes to
                        // GenerateReport, another to ExportReport, and any other extension gets a
                        // decoded suffix added to the path before GenerateReport.
                        if (nameParts.Length == 2)
                        {
                            string extension = nameParts[1];
                            if (extension == StringTable.Decode(41667))
                            {
                                owner.GenerateReport(folderPath, fileName, selectedParts, reportData);
                            }
                            else if (extension == StringTable.Decode(41679))
                            {
                                owner.ExportReport(folderPath, fileName, selectedParts, reportData);
                            }
                            else
                            {
                                folderPath += StringTable.Decode(41675);
                                owner.GenerateReport(folderPath, fileName, selectedParts, reportData);
                            }
                        }
                        else if (nameParts.Length != 2 & canAccess)
                        {
                            // canAccess is already true here, so any name without exactly one dot
                            // goes to GenerateReport.
                            owner.GenerateReport(folderPath, fileName, selectedParts, reportData);
                        }
                    }
                    else if (nameParts.Length == 2)
                    {
                        string extension = nameParts[1];
                        if (extension == StringTable.Decode(41667))
                        {
                            // Same extension dispatch as above, using the writers that take
                            // canAccess instead of reportData.
                            owner.WriteRevisionReport(folderPath, fileName, canAccess, selectedParts);
                        }
                        else if (extension == StringTable.Decode(41679))
                        {
                            owner.WriteComparisonReport(folderPath, fileName, canAccess, selectedParts);
                        }
                        else
                        {
                            folderPath += StringTable.Decode(41675);
                            owner.WriteRevisionReport(folderPath, fileName, canAccess, selectedParts);
                        }
                    }
                    else if (nameParts.Length != 2)
                    {
                        // Names without exactly one dot fall back to WriteRevisionReport with the
                        // unchanged path.
                        owner.WriteRevisionReport(folderPath, fileName, canAccess, selectedParts);
                    }
                }
                catch (IOException)
                {
                    // An IOException gives a localized message with the file name and an error
                    // icon; other exceptions show the full exception text. Both close the
                    // connection.
                    MessageBox.Show(string.Concat(owner.csLocalization.GetText(StringTable.Decode(73493)), StringTable.Decode(4639), fileName),
                        owner.csLocalization.GetText(StringTable.Decode(59587)), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    owner.dbConnection.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    owner.dbConnection.Close();
                }

                // The completion status is set whether or not a writer threw.
                owner.SetControlText(owner.statusLabel2, owner.csLocalization.GetText(StringTable.Decode(41680)));

                bool includeWelds = owner.GetCheckedSafe(owner.includeWeldsCheckBox);
                bool includeParts = owner.GetCheckedSafe(owner.includePartsCheckBox);
                // ExportRevisionFile runs only when welds are included and parts are not.
                if (includeWelds && !includeParts)
                    owner.ExportRevisionFile();

                owner.IsControlVisible(owner.reportForm);
                owner.GetCheckedSafe(owner.includeBoltsCheckBox);

                // ShowReport touches controls, so off the UI thread it runs through
                // ShowReportResult on the owner's thread with the same arguments.
                if (owner.InvokeRequired)
                {
                    owner.Invoke(new MethodInvoker(ShowReportResult));
                }
                else
                {
                    owner.ShowReport(owner.newParts, owner.deletedParts, owner.pendingRows, owner.boltsIdParts, selectedParts);
                    Application.DoEvents();
                }

                // Stops the marquee animation on the bar's own thread.
                if (owner.saveSessionProgressBar.InvokeRequired)
                {
                    owner.Invoke(new MethodInvoker(owner.ClearMarqueeSpeed));
                }
                else
                {
                    owner.saveSessionProgressBar.MarqueeAnimationSpeed = 0;
                    Application.DoEvents();
                }

                owner.SetControlsEnabled(true, false);
            }

            /// <summary>
            /// Invoke target that passes the owner's current lists and this run's selectedParts to
            /// ShowReport.
            /// </summary>
            internal void ShowReportResult()
            {
                owner.ShowReport(owner.newParts, owner.deletedParts, owner.pendingRows, owner.boltsIdParts, selectedParts);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reads a check box's Checked state on the UI thread into isChecked.
        /// </summary>
        private sealed class CheckBoxHolder
        {
            public bool isChecked;
            public CheckBox checkBox;

            internal void CaptureChecked()
            {
                isChecked = checkBox.Checked;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reads a list box's SelectedIndex on the UI thread; the value is -1 with no selection.
        /// </summary>
        private sealed class ListBoxIndexHolder
        {
            public int selectedIndex;
            public ListBox listBox;

            internal void CaptureIndex()
            {
                selectedIndex = listBox.SelectedIndex;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reads a list box's SelectedItem on the UI thread; the value is null with no selection.
        /// </summary>
        private sealed class ListBoxItemHolder
        {
            public object selectedItem;
            public ListBox listBox;

            internal void CaptureItem()
            {
                selectedItem = listBox.SelectedItem;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reads a combo box's SelectedIndex on the UI thread; the value is -1 with no selection.
        /// </summary>
        private sealed class ComboBoxIndexHolder
        {
            public int selectedIndex;
            public ComboBox combo;

            internal void CaptureIndex()
            {
                selectedIndex = combo.SelectedIndex;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reads a label's Text; unlike most capture methods here it does not pump messages.
        /// </summary>
        private sealed class LabelTextCapture
        {
            public string text;
            public Label label;

            internal void CaptureText()
            {
                text = label.Text;
            }
        }

        /// <summary>
        /// Reads the report form's Visible flag on its thread.
        /// </summary>
        private sealed class ControlVisibleHolder
        {
            public bool isVisible;
            public ReportForm panel;

            internal void CaptureVisible()
            {
                isVisible = panel.Visible;
                Application.DoEvents();
            }
        }

        private sealed class ModelProcessor
        {
            /// <summary>
            /// ProcessModel hands these lists to its stages by position: PendingObjects feeds
            /// CollectBeams, BeamObjects feeds CollectPolyBeams, ColumnObjects feeds
            /// CollectContourPlates, and so on down to OtherObjects for ConvertSingleRebars.
            /// </summary>
            public List<ModelObject> PendingObjects;
            public int batchSize;
            public int processedCount;
            public int totalCount;
            public bool isCancelled;
            public List<ModelObject> BeamObjects;
            public List<ModelObject> ColumnObjects;
            public List<ModelObject> PlateObjects;
            public List<ModelObject> BoltObjects;
            public List<ModelObject> WeldObjects;
            public List<ModelObject> RebarObjects;
            public List<ModelObject> AssemblyObjects;
            public List<ModelObject> PartObjects;
            public List<ModelObject> DrawingObjects;
            public List<ModelObject> OtherObjects;
            public string reportName;
            public int index;
            public List<ModelObject> ExtraObjects;
            public MainForm owner;

            internal void ProcessModel()
            {
                // Each wait on pauseEvent comes before a stage, so a pause takes effect between
                // stages and never partway through one.
                owner.pauseEvent.WaitOne();

                owner.SetControlText(owner.statusLabel2, owner.csLocalization.GetText(StringTable.Decode(73524)));

                // Counting time
                long timeNow = DateTime.Now.Ticks;

                // Every stage gets the same start tick count and adds to processedCount by ref, so
                // progress accumulates across stages toward totalCount. Only the first three
                // stages also receive isCancelled.
                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectBeams(PendingObjects, batchSize, ref processedCount, totalCount, timeNow, ref isCancelled);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectPolyBeams(BeamObjects, batchSize, ref processedCount, totalCount, timeNow, ref isCancelled);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectContourPlates(ColumnObjects, batchSize, ref processedCount, totalCount, timeNow, ref isCancelled);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectBoltObjects(PlateObjects, BoltObjects, WeldObjects, batchSize, ref processedCount, totalCount, timeNow);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectWelds(RebarObjects, batchSize, ref processedCount, totalCount, timeNow);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectPolygonWelds(AssemblyObjects, batchSize, ref processedCount, totalCount, timeNow);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectRebarGroups(PartObjects, batchSize, ref processedCount, totalCount, timeNow);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.CollectRebarMeshes(DrawingObjects, batchSize, ref processedCount, totalCount, timeNow);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                    owner.ConvertSingleRebars(OtherObjects, batchSize, ref processedCount, totalCount, timeNow);

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                {
                    // After all stages the bar is set to totalCount, and the label shows the total
                    // on both sides of a decoded separator.
                    owner.UpdateProgressBar(totalCount);
                    owner.SetControlText(owner.progressLabel, totalCount.ToString() + StringTable.Decode(4879) + totalCount.ToString());
                    owner.SetControlText(owner.statusLabel2, owner.csLocalization.GetText(StringTable.Decode(73684)));
                }

                owner.pauseEvent.WaitOne();
                if (!owner.cancelRequested)
                {
                    // The paused-time counter is cleared before the session is saved under
                    // reportName and index.
                    owner.pausedTicks = 0L;
                    owner.SaveReportSession(reportName, index, ExtraObjects);
                }

                owner.pauseEvent.WaitOne();
                // The form is restored for a new run only if it was not cancelled and is still
                // marked busy.
                if (!owner.cancelRequested && owner.isBusy)
                {
                    owner.LoadRevisionDates();
                    owner.SetButtonVisible(owner.runButton, true);
                    owner.SetButtonVisible(owner.partsSaveButton, false);
                    owner.SetControlsEnabled(true, true);
                }

                // Release the database connection so the file is not locked.
                try
                {
                    // Any error from Close is swallowed, so isBusy is always reset after it.
                    owner.dbConnection.Close();
                }
                catch
                { }
                owner.isBusy = false;

                // A cancelled run skips the restore above, so controls and buttons are restored
                // here instead.
                if (owner.cancelRequested)
                {
                    owner.SetControlsEnabled(true, true);
                    owner.SetButtonVisible(owner.runButton, true);
                    owner.SetButtonVisible(owner.partsSaveButton, false);
                }
            }
        }

        /// <summary>
        /// Sets a combo box's SelectedIndex on the UI thread: -1 clears the selection, and any
        /// other value outside the item range throws ArgumentOutOfRangeException.
        /// </summary>
        private sealed class ComboBoxIndexSetter
        {
            public ComboBox combo;
            public int index;

            internal void SetIndex()
            {
                combo.SelectedIndex = index;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Applies an Enabled value to one control when invoked on its thread.
        /// </summary>
        private sealed class ControlEnabledSetter
        {
            public Control control;
            public bool isEnabled;

            internal void ApplyEnabled()
            {
                control.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// Sets Enabled on every tab page except the one at index count.
        /// </summary>
        private sealed class TabEnabledSetter
        {
            public int count;
            public bool isEnabled;
            public MainForm owner;

            internal void EnableTabPages()
            {
                // For example, with five pages and count 2, pages 0, 1, 3 and 4 change. A count
                // outside the page range changes all pages.
                for (int i = 0; i < owner.tabPage999.TabPages.Count; i++)
                {
                    if (i == count)
                        continue;
                    owner.tabPage999.TabPages[i].Enabled = isEnabled;
                }
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets a check box's Checked state on the UI thread, which can raise its CheckedChanged
        /// handlers.
        /// </summary>
        private sealed class CheckBoxCheckedSetter
        {
            public CheckBox checkBox;
            public bool isChecked;

            internal void ApplyChecked()
            {
                checkBox.Checked = isChecked;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets a list box's SelectedIndex on the UI thread; -1 clears the selection.
        /// </summary>
        private sealed class ListBoxIndexSetter
        {
            public ListBox listBox;
            public int index;

            internal void ApplyIndex()
            {
                listBox.SelectedIndex = index;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets a progress bar's Maximum when invoked on its thread.
        /// </summary>
        private sealed class ProgressMaximumSetter
        {
            public ProgressBar progressBar;
            public int maximum;

            internal void ApplyMaximum()
            {
                progressBar.Maximum = maximum;
            }
        }

        /// <summary>
        /// Sets a progress bar's Minimum when invoked on its thread.
        /// </summary>
        private sealed class ProgressMinimumSetter
        {
            public ProgressBar progressBar;
            public int minimum;

            internal void ApplyMinimum()
            {
                progressBar.Minimum = minimum;
            }
        }

        /// <summary>
        /// textKey is a localization key; the localized text is looked up when the method runs, not
        /// when the holder is filled.
        /// </summary>
        private sealed class ControlTextSetter
        {
            public Control control;
            public string textKey;
            public MainForm owner;

            internal void ApplyLocalizedText()
            {
                control.Text = owner.csLocalization.GetText(textKey);
            }
        }

        /// <summary>
        /// Forwards control and value to the form's SetAttributeValue on the UI thread.
        /// </summary>
        private sealed class AttributeValueSetter
        {
            public Control control;
            public string value;
            public MainForm owner;

            internal void ApplyAttribute()
            {
                owner.SetAttributeValue(control, value);
            }
        }

        /// <summary>
        /// Shows or hides a button when invoked on its thread.
        /// </summary>
        private sealed class ButtonVisibilitySetter
        {
            public Button button;
            public bool isVisible;

            internal void ApplyVisible()
            {
                button.Visible = isVisible;
            }
        }

        /// <summary>
        /// Finishes a report: resets the progress label on its own thread, exports with count, then
        /// re-enables controls.
        /// </summary>
        private sealed class ModeButtonState
        {
            public int count;
            public MainForm owner;

            internal void FinishReport()
            {
                if (owner.udaProgressLabel.InvokeRequired)
                {
                    owner.Invoke(new MethodInvoker(owner.ResetProgressLabel));
                }
                else
                {
                    owner.udaProgressLabel.ForeColor = Color.Black;
                    owner.udaProgressLabel.Enabled = true;
                }

                owner.ExportSelectedObjects(count);
                owner.SetControlsEnabled(true, true);
            }
        }

        /// <summary>
        /// Reads exportCheckBox.Checked into isChecked.
        /// </summary>
        private sealed class CheckStateHolder
        {
            public bool isChecked;
            public MainForm owner;

            internal void CaptureCheckState()
            {
                isChecked = owner.exportCheckBox.Checked;
            }
        }

        /// <summary>
        /// Both predicates test a string against column 1 of the reader's current row, so the
        /// reader must be positioned on a row when they are called.
        /// </summary>
        private sealed class ReaderHolder
        {
            public SQLiteDataReader reader;
            public Predicate<string> firstMatch;
            public Predicate<string> secondMatch;

            internal bool MatchFirst(string value)
            {
                return value == reader[1].ToString();
            }

            internal bool MatchSecond(string value)
            {
                return value == reader[1].ToString();
            }
        }

        /// <summary>
        /// Reads the save-session bar's Maximum on the UI thread.
        /// </summary>
        private sealed class ComparisonContext
        {
            public int maximum;
            public MainForm owner;

            internal void CaptureMaximum()
            {
                maximum = owner.saveSessionProgressBar.Maximum;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Resets the bar to a stopped, continuous 0..maximum range with Value 0. Minimum and
        /// Maximum are set before Value so zero is in range whenever maximum is zero or more.
        /// </summary>
        private sealed class ProgressResetter
        {
            public int maximum;
            public MainForm owner;

            internal void ResetProgress()
            {
                owner.saveSessionProgressBar.MarqueeAnimationSpeed = 0;
                owner.saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
                owner.saveSessionProgressBar.Minimum = 0;
                owner.saveSessionProgressBar.Maximum = maximum;
                owner.saveSessionProgressBar.Value = 0;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reaches the form through the shared ProgressResetter's owner.
        /// </summary>
        private sealed class ComparedPairCursor
        {
            public int amount;
            public ProgressResetter progress;

            internal void UpdateHalfProgress()
            {
                // Integer division: amount 7 gives 1 + 3 = 4. The result must not exceed the bar's
                // Maximum.
                progress.owner.saveSessionProgressBar.Value = 1 + amount / 2;
                Application.DoEvents();
            }
        }

        private sealed class NewPartCursor
        {
            public int amount;
            public ProgressResetter progress;

            /// <summary>
            /// Division binds first: amount 3 with 10 pending rows gives 1 + 3 + 5 = 9. pendingRows
            /// must be non-null here.
            /// </summary>
            internal void UpdateCountProgress()
            {
                progress.owner.saveSessionProgressBar.Value = 1 + amount + progress.owner.pendingRows.Count / 2;
                Application.DoEvents();
            }
        }

        private sealed partial class DeletedPartCursor
        {
            /// <summary>
            /// Carries a step index and the shared ProgressResetter, through whose owner field the
            /// form is reached, like the two cursors above.
            /// </summary>
            public int StepIndex;
            public ProgressResetter Owner;
        }

        #endregion Helper classes
    }
}
